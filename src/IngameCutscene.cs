/*
 * Plays a list of child objects as a cutscene, one part at a time. A part is finished when it
 * deactivates itself, and the next one is then enabled, until the list runs out. InitCutscene
 * first restores scene state through CommitRestartables and registers itself as the current
 * cutscene. When skippable, it hooks the HUD's cutscene skipper to SkipThis, which fast-forwards
 * the remaining parts. ExitCutscene undoes the registration, refreshes the wide bars and can
 * disable the object.
 */
using UnityEngine;
using InControl;

public class IngameCutscene : MonoBehaviour
{
	public GameObject[] cutsceneParts;

	public GameObject[] restartParts;

	/// <summary>
	/// Stays at -1 until the cutscene is started or given an index.
	/// </summary>
	private int currentPart = -1;

	private bool cutsceneActive;

	public bool isSkipable;

	public bool avoidSkippingLast;
	/// <summary>
	/// Stays true until the first InitCutscene, and decides whether CS_Base parts get Boot or
	/// Reset.
	/// </summary>
	private bool firstTime = true;

	public bool disableObjectAfterComplete;

    public bool showWidebars=true;
    public bool autostart;

    public Restartables[] restartables;

	/// <summary>
	/// Set by InitCutscene. ExitCutscene clears it only if it still points to this cutscene, so an
	/// older cutscene finishing does not unregister a newer one.
	/// </summary>
	public static IngameCutscene currentCutscene = null;

    private void Awake()
	{
		if (autostart)
        {
			InitCutscene();

		}
	}

	public void EnableSkippableCondition()
	{
        InGameHud.instance.cutsceneSkipper.EnableCutsceneMode(true, SkipThis);
        isSkipable = true;
    }

	public void AddSkipDelay(float skipDelay)
    {
		InGameHud.instance.cutsceneSkipper.AddSkipDelay(skipDelay);
	}

	public void DisableSkippableCondition()
	{
		InGameHud.instance.cutsceneSkipper.EnableCutsceneMode(false, null);
		isSkipable = false;
    }


    public void DisableSkippableConditionOnly()
    {
        InGameHud.instance.cutsceneSkipper.EnableCutsceneMode(false, null);
        isSkipable = false;
        if(showWidebars && showWidebars)
        {
            MadMulletCopTM.instance.RefreshWideBlackBars();
        }
    }

    public void JustSetStartIndex(int newIndex)
    {
		currentPart = newIndex;
    }

    /// <summary>
    /// startIndex lets SetCutscenePosition resume partway. Parts before that index stay disabled by
    /// CommitRestartables and are never played.
    /// </summary>
    public void InitCutscene(int startIndex = 0)
	{
			if (isSkipable)
			{
				Debug.Log("Cutscene IG Init " + name);
				InGameHud.instance.cutsceneSkipper.EnableCutsceneMode(true, SkipThis);

			}

		currentCutscene = this;

        if(showWidebars)
        {
            MadMulletCopTM.instance.RefreshWideBlackBars();
        }
		
		CommitRestartables();

		currentPart = startIndex;
		cutsceneActive = true;
        PlayCurrentPart();
		firstTime = false;
		// Activating the object lets Update begin polling the current part.
		if (!gameObject.activeSelf)
		{
            gameObject.SetActive(true);
		}

	}

	public void CommitRestartables()
	{
		Debug.Log("--==start cutscene "+name+" ==--");

		// Each restart part is switched off, on and off again so its enable and disable callbacks
		// run, and it ends inactive.
		foreach (GameObject obj in restartParts)
		{
			obj.SetActive(value: false);
		}
		foreach (GameObject obj in restartParts)
		{
			obj.SetActive(value: true);
		}
		foreach (GameObject obj in restartParts)
		{
			obj.SetActive(value: false);
		}


        // restartables exist for object states that are changed via code.

		foreach(Restartables rest in restartables)
        {
			if(rest!=null)
				rest.DoYourThing();
        }

        // Every part starts disabled. CS_Base parts are booted the first time and Reset after
        // that.
        foreach (GameObject gameObject in cutsceneParts)
        {
            gameObject.SetActive(value: false);
            CS_Base cs = gameObject.GetComponent<CS_Base>();
            if (cs)
			{
				if (firstTime)// only the first time the game starts we can count on awake/start to reset files!
				{
					cs.Boot();

				}
				else
				{
					cs.Reset();

				}
			}
        }
		if (InGameHud.instance)
		{
			InGameHud.instance.ClearScreenMessages();
		}
    }

	internal int GetCurrentCutsceneIndex()
    {
		return currentPart;
    }

	internal void SetCutscenePosition(int cutscenePartToReturn)
	{
		
		InitCutscene(cutscenePartToReturn);

	}

	public void FadeHelper(int cd)
    {
		if (cd==0)
        {
			InGameHud.instance.fadeControl.SetFade(false, null, true);

		}else if (cd == 1)
        {
			InGameHud.instance.fadeControl.SetFade(true, null, true);
        }
		else
		{
			InGameHud.instance.fadeControl.ResetFade();

		}
	}

	
	/// <summary>
	/// If the enabled part deactivates itself straight away, the loop advances without waiting a
	/// frame. It stops when a part stays active or ExitCutscene clears cutsceneActive.
	/// </summary>
	private void PlayCurrentPart()
	{

		Debug.Log("index "+ currentPart+" name: "+cutsceneParts[currentPart]);
		cutsceneParts[currentPart].SetActive(value: true);
		while (TimeToPass())
		{
            ShowNextPart();
		}
	}

	private bool TimeToPass()
	{
		if (!cutsceneActive)
		{
			return false;
		}
		return !cutsceneParts[currentPart].activeSelf;
	}

	private void Update()
	{
		if (TimeToPass())
		{
			ShowNextPart();
		}
	}

	/// <summary>
	/// Going past the last index exits. In a skippable cutscene with avoidSkippingLast, the last
	/// part is started and the cutscene exits at once, leaving that part running untracked. For
	/// example, with 4 parts, reaching index 3 plays part 3 and then exits.
	/// </summary>
	private void ShowNextPart()
	{
        currentPart++;
		if (currentPart >= cutsceneParts.Length)
		{
			ExitCutscene();
			return;
		}
		PlayCurrentPart();
		if (isSkipable && avoidSkippingLast && currentPart == cutsceneParts.Length - 1)
		{
			ExitCutscene();
		}
	}

	public void SkipPart()
	{
		// Only advances if the current part is still running, so a repeated call cannot skip two
		// parts.
		if (cutsceneParts[currentPart].activeSelf)
		{
            cutsceneParts[currentPart].SetActive(value: false);
			ShowNextPart();
		}
	}

	/// <summary>
	/// Advances without disabling the current part, which keeps running.
	/// </summary>
	public void JumpPart()
    {
		ShowNextPart();
    }

	/// <summary>
	/// Enables each remaining part, calls SkipAtOnce on it and disables it, then exits. With
	/// avoidSkippingLast it stops before the last part without exiting. For example, with 5 parts
	/// from index 1, parts 1 to 3 are skipped and currentPart becomes 3; the next Update sees part
	/// 3 inactive and advances to part 4.
	/// </summary>
	private void SkipThis()
	{
		Debug.Log("--==iniciando skip==--");

		Debug.Log("--==skipar " + name + "==--");
		for (int i = currentPart; i < cutsceneParts.Length; i++)
		{
			if (avoidSkippingLast && i == cutsceneParts.Length - 1)
			{
				currentPart = Mathf.Max(currentPart, i - 1);
				return;
			}
			cutsceneParts[i].gameObject.SetActive(true);
			CS_Base cs = cutsceneParts[i].GetComponent<CS_Base>();
			if (cs)
            {
				cs.SkipAtOnce();
            }
			cutsceneParts[i].gameObject.SetActive(false);
			Debug.Log("skipping " + cutsceneParts[i]);
		}
		ExitCutscene();
		Debug.Log("--==skipou " + name + "==--");

	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// Releases the skipper only if this cutscene hooked it. The player's weapon-off time is set on
	/// every exit.
	/// </summary>
	private void ExitCutscene()
	{
		if (isSkipable)
		{
			InGameHud.instance.cutsceneSkipper.EnableCutsceneMode(false, null);
		}
        if(currentCutscene == this)
        { 
            currentCutscene = null;
        }

        if (showWidebars)
        {
            MadMulletCopTM.instance.RefreshWideBlackBars();
        }
        Debug.Log("--==end cutscene "+name+" ==--");
        cutsceneActive = false;
		if (disableObjectAfterComplete)
		{
			gameObject.SetActive(value: false);
		}

		if (MainPlayer.instance)
        {
			MainPlayer.instance.SetWeaponOffTime();
        }

	}

	internal void FinishIfActive()
	{
		if (cutsceneActive)
        {
			ExitCutscene();
        }

	}

	/// <summary>
	/// Reports the GameObject's own active flag, not whether the part sequence is running.
	/// </summary>
	internal bool IsActive()
	{
		return gameObject.activeSelf;
	}

    public void HelperFlagElevatorComplete()
    {
		StreamerScreen.instance.FlagElevatorCutsceneComplete();
    }

	public void HelperClearChapterTime()
	{
		if (PlayerDataHelper.instance)
        {
			PlayerDataHelper.instance.ResetPlayTime(false);
        }
	}

	/// <summary>
	/// Reparents t to its fourth ancestor, so t needs at least four parent levels.
	/// </summary>
	public void HelperSetTransformParentParent(Transform t)
    {
		t.parent = t.transform.parent.parent.parent.parent;
	}
}
