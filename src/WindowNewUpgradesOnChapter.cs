/*
 * Presents the current chapter's new upgrades as a row of non-interactive cards, then fades out
 * and closes itself. OnEnable resets the panel, clears earlier clones and schedules ShowUpdades
 * one second later. ShowUpdades clones up to six cards from the in-game shop's new-upgrade list,
 * each with a background and a staggered AniHelpHurry driven from Update. Update counts down to a
 * half-second fade, deactivates the object and, if warnElevatorToGoOn is set, tells MainPlayer the
 * screen finished.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using FMODUnity;

public class WindowNewUpgradesOnChapter : MonoBehaviour
{
	public GameObject[] upgradesRefs;
	private CanvasGroup canvasGroup;
	List<GameObject> currentButtons = new List<GameObject>();
	List<GameObject> currentBgs = new List<GameObject>();

	public EventReference introSound;

	public float upgradeBlinkInterval = 1.125f;

	float timeToDisappear = 3;

	private bool isShowingUpgrades;

    public bool warnElevatorToGoOn = true;
    public GameObject cardBgRef;
	void OnEnable()
	{
		// Without an in-game HUD there is no shop to read from, so the window closes at once.
		if(!InGameHud.instance)
        {
			gameObject.SetActive(false);
			return;
        }

		if (!canvasGroup)
		{
			canvasGroup = GetComponent<CanvasGroup>();
		}
		canvasGroup.alpha = 1;

		foreach (var up in upgradesRefs)
        {
			up.SetActive(false);
		}



        Setup();
		cardBgRef.SetActive(false);
		isShowingUpgrades = false;
		Invoke("ShowUpdades", 1);
    }

    /// <summary>
    /// Destroys the cloned cards and backgrounds from a previous showing and forgets their
    /// animation helpers.
    /// </summary>
    private void Setup()
    {
        foreach (var item in currentButtons)
        {
            Destroy(item);
        }
        foreach (var item in currentBgs)
        {
            Destroy(item);
        }
        currentButtons.Clear();
        currentBgs.Clear();
        anis.Clear();
    }

	List<AniHelpHurry> anis = new List<AniHelpHurry>();

    public void ShowUpdades()
	{
		AudioManager.instance.PlayAudio(introSound);

		Setup();
		canvasGroup.alpha = 1;
		IngameShop ishop = InGameHud.instance.gameShop.GetComponent<IngameShop>();
		
		int cno= MMC.GetCurrentChapterIndex();
		
		List<GameObject> tempOnScreen = ishop.GetNewUpgrades(cno);
		Debug.Log("there's " + tempOnScreen.Count + " new upgrades on this chapter" +cno);
		// Only six cards fit; removing from the front keeps the last six.
		if (tempOnScreen.Count>6)
        {
			while (tempOnScreen.Count > 6)
				tempOnScreen.RemoveAt(0);
        }
		int len = 0;
		foreach (GameObject kk in tempOnScreen)
		{
			GameObject bg = Instantiate(cardBgRef, cardBgRef.transform.position, cardBgRef.transform.rotation, cardBgRef.transform.parent);
			currentBgs.Add(bg);

			Vector2 pos = upgradesRefs[2].GetComponent<RectTransform>().anchoredPosition;
			
			// Card step is the reference card width scaled by the template's scale plus 10%
			// spacing; the three adjustments centre the row, so three cards sit at -wid, 0 and
			// +wid from the reference x.
			float wid = upgradesRefs[2].GetComponent<RectTransform>().sizeDelta.x * upgradesRefs[0].transform.localScale.x + upgradesRefs[2].GetComponent<RectTransform>().sizeDelta.x*0.1f;

			pos.x+= (wid * len);
			pos.x-=(wid * tempOnScreen.Count*0.5f);
            pos.x+=wid*0.5f;

			GameObject ka = Instantiate(kk, upgradesRefs[0].transform.position, upgradesRefs[0].transform.rotation, upgradesRefs[0].transform.parent);
			ka.SetActive(true);
			ka.transform.localScale = upgradesRefs[0].transform.localScale;

			BaseShopButton baseshop = ka.GetComponent<BaseShopButton>();
			baseshop.ShowButton(false);
			
			Button button = ka.GetComponent<Button>();
			

			Animator a = ka.GetComponent<Animator>();
			AniHelpHurry aniH = new AniHelpHurry();
			aniH.a = a;
			// Cards start one interval apart after a 0.5 s delay: with 1.125 s they start at 0.5,
			// 1.625 and 2.75 s.
			aniH.timer = len * upgradeBlinkInterval + (0.5f);

            aniH.canvasGroup = ka.AddComponent<CanvasGroup>();
            aniH.canvasGroup.alpha = 0;

            aniH.ShowHigh();

            aniH.whiteThing = bg;

            ka.GetComponent<RectTransform>().anchoredPosition = pos;
			anis.Add(aniH);

			// Cards are display-only: button, interactivity and shop click handling are all
			// disabled.
			button.enabled = false;
            button.interactable = false;
            baseshop.SetAsUnclickable();
            currentButtons.Add(ka);
			bg.transform.position = ka.transform.position;
			len++;
		}

		MarkedToGo();

		// Overrides the 0.5 s set by MarkedToGo: three cards at 1.125 s stay 6.875 s.
		timeToDisappear = len * upgradeBlinkInterval + (3.5f);
	}

	public void MarkedToGo()
	{

		isShowingUpgrades = true;

		timeToDisappear = 0.5f;
	}

	void Update()
	{
		timeToDisappear -= Time.deltaTime;

		// Nothing closes before ShowUpdades has run, since isShowingUpgrades stays false until
		// MarkedToGo.
		if (timeToDisappear < 0 && isShowingUpgrades)
		{
			gameObject.SetActive(false);
			if(warnElevatorToGoOn)
			MainPlayer.instance.NewUpgradesScreenFinished();
			isShowingUpgrades = false;
		}
		else if (timeToDisappear < 0.5f && isShowingUpgrades) // if it's less than 0.5 seconds away from deactivation
		{
			canvasGroup.alpha = timeToDisappear*2; // linear interpolate to the alpha value 0 over 0.5 seconds
		}

		foreach (var i in anis)
		{
			i.Update(base.transform);
		}
	}
}
