/*
 * Coordinates menu windows through two static lists shared by all windows. history is a recency
 * order capped at 16 that BackToHistory uses to reopen the previous window. liveWindows holds the
 * enabled windows in enable order, and only the last one gets control. OnEnable pushes the window
 * onto both lists, and UpdateCurrentLiveWindow turns every other live window non-interactable.
 * OnDisable removes it and, if it was on top, gives control to the new top. EnableControl toggles
 * the Selectables, registers the window with each BaseButton and selects a starting button one
 * frame later, and Update keeps a button of the set selected while the window has control.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class BaseWindowUI : MonoBehaviour
{
	/// <summary>
	/// When empty at EnableControl, filled with every Selectable among the children.
	/// </summary>
	public Selectable[] buttonSet;
	public GameObject selectExtraObj;
	/// <summary>
	/// Two clones of selectExtraObj, created lazily and placed at the left and right edges of the
	/// selected button.
	/// </summary>
	RectTransform[] extraSelectors = new RectTransform[2];

	bool selectorsInitialized = false;
	public bool showInputShortcuts = true;
	/// <summary>
	/// Seconds the selection may sit outside this window's set before Update reselects;
	/// SelectAButton resets it to 0.5.
	/// </summary>
	float selectOutTimer = 1;

	public bool doesGoBackHistory = false;
	public bool skipGeneralClosure;

	internal bool windowCurrentlyEnabled;
	public bool skipButtonSearch = false;

	public virtual void SetEnable()
	{
		gameObject.SetActive(true);
	}

	static List<BaseWindowUI> history = new List<BaseWindowUI>();
	static List<BaseWindowUI> liveWindows = new List<BaseWindowUI>();

	/// <summary>
	/// Removing before adding keeps each window once with the newest last; example: history A,B,C
	/// and B enabled gives A,C,B. A 17th entry drops the oldest.
	/// </summary>
	void AddToHistory()
	{
		if(history.Contains(this))
		{
			history.Remove(this);
		}
		history.Add(this);
		if(history.Count > 16)
		{
			history.RemoveAt(0);
		}
	}

	//History Pop menu:
	public void BackToHistory()
	{
		Debug.Log("back history from "+name);
		gameObject.SetActive(false);
		if(history.Contains(this))
		{
			history.Remove(this);
		}
		if(history.Count > 0)
		{
			
			Debug.Log("enable history: "+history[history.Count-1].name);
			history[history.Count-1].gameObject.SetActive(true);
			
		}
	}

	public virtual void OnEnable()
	{
		AddToHistory();

		// Same remove-then-add, so liveWindows holds each window once and the last one is the top.
		if(liveWindows.Contains(this))
		{
			liveWindows.Remove(this);
		}
		liveWindows.Add(this);
		UpdateCurrentLiveWindow();
	}

	public virtual void OnDisable()
	{
		MenuShortcuts.Show(false);

		if(liveWindows.Count > 0)
		{
			// Control moves only when the top window closes; closing a background window just
			// removes it.
			if(liveWindows[liveWindows.Count-1] == this)
			{
				liveWindows.Remove(this);
				UpdateCurrentLiveWindow();
			}
			else
			{
				liveWindows.Remove(this);
			}
		}
	}

	/// <summary>
	/// Example: live A,B,C gives A and B control off and C control on; with a single window, that
	/// window is enabled.
	/// </summary>
	void UpdateCurrentLiveWindow()
	{
		if(liveWindows.Count > 1)
		{
			for(int i = 0; i < liveWindows.Count-1; i++)
			{
				liveWindows[i].EnableControl(false);
			}
			liveWindows[liveWindows.Count-1].EnableControl(true);
		}
		else if(liveWindows.Count > 0)
		{
			liveWindows[liveWindows.Count-1].EnableControl(true);
		}

		PrintWindows();

	}

	void PrintWindows()
	{
		for(int i = 0; i < liveWindows.Count; i++)
		{
		}
	}
	public virtual void EnableControl(bool v)
	{
		windowCurrentlyEnabled = v;
		if(buttonSet.Length < 1)
		buttonSet = GetComponentsInChildren<Selectable>();

		for(int i = 0; i < buttonSet.Length; i++)
		{
			if(buttonSet[i])
			{
				buttonSet[i].interactable = v;
			}
		}

		CheckCurrentButtonsList(buttonSet);

		if(skipButtonSearch)
		{
			// Emptying after wiring means the next EnableControl searches the children again, and
			// until then only firstSelection can be auto-selected.
			buttonSet = new Selectable[0]{};
		}
		
		// Clearing workin lets SelectAButton schedule a new coroutine even if an earlier one is
		// still pending.
		workin = false;
		SelectAButton();
	}

	///This is not limited to buttons, it works with any Selectable
	internal void CheckCurrentButtonsList(Selectable[] buttList)
	{
		int index = 0;
		foreach(Selectable ch in buttList)
		{
			if(ch == null)
			continue;

			index ++;

			// Each BaseButton learns this window as its owner so its OnClick can hide it.
			BaseButton bB =  ch.GetComponent<BaseButton>();
			if(bB)
			{
				bB.GeneralSetup(this);
			}
		}
	}

	private bool workin = false;
	public UnityEngine.UI.Selectable firstSelection;
	/// <summary>
	/// firstSelection wins and is selected at once through PlayerInput. Otherwise buttonSet[0] is
	/// selected a frame later, and only if the object is active, since coroutines need an active
	/// object. workin blocks a second coroutine. If buttonSet[0] is null, workin stays true until
	/// EnableControl clears it.
	/// </summary>
	void SelectAButton()
	{
		if(firstSelection)
		{
			PlayerInput.SelectButton(firstSelection.gameObject);
			return;
		}

		selectOutTimer = 0.5f;
		if(buttonSet.Length > 0 && !workin)
		{
			workin = true;
			
			if(gameObject.activeSelf)
			{
				if(!buttonSet[0])
				{
					return;
				}
				StartCoroutine(SelectButtonLater(buttonSet[0].gameObject));
			}
		}
	}


	public void SelectButton(GameObject selectMee)
	{
		if(gameObject.activeSelf)
		StartCoroutine(SelectContinueButtonLater(selectMee));
	}

	 /// <summary>
	 /// Waits one frame, then clears and sets the selection so the change registers as a fresh one.
	 /// </summary>
	 IEnumerator SelectContinueButtonLater(GameObject selectMee)
	{
		yield return null;
		EventSystem.current.SetSelectedGameObject (null);
		EventSystem.current.SetSelectedGameObject(selectMee);
	}

	 /// <summary>
	 /// Ends without selecting if workin was already false when it started; otherwise selects the
	 /// object next frame and frees workin.
	 /// </summary>
	 IEnumerator SelectButtonLater(GameObject toSelect)
	{
		if(workin)
		{
			yield return null;
			EventSystem.current.SetSelectedGameObject (null);
			EventSystem.current.SetSelectedGameObject(toSelect);
			toSelect.GetComponent<UnityEngine.UI.Selectable>().Select();
			workin = false;
		}
	}

	/// <summary>
	/// A newFirst without a Selectable leaves firstSelection null but is still passed to
	/// PlayerInput.SelectButton.
	/// </summary>
	internal void ChangeFirstSelected(GameObject newFirst)
	{
		firstSelection = newFirst.GetComponent<Selectable>();

		PlayerInput.SelectButton(newFirst);
	}

	/// <summary>
	/// While this window has control, a firstSelection is re-selected as soon as the selection is
	/// empty or inactive. Without one, selectOutTimer must run out on unscaled time first: 1 s
	/// initially, 0.5 s after each SelectAButton.
	/// </summary>
	public virtual void Update()
	{
		if(windowCurrentlyEnabled)
		{
			if(showInputShortcuts)
			MenuShortcuts.ShowJustConfirmOption();

			if(firstSelection != null)
			{
				if(EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.activeInHierarchy)
				{
					Debug.Log("force select: "+firstSelection + " brecause this is selected now: "+ EventSystem.current.currentSelectedGameObject);
					PlayerInput.SelectButton(firstSelection.gameObject);
				}
			}
			else if(EventSystem.current.currentSelectedGameObject == null || !CurrentSelectButtonIsFromThisSet())
			{
				selectOutTimer -= Time.unscaledDeltaTime;
				if(selectOutTimer < 0)
				{
					SelectAButton();
				}
			}
		}
	}
	

	/// <summary>
	/// Matches by GameObject name, so another object with the same name also counts. Positions the
	/// extra icons as a side effect. The null check in Update runs first, so a selection always
	/// exists here.
	/// </summary>
	bool CurrentSelectButtonIsFromThisSet()
	{
		foreach(Selectable s in buttonSet)
		{
			if(s && s.gameObject.name == EventSystem.current.currentSelectedGameObject.name)
			{
				if(selectExtraObj)
				{
					InitializeExtraIcons();
					RectTransform selectedRC = s.GetComponent<RectTransform>();

					for(int i = 0; i < extraSelectors.Length; i++)
					{
						Vector2 spos = selectedRC.anchoredPosition;
						// Example: anchored x 100 and width 40 place icon 0 at 80 and icon 1 at
						// 120.
						spos.x += -selectedRC.sizeDelta.x*0.5f + selectedRC.sizeDelta.x*i;

						extraSelectors[i].anchoredPosition = spos;
					}
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs once: clones go under the template's parent, then the template is hidden.
	/// </summary>
	void InitializeExtraIcons()
	{
		if(!selectorsInitialized)
		{
			if(selectExtraObj)
			{
				for(int i = 0; i < extraSelectors.Length; i++)
				{
					GameObject obc = Instantiate(selectExtraObj);
					obc.transform.SetParent(selectExtraObj.transform.parent, false);
					extraSelectors[i] = obc.GetComponent<RectTransform>();
				}

				selectorsInitialized = true;
				selectExtraObj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Iterates a copy because each deactivation runs OnDisable, which edits liveWindows. The list
	/// is then cleared even for windows kept open by skipGeneralClosure.
	/// </summary>
	static public void DisableAllOpenedWindows()
	{
		List<BaseWindowUI> list = new List<BaseWindowUI>();

		foreach(BaseWindowUI c in liveWindows)
		{
			list.Add(c);
		}

		foreach(BaseWindowUI win in list)
		{
			if(!win.skipGeneralClosure)
			win.gameObject.SetActive(false);
		}
		liveWindows.Clear();
	}
}
