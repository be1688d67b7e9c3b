/*
 * Runs a chapter-end screen where the player picks one modifier card with the mouse or a gamepad.
 * A click goes through ClickedOnModifierButton to ConfirmClick, which hides the other cards and
 * clones the chosen one. Update then glides the clone toward clickedButtonRef until the screenshot
 * window opens. ProceedToEnd either shows the OhMyGoshi cutscene, whose OhMyGoshiScreenFinished
 * starts the fade, or starts the fade directly. Either way the fade reaches OnFadeEnd, which
 * closes the cutscene and ends the chapter screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class PermanentModifiersWindow : MonoBehaviour
{
	private void OnEnable()
	{
	}

	/// <summary>
	/// Must run before each showing, since OnEnable does nothing. It clears the finishedForGood and
	/// fadefuk guards, the selection state and the gamepad index, and destroys any clone left from
	/// a previous pick.
	/// </summary>
	internal void InitGeneral()
	{
		Debug.Log("Perms Window Enabled");
		this.selectedButtonGamepadVer = -1;
		this.finishedForGood = false;
		this.fadefuk = false;
		this.screenshotWindow.SetActive(false);
		this.selectedButton = false;
		foreach (ModifierButton modifierButton in this.modifierButtons)
		{
			modifierButton.gameObject.SetActive(false);
		}
		this.ShowButtonsThatCount();
		this.buttonClickedByPlayer = null;
		if (this.buttRef)
		{
			Object.Destroy(this.buttRef);
		}
		// -1 means no countdown to the screenshot window is running.
		this.timer = -1f;
	}

	private void ShowButtonsThatCount()
	{
		foreach (ModifierButton modifierButton in this.modifierButtons)
		{
			modifierButton.gameObject.SetActive(true);
			modifierButton.SetClickable(this.spriteHandleGolden, this.spriteHullGolden);
		}
	}

	/// <summary>
	/// Returns true when no button reports IsAvailable, or when player data says no permanent
	/// upgrades are available. collectedCount only feeds the log line.
	/// </summary>
	internal bool AllPermsCollectedQuestion()
	{
		bool anyAvailable = false;
		int collectedCount = 0;
		foreach (ModifierButton modifierButton in this.modifierButtons)
		{
			if (modifierButton.IsAvailable())
			{
				anyAvailable = true;
			}
			else
			{
				collectedCount++;
			}
		}
		bool permanentUpgradesAvailable = PlayerDataHelper.instance.PermanentUpgradesAvailable();
		Debug.Log("Perms all collected: " + (!anyAvailable).ToString() + " num collected: " + collectedCount);
		return !anyAvailable || !permanentUpgradesAvailable;
	}

	public void ProceedToEnd()
	{
		Debug.Log("proceed to end: " + this.finishedForGood.ToString());
		// finishedForGood makes repeated calls, such as FinishWindow pressed twice, do nothing
		// until InitGeneral clears it.
		if (this.finishedForGood)
		{
			return;
		}
		this.finishedForGood = true;
		if (TamagochanAnimControl.TheresOhMyGoshiTime())
		{
			Debug.Log("proceed to 1");
			if (!this.ohMyGoshiScreen)
			{
				// The cutscene prefab is instantiated only when no instance exists yet. It is
				// parented two levels up and moved to the first sibling slot.
				this.ohMyGoshiScreen = (Object.Instantiate(Resources.Load("cuts/OhMyGoshi ChapterComplete"), base.transform.parent.parent) as GameObject);
                this.ohMyGoshiScreen.transform.SetSiblingIndex(0);
			}
			// Passes this window to the cutscene's animation control before showing it.
			this.ohMyGoshiScreen.GetComponentInChildren<TamagochanAnimControl>().GetPermsWindowRef(this);
			this.ohMyGoshiScreen.SetActive(true);
			this.ExitFilmAnimation();
            this.screenshotWindow.SetActive(false);
		}
		else
		{
			Debug.Log("proceed to 2");
			// The fade's completion callback is OnFadeEnd.
			InGameHud.instance.fadeControl.SetFade(true, new FadeControl.FadeFinished(this.OnFadeEnd), true);
		}
	}

	public void OhMyGoshiScreenFinished()
	{
		InGameHud.instance.fadeControl.SetFade(true, new FadeControl.FadeFinished(this.OnFadeEnd), true);
	}

	private void Update()
	{
		// The clone animation runs only after a pick. Each frame the Lerp closes 2 × deltaTime of
		// the remaining gap, about 3% at 60 fps, so the clone eases toward its target.
		if (this.selectedButton && this.buttRef)
		{
			float num = 2f;
			// The glide and the timer are both deltaTime-based, so a near-zero timescale while not
			// paused would stall them; this case is only logged.
			if (Time.timeScale < 0.1f && !MadMulletCopTM.IsGamePaused())
			{
				Debug.Log("WE HAVE A SERIOUS PROBLEM BECAUSE TIMESCALE IS " + Time.timeScale.ToString() + " DURING PERMS ANIMATION");
			}
			this.buttRef.transform.position = Vector3.Lerp(this.buttRef.transform.position, this.clickedButtonRef.position, Time.deltaTime * num);
			this.buttRef.transform.rotation = Quaternion.Lerp(this.buttRef.transform.rotation, this.clickedButtonRef.rotation, Time.deltaTime * num);
			this.buttRef.transform.localScale = Vector3.Lerp(this.buttRef.transform.localScale, this.clickedButtonRef.localScale, Time.deltaTime * num);
			// ConfirmClick set timer to finalTimeToFadeIn; when it crosses zero the screenshot
			// window opens once.
			if (this.timer > 0f)
			{
				this.timer -= Time.deltaTime;
				if (this.timer <= 0f)
				{
					this.screenshotWindow.SetActive(true);
				}
			}
		}
		this.UpdateGamepadMode();
	}

	private void UpdateGamepadMode()
	{
		// Gamepad handling stops while paused, while the screenshot window is up, or after a pick,
		// so navigation cannot change the chosen card.
		if (MadMulletCopTM.IsGamePaused() || this.screenshotWindow.gameObject.activeSelf || this.selectedButton)
		{
			return;
		}
		if (!PlayerInput.IsMouseMode())
		{
			// If no card has focus, the remembered index is focused again when it is still
			// available; otherwise the next available card is chosen. Starting from -1, index 0 is
			// tried first.
			if (this.selectedButtonGamepadVer < 0 || !this.CardSelected())
			{
				if (this.selectedButtonGamepadVer >= 0 && this.selectedButtonGamepadVer < this.modifierButtons.Length && this.modifierButtons[this.selectedButtonGamepadVer].IsAvailable())
				{
					this.SelectGamepadButton(this.selectedButtonGamepadVer);
				}
				else
				{
					this.SelectGamepadButton(this.GetNextValid(this.selectedButtonGamepadVer, 1));
				}
			}
			if (PlayerInput.PressedNavTabNext() || PlayerInput.GetDefaultPlayer().SelectNextWasPressed())
			{
				this.SelectGamepadButton(this.GetNextValid(this.selectedButtonGamepadVer, 1));
			}
			else if (PlayerInput.PressedNavTabPrev() || PlayerInput.GetDefaultPlayer().SelectPreviousWasPressed())
			{
				this.SelectGamepadButton(this.GetNextValid(this.selectedButtonGamepadVer, -1));
			}
			if (PlayerInput.GetDefaultPlayer().PressedConfirm())
			{
				// The clamp covers the -1 start, so confirm always targets a real button. The
				// click goes through the EventSystem, which runs the same pointer-click handlers
				// as the mouse.
				this.selectedButtonGamepadVer = Mathf.Clamp(this.selectedButtonGamepadVer, 0, this.modifierButtons.Length - 1);
				PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
				ExecuteEvents.Execute<IPointerClickHandler>(this.modifierButtons[this.selectedButtonGamepadVer].gameObject, pointerEventData, ExecuteEvents.pointerClickHandler);
			}
		}
	}

	/// <summary>
	/// Steps from v in direction dir, wrapping at both ends, and returns the first available index.
	/// After 66 steps without one it returns the starting v. For example, with 4 buttons, v=3 and
	/// dir=1, it checks 0, 1, 2 and then 3.
	/// </summary>
	private int GetNextValid(int v, int dir)
	{
		int result = v;
		int num = 66;
		while (num-- > 0)
		{
			v += dir;
			if (v < 0)
			{
				v = this.modifierButtons.Length - 1;
			}
			if (v >= this.modifierButtons.Length)
			{
				v = 0;
			}
			if (this.modifierButtons[v].IsAvailable())
			{
				return v;
			}
		}
		return result;
	}

	/// <summary>
	/// True when the EventSystem's selected object is one of the modifier buttons.
	/// </summary>
	private bool CardSelected()
	{
		GameObject currentSelectedGameObject = EventSystem.current.currentSelectedGameObject;
		bool flag = false;
		foreach (ModifierButton modifierButton in this.modifierButtons)
		{
			if (modifierButton.gameObject == currentSelectedGameObject)
			{
				flag = true;
			}
		}
		Debug.Log("selected? " + flag.ToString() + " current: " + EventSystem.current.currentSelectedGameObject);
		return flag;
	}

	private void SelectGamepadButton(int i)
	{
		base.StartCoroutine(this.SelectGamepadButtonCR(i));
	}

	/// <summary>
	/// Clamps the index into range, then sends pointer-exit to every other button. One frame later
	/// it sends pointer-enter to the target and makes it the EventSystem selection.
	/// </summary>
	private IEnumerator SelectGamepadButtonCR(int v)
	{
		if (v < 0)
		{
			v = 0;
		}
		this.onCr = true;
		v = Mathf.Clamp(v, 0, this.modifierButtons.Length - 1);
		this.selectedButtonGamepadVer = v;
		for (int i = 0; i < this.modifierButtons.Length; i++)
		{
			ModifierButton modifierButton = this.modifierButtons[i];
			if (i != v)
			{
				PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
				ExecuteEvents.Execute<IPointerExitHandler>(modifierButton.gameObject, pointerEventData, ExecuteEvents.pointerExitHandler);
			}
		}
		yield return null;
		Debug.Log("select index " + v);
		for (int j = 0; j < this.modifierButtons.Length; j++)
		{
			if (j == v)
			{
				PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
				ExecuteEvents.Execute<IPointerEnterHandler>(this.modifierButtons[v].gameObject, pointerEventData, ExecuteEvents.pointerEnterHandler);
				EventSystem.current.SetSelectedGameObject(this.modifierButtons[j].gameObject);
			}
		}
		this.onCr = false;
		yield return null;
		yield break;
	}

	public void ClickedOnModifierButton(GameObject clickedButton)
	{
		// Clicks are ignored under the demo end condition.
		if (GameDataHelper.i.IsDemoEndCondition())
		{
			Debug.Log("demo end condition right?");
			return;
		}
		Debug.Log("clicked on button!" + this.selectedButton.ToString());
		// Only the first click counts; every button other than the clicked one is hidden.
		if (!this.selectedButton)
		{
			AudioManager.instance.PlayButtonSelect(AudioManager.ButtonType.shop);
			foreach (ModifierButton modifierButton in this.modifierButtons)
			{
				if (modifierButton.gameObject == clickedButton)
				{
					this.ConfirmClick(modifierButton);
					Debug.Log("selected perm button " + modifierButton);
				}
				else
				{
					modifierButton.gameObject.SetActive(false);
				}
			}
			Debug.Log("End of perm button select method");
			this.selectedButton = true;
		}
	}

	public void OnButtonRollover()
	{
		AudioManager.instance.PlayButtonOver(AudioManager.ButtonType.shop);
	}

	/// <summary>
	/// Hides the real button and puts a clone marked as clicked in its place, for Update to glide.
	/// timer starts the delay before the screenshot window opens.
	/// </summary>
	private void ConfirmClick(ModifierButton b)
	{
		this.buttonClickedByPlayer = b;
		b.WasSelected();
		this.buttRef = Object.Instantiate<GameObject>(b.gameObject, b.transform.position, b.transform.rotation, b.transform.parent);
		this.buttRef.GetComponent<ModifierButton>().SetAsClickedVisually();
		b.gameObject.SetActive(false);
		this.timer = this.finalTimeToFadeIn;
	}

	public void FinishWindow()
	{
		Debug.Log("Concluir!");
		this.ProceedToEnd();
	}

	private void OnFadeEnd()
	{
		// fadefuk makes this end sequence run once per InitGeneral, even if more than one fade
		// reports finishing.
		if (this.fadefuk)
		{
			return;
		}
		this.fadefuk = true;
		InGameHud.instance.cutsceneSys.CloseCurrentCutscene();
		this.screenshotWindow.SetActive(false);
		// Under the demo end condition this returns to the main menu and skips the
		// chapter-complete call.
		if (GameDataHelper.i.IsDemoEndCondition())
		{
			MadMulletCopTM.instance.ReturnToMainMenu();
			return;
		}
		if (this.ohMyGoshiScreen)
		{
			Object.Destroy(this.ohMyGoshiScreen);
		}
		MainPlayer.instance.ChapterCompleteScreenCompleted();
		Debug.Log("Fade concluido. Daqui.... vamos liberar o player, carregar a outra fase, essas coisas!");
	}

	public void ExitFilmAnimation()
	{
		this.mainAnimator.SetTrigger("SetExit");
		this.filmAnimator.SetTrigger("SetExit");
	}

	public ModifierButton[] modifierButtons;

	public Transform clickedButtonRef;

	public float finalTimeToFadeIn = 3f;

	private float timer;

	private bool selectedButton;

	public Sprite spriteHullGolden;

	public Sprite spriteHandleGolden;

	private bool boot = true;

	private bool finishedForGood;

	private bool fadefuk;

	public GameObject ohMyGoshiScreen;

	private ModifierButton buttonClickedByPlayer;

	private int selectedButtonGamepadVer = -1;

	private bool onCr;

	private GameObject buttRef;

	public GameObject screenshotWindow;

	public Animator mainAnimator;

	public Animator filmAnimator;
}
