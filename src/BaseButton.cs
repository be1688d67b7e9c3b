/*
 * Turns a UI element into a menu button that plays select and hover sounds, fires onClickEvent and
 * swaps its owning window for a next window, either by activation alone or by also sending a named
 * message to it. Each frame, Update can map one gamepad action to a synthetic pointer click. The
 * actions are cancel, confirm, tab next/previous and select next/previous. The click is executed
 * on this GameObject, and the Selectable is then flagged as gamepad-clicked. The owning window is
 * set through GeneralSetup by BaseWindowUI, and OnClick uses it to hide that window. A delay after
 * each enable and a 0.1 second sound cooldown, both on unscaled time, limit repeated input.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseButton : MonoBehaviour, 
	IPointerEnterHandler,
	IPointerExitHandler,
	ISelectHandler
{
	/// <summary>
	/// Window activated on click; nextWindowIngame replaces it when set and MadMulletCopTM reports
	/// that the title screen is not showing.
	/// </summary>
	public GameObject nextWindow;
	public GameObject nextWindowIngame;
	public UnityEngine.UI.Text[] titles;
	public AudioManager.ButtonType buttonSoundType;
	public bool playHoverSoundOnClick = false;
	public UnityEngine.Events.UnityEvent onClickEvent;
	public bool onSelectIsSameAsClick = false;

	/// <summary>
	/// Seconds after every enable during which OnClick returns at once; copied into dlay by
	/// OnEnable and counted down on unscaled time, so it also expires while the game is paused.
	/// </summary>
	public float hcDelay = 0;
	float dlay = 0;
	private UnityEngine.UI.Selectable selectable;
	public ButtonGamepadToggle gamepadButton = ButtonGamepadToggle.none;
	float unselectTime = 0;
	public bool disableOnPauseScreen = false;
	public bool forceShowShortcut = false;

	public UnityEngine.GameObject mouseOverObj;
	/// <summary>
	/// Sound cooldown in seconds, decreased each Update; PlayAudio does nothing while it is
	/// positive.
	/// </summary>
	float lastSound = 0;

	public enum ButtonGamepadToggle
	{
		none,
		cancel,
		confirm,
		navNext,
		navPrev,
		selectNext,
		selectPrev,
	}

	private void OnEnable()
	{
		// Re-armed on every enable, so the delay applies to each showing and not only the first.
		dlay = hcDelay;
	}
	private void Awake()
	{
		// Cached once; when the object has no Selectable, Update skips the interactable toggle and
		// the gamepad flag, and pointer exit is not forwarded.
		selectable = this.gameObject.GetComponent<UnityEngine.UI.Selectable>();
	}

	/// <summary>
	/// Invokes onClick of a UnityEngine.UI.Button on the same object, skipping OnClick's guards
	/// here; does nothing if there is no Button.
	/// </summary>
	public void ForceStandardButtonClick()
	{
		Button nativeButton = GetComponent<Button>();
		if(nativeButton)
		nativeButton.onClick?.Invoke();
	}

	/// <summary>
	/// False only when disableOnPauseScreen is set and the game is paused, which suppresses every
	/// gamepad branch in Update.
	/// </summary>
	bool WorkCondition()
	{
		if(disableOnPauseScreen && MadMulletCopTM.IsGamePaused())
		{
			return false;
		}
		return true;
	}
	void Update()
	{
		if(disableOnPauseScreen && selectable)
		{
			selectable.interactable = !MadMulletCopTM.IsGamePaused();
		}
		// Unscaled time keeps the cooldowns running while timeScale is 0.
		lastSound -= Time.unscaledDeltaTime;
		if(mouseOverObj)
		{
			// The hover object is shown only while this exact object is the event system's current
			// selection.
			mouseOverObj.SetActive(EventSystem.current.currentSelectedGameObject == this.gameObject);
		}
		if(dlay > 0)
		{
			dlay -= Time.unscaledDeltaTime;
		}
		
		PointerEventData pressEv = null;

		// At most one branch runs, chosen by gamepadButton; none matches no branch. Each branch
		// shows its shortcut hint and, if the matching input was pressed this frame, executes a
		// pointer click on this object.
		if(WorkCondition() && gamepadButton == ButtonGamepadToggle.cancel)
		{
			MenuShortcuts.ShowReturnOpt();
			
			if(PlayerInput.GetDefaultPlayer().PressedCancel())
			{
				pressEv  = new PointerEventData(EventSystem.current); 
				ExecuteEvents.Execute(this.gameObject, pressEv, ExecuteEvents.pointerClickHandler);
			}
		}
		else if(WorkCondition() && gamepadButton == ButtonGamepadToggle.confirm)
		{
			MenuShortcuts.ShowJustConfirmOption();

			if(PlayerInput.GetDefaultPlayer().PressedConfirm())
			{
				pressEv  = new PointerEventData(EventSystem.current); 
				ExecuteEvents.Execute(this.gameObject, pressEv, ExecuteEvents.pointerClickHandler);
			}
		}
		else if (WorkCondition() && gamepadButton == ButtonGamepadToggle.navNext)
		{
			if(forceShowShortcut)
			MenuShortcuts.ShowSelectUnboxNextOption(true);

			if(PlayerInput.GetDefaultPlayer().NavTabNextPressed())
			{
				pressEv = new PointerEventData(EventSystem.current);
				ExecuteEvents.Execute(this.gameObject, pressEv, ExecuteEvents.pointerClickHandler);
			}
		}
		else if (WorkCondition() && gamepadButton == ButtonGamepadToggle.navPrev)
		{
			if(forceShowShortcut)
			MenuShortcuts.ShowSelectUnboxNextOption(false);

			if(PlayerInput.GetDefaultPlayer().NavTabPrevPressed())
			{
				pressEv = new PointerEventData(EventSystem.current);
				ExecuteEvents.Execute(this.gameObject, pressEv, ExecuteEvents.pointerClickHandler);
			}
		}
		else if (WorkCondition() && gamepadButton == ButtonGamepadToggle.selectPrev)
		{
			if(forceShowShortcut)
			MenuShortcuts.ShowSelectUnboxNextOption(false);

			if(PlayerInput.GetDefaultPlayer().SelectPreviousWasPressed())
			{
				pressEv = new PointerEventData(EventSystem.current);
				ExecuteEvents.Execute(this.gameObject, pressEv, ExecuteEvents.pointerClickHandler);
			}
		}
		else if (WorkCondition() && gamepadButton == ButtonGamepadToggle.selectNext)
		{
			if(forceShowShortcut)
			MenuShortcuts.ShowSelectUnboxNextOption(true);

			if(PlayerInput.GetDefaultPlayer().SelectNextWasPressed())
			{
				pressEv = new PointerEventData(EventSystem.current);
				ExecuteEvents.Execute(this.gameObject, pressEv, ExecuteEvents.pointerClickHandler);
			}
		}

		// A non-null pressEv means a gamepad click fired this frame.
		if(pressEv != null)
		{
			if(selectable)
			{
				PlayerInput.FlagButtonAsGamepadClick(selectable);
			}
		}
		else
		{
			// When the unselectTime countdown crosses zero on a frame without a gamepad click, a
			// pointer-up is sent to the Selectable to release its pressed state.
			if(unselectTime > 0)
			{
				unselectTime -= Time.unscaledDeltaTime;
				if(unselectTime <= 0)
				{
					if(selectable)
					{
						pressEv  = new PointerEventData(EventSystem.current); 
						selectable.OnPointerUp(pressEv);
					}
				}
			}
		}
	}

	public string functionNameToCall = "";
	public bool disableOnInputLossScreen = true;

	/// <summary>
	/// Guards run first: an active delay, input-waiting mode, or an owning window that is inactive
	/// each end the click. After them, onClickEvent fires before the sound and the window change.
	/// </summary>
	public void OnClick()
	{
		if(dlay > 0)return;
		if(disableOnInputLossScreen && PlayerInput.IsOnWaitingInputMode())
		{
			return;
		}
		if(window && !window.gameObject.activeSelf)
		{
			return;
		}


		// Example: with both windows set and the game not on the title screen, nextWin becomes
		// nextWindowIngame; on the title screen it stays nextWindow.
		GameObject nextWin = nextWindow;
		if(nextWindowIngame != null)
		if(!MadMulletCopTM.instance.IsOnTitleScreen())
		{
			nextWin = nextWindowIngame;
		}
		
		onClickEvent.Invoke();

		if(!playHoverSoundOnClick)
		PlayAudio(false);
		else
		PlayAudio(true);

		// Without a function name, the owning window is hidden only when there is a target, so a
		// button with no target leaves its window open.
		if(functionNameToCall == "")
		{
			if(window)
			if(nextWin)window.gameObject.SetActive(false);

			if(nextWin)nextWin.SetActive(true);
			Debug.Log("pressed butt. "+this.name+" parent: "+this.transform.parent+" janela: "+nextWin);
		}
		else
		{
			// With a function name, the swap happens only if the target was inactive, but the
			// message is sent either way, so an already open target just receives the call.
			if(nextWin)
			{
				if(!nextWin.activeSelf)
				{
					nextWin.SetActive(true);

					if(window)
					window.gameObject.SetActive(false);
				}
				
				
				nextWin.SendMessage(functionNameToCall);
			}
		}
	}

	/// <summary>
	/// Skips when the cooldown is running or AudioManager.i is false; otherwise plays hover or
	/// select sound for buttonSoundType and restarts the 0.1 s cooldown.
	/// </summary>
	void PlayAudio(bool isHover = false)
	{
		if(lastSound > 0.0f || !AudioManager.i)
		{
			return;
		}

		if(isHover)
		{
			AudioManager.instance.PlayButtonOver(buttonSoundType);
		}
		else
		{
			AudioManager.instance.PlayButtonSelect(buttonSoundType);
		}
		lastSound = 0.1f;
	}
	/// <summary>
	/// Owning window; null until GeneralSetup runs, and while null OnClick neither checks nor hides
	/// a window.
	/// </summary>
	BaseWindowUI window;
	internal void GeneralSetup(BaseWindowUI window)
	{
		this.window = window;
	}

	/// <summary>
	/// Selection plays the hover sound; with onSelectIsSameAsClick it also clicks, still subject to
	/// OnClick's guards.
	/// </summary>
	public void OnSelect(BaseEventData eventData)
	{
		PlayAudio(true);
		if(onSelectIsSameAsClick)
		{
			OnClick();
		}
	}
	/// <summary>
	/// Hovering selects the button, so mouse and gamepad share one highlighted item.
	/// </summary>
	public void OnPointerEnter(PointerEventData eventData)
	{
		if(selectable)GetComponent<UnityEngine.UI.Selectable>().Select();
		else Debug.Log("NON SELECTABLE: "+this.name);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if(selectable)
		{
			selectable.OnPointerExit(null);
		}
	}
}
