/*
 * Lets the player rebind customizable input actions, showing one of five sub-windows chosen from
 * mouse mode or the gamepad type in use. RefreshScreen resolves each ButtonInputMapRef to its
 * PlayerAction by name and labels the button with the current binding. It also rebuilds the
 * navigable button list with defaults and exit at the end. Clicking a button starts InControl
 * binding capture, and OnBindingFound either cancels on Escape or moves the pressed binding to the
 * clicked action. It then schedules a delayed refresh and input save. Edits set a dirty flag that
 * saves preferences when the window is disabled, and timers block clicks right after refreshes or
 * input capture.
 */
using System.Collections.Generic;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static WindowKeyConfig;
using static pan.PlatformManager;

public class WindowKeyConfig : BaseWindowUI
{
    public Selectable defaultsButton;
    public Selectable exitButton;

    public ButtonInputMapRef[] buttonRefs;

    /// <summary>
    /// Set by any binding change; OnDisable saves preferences once and clears it.
    /// </summary>
    bool dirtyThing = false;

    List<GameObject> butts = new List<GameObject>();

    public WindowSubKeyConfig pcWindow;
    public WindowSubKeyConfig xboxWindow;
    public WindowSubKeyConfig psWindow;
    public WindowSubKeyConfig switchWindow;
    public WindowSubKeyConfig steamdeckWindow;
    /// <summary>
    /// Sub-window currently shown; RefreshPlatform compares against it to skip redundant rebuilds.
    /// </summary>
    WindowSubKeyConfig currentWindow;

    public InControlInputName.PlatformType windowPlatform;

    /// <summary>
    /// Reset to 1 by each RefreshScreen and counted down in unscaled time; ClickedToChangeKey
    /// ignores clicks while it is above 0, so a click in the first second after a refresh does
    /// nothing.
    /// </summary>
    float lazyAssTimer = 1;

    public TextMeshProUGUI pressAnyKeyText;
    PlayerAction lastPlayerAction;

    /// <summary>
    /// Held at 1 while PlayerInput is in waiting-input mode, then counts down; while above 0 Update
    /// does nothing and InputButtonClicked is ignored.
    /// </summary>
    float offTime;
    /// <summary>
    /// Countdown to a deferred RefreshScreen and input save, set to 0.125 s after a binding change
    /// or reset.
    /// </summary>
    float pleaseUpdateMee;

    public override void OnEnable()
    {
        // RefreshPlatform(true) forces the sub-window and buttonSet to be rebuilt before the base
        // enable logic runs.
        base.gameObject.SetActive(true);
        RefreshPlatform(true);
        base.OnEnable();
    }

    public override void OnDisable()
    {
        
        base.OnDisable();
        // Saving happens only on close, and only when something changed.
        if(dirtyThing)
        {
            pan.PlayerPrefs.SaveData();
            Debug.Log("Salvar dados! oi!");
            dirtyThing = false;
        }
    }

    private void ClearButts()
    {
        foreach (var item in butts)
            Destroy(item);
        butts.Clear();
    }

    int numObjsY = 8;

    public override void Update()
    {
        if(PlayerInput.IsOnWaitingInputMode())
        {
            offTime = 1;
        }else
        {
            offTime -= Time.unscaledDeltaTime;
        }

        if(IsOff())
        {
            return;
        }
        // Returning to unpaused gameplay closes the window.
        if (MadMulletCopTM.instance.OnGameMode() && !MadMulletCopTM.IsGamePaused() )
        {
            this.gameObject.SetActive(false);
            return;
        }
        base.Update();

        lazyAssTimer -= Time.unscaledDeltaTime;
        // Fires once when the countdown crosses zero, refreshing labels and persisting the new
        // input data.
        if(pleaseUpdateMee>0)
        {
            pleaseUpdateMee -= Time.unscaledDeltaTime;
            if (pleaseUpdateMee <= 0)
            {
                RefreshScreen();
                PlayerInput.player.SaveInputData();
            }
        }
        // Platform switching is checked only while the press-any-key prompt is hidden, so a
        // capture in progress is not rebuilt under it.
        if (!pressAnyKeyText || pressAnyKeyText.transform.parent.gameObject.activeSelf == false)
            UpdatePlatformSwitch();
            
        if(pressAnyKeyText.transform.parent.gameObject.activeSelf)
        {
            MenuShortcuts.ShowReturnPause();
        }
    }

    private void UpdatePlatformSwitch()
    {
        // Refreshes only when mouse mode no longer matches the platform the window was built for;
        // KeyboardMouse expects mouse mode, any other platform expects its absence.
        if (windowPlatform == InControlInputName.PlatformType.KeyboardMouse)
        {
            if (!PlayerInput.IsMouseMode())
            {
                RefreshPlatform();
            }
            else
            {
                return;
            }
        }
        else
        {
            if (PlayerInput.IsMouseMode())
            {
                RefreshPlatform();
                return;
            }
            else
            {
                return;
            }
        }
    }

    private void RefreshPlatform(bool force=false)
    {
        // Mouse mode selects pcWindow; otherwise the gamepad type picks switchWindow, psWindow,
        // steamdeckWindow or, for any other type, xboxWindow. Without force, an unchanged choice
        // returns early.
        windowPlatform = InControlInputName.GetCurrentPlatformDef();
        if (PlayerInput.IsMouseMode())
        {
            if (currentWindow == pcWindow && !force)
                return;
            currentWindow = pcWindow;
        }
        else
        {
            pan.PlatformManager.GamepadType g = pan.PlatformManager.GetCurrentGamepadUsed();
            if (g == pan.PlatformManager.GamepadType.nintendo)
            {
                if (currentWindow == switchWindow && !force)
                    return;
                currentWindow = switchWindow;
            }
            else if (g == pan.PlatformManager.GamepadType.sony)
            {
                if (currentWindow == psWindow && !force)
                    return;
                currentWindow = psWindow;
            }
            else if (g == pan.PlatformManager.GamepadType.steamdeck)
            {
                if (currentWindow == steamdeckWindow && !force)
                    return;
                currentWindow = steamdeckWindow;
            }
            else
            {
                if (currentWindow == xboxWindow && !force)
                    return;
                currentWindow = xboxWindow;
            }
        }
        // Exactly one sub-window remains active after these calls.
        ShowWindowBeacause(xboxWindow, currentWindow);
        ShowWindowBeacause(psWindow, currentWindow);
        ShowWindowBeacause(switchWindow, currentWindow);
        ShowWindowBeacause(steamdeckWindow, currentWindow);
        ShowWindowBeacause(pcWindow, currentWindow);

        ClearButts();
        RefreshScreen();
    }

    void ShowWindowBeacause(WindowSubKeyConfig candidat, WindowSubKeyConfig currentWindow)
    {
        candidat.gameObject.SetActive(currentWindow == candidat);
    }

    bool IsOff()
    {
        return offTime > 0;
    }

    public void ResetToDefaults()
    {
        PlayerInput.player.ResetToDefaults();
        pleaseUpdateMee = 1/8f;
        dirtyThing = true;
        RefreshScreen();
        dirtyThing = true;
    }

    void RefreshScreen()
    {
        Debug.Log("Refresh Screen1");
        lazyAssTimer = 1;
        if (pressAnyKeyText)
            pressAnyKeyText.transform.parent.gameObject.SetActive(false);

        // Half the customizable action count, rounded up: 9 actions give 5.
        numObjsY = Mathf.CeilToInt(PlayerInput.player.customizablePlayerActions.Count / 2f);

        // One slot per button ref, plus slots for defaults and exit; with no refs only the exit
        // slot is made.
        if (buttonRefs.Length == 0)
            buttonSet = new Selectable[buttonRefs.Length + 1];
        else
            buttonSet = new Selectable[buttonRefs.Length + 2];

        currentWindow.ResetButtonMarks();
        for (int i = 0; i < buttonRefs.Length; i++)
        {
            PlayerAction playerAction = null;
            bool done = false;
            // There is no break, so if several actions share the name the last one wins; a missing
            // action logs an error, pauses the editor and leaves playerAction null.
            for(int e=0;e<PlayerInput.player.customizablePlayerActions.Count;e++)
            {
                if(PlayerInput.player.customizablePlayerActions[e].Name == (buttonRefs[i].buttonRef).ToString())
                {
                    playerAction = PlayerInput.player.customizablePlayerActions[e];
                    buttonRefs[i].playerAction = playerAction;
                    done = true;
                }
            }

            if(!done)
            {
                Debug.LogError("!! not found action " + (buttonRefs[i].buttonRef).ToString());
                Debug.Break();
            }
                

            GameObject button = buttonRefs[i].button;
            if (button)
            {
                Selectable selectable = button.GetComponent<Selectable>();
                buttonSet[i] = selectable;

                // Label text comes from the action's current binding, rendered with the input
                // sprite atlas.
                string input = PlayerInput.instance.GetButtonFor(playerAction, true);

                // The active sub-window is told which action this ref maps to, after
                // ResetButtonMarks cleared earlier marks.
                currentWindow.MarkButtonsWith(playerAction, buttonRefs[i].buttonRef);

                var tmpro = button.GetComponentInChildren<TextMeshProUGUI>();
                tmpro.spriteAsset = PlayerInput.GetSpriteAtlas();
                tmpro.text = input;
            }
        }
        // If defaultsButton is unset its slot stays null; exit always takes the last slot.
        if (defaultsButton)
        {
            buttonSet[buttonSet.Length - 2] = defaultsButton;
        }
        buttonSet[buttonSet.Length - 1] = exitButton;

        CheckCurrentButtonsList(buttonSet);
    }

    /// <summary>
    /// Returns the first ref whose buttonRef name matches, or null.
    /// </summary>
    private ButtonInputMapRef GetButtonObjectFor(string name)
    {
        foreach (var item in buttonRefs)
        {
            if (name == (item.buttonRef).ToString())
            {
                return item;
            }
        }

        return null;
    }


    public void ClickedToChangeKey(PlayerAction playerAction)
    {
        if (lazyAssTimer > 0)
        {
            return;
        }
        Debug.Log("player action: " + playerAction);
        lastPlayerAction = playerAction;
        // Shows the prompt, worded for gamepad or for mouse and keyboard and followed by the
        // localized action name, then begins capture.
        pressAnyKeyText.transform.parent.gameObject.SetActive(true);
        if (PlayerInput.IsGamepad())
        {
            pressAnyKeyText.text = StringMap.getText("ID_HUD_PRESS_A_KEY_GAMEPAD_I") + " " + StringMap.getText(playerAction.Name);
        }
        else
        {
            pressAnyKeyText.text = StringMap.getText("ID_HUD_PRESS_A_KEY_MOUSE_I") + " " + StringMap.getText(playerAction.Name);
        }

        StartListeningForKey(playerAction);
    }

    public void InputButtonClicked(GameObject go)
    {
        // Ignored while key binding is blocked globally or the window is in its post-capture
        // cooldown.
        if (GameDataHelper.i.blockKeyBinding)
        {
            return;
        }

        if(IsOff())
            return;

        // Every ref whose button matches the clicked object starts a capture for its stored
        // action.
        for (int i = 0; i < buttonRefs.Length; i++)
        {
            if (go == buttonRefs[i].button)
            {
                var playerAction = buttonRefs[i].playerAction;
                Debug.Log("playerAction: " + playerAction);
                ClickedToChangeKey(playerAction);
            }
        }
    }

    List<GameObject> inputFields = new List<GameObject>();

    void StartListeningForKey(PlayerAction clickedPlayerAction)
    {
        Debug.Log("act: " + clickedPlayerAction.ListenOptions);

        // Both callbacks route into this window; modifiers and mouse buttons are accepted as
        // bindings.
        clickedPlayerAction.ListenOptions.OnBindingFound = OnBindingFound;
        clickedPlayerAction.ListenOptions.OnBindingAdded = OnBindingAdded;
        clickedPlayerAction.ListenOptions.IncludeModifiersAsFirstClassKeys = true;
        clickedPlayerAction.ListenOptions.IncludeMouseButtons = true;
        //Unset bind on duplicate avoid the player to plave in a unfeasible situation to select the keys again because it unbinded all buttons that needed for key change, this is a debug and a patch for this situation
        clickedPlayerAction.ListenOptions.UnsetDuplicateBindingsOnSet = false;
        clickedPlayerAction.ListenOptions.AllowDuplicateBindingsPerSet = true;

        clickedPlayerAction.ListenForBinding();
        Debug.Log("start listening!");
    }

    void OnBindingAdded(PlayerAction action, BindingSource binding)
    {
        for(int i=0;i<action.Bindings.Count;i++)
        {
            Debug.Log("Corte minha garganta: " + i + " - " + action.Bindings[i].Name);
        }
        //New key press and already used case if has not error, nothing to add in the payer action other than the log messege (for debug)
    }

    bool OnBindingFound(PlayerAction action, BindingSource binding)
    {
        Debug.Log("pressed binding: " + binding.DeviceClass + " - " + binding.DeviceStyle + " - " + binding.Name + " - " + binding.BindingSourceType + " binding: " + binding + " b: " + binding.Name);
        // Escape cancels: capture stops, the prompt hides and nothing changes.
        if (binding == new KeyBindingSource(Key.Escape))
        {
            Debug.Log("pressed cancel on binding!");
            action.StopListeningForBinding();
            pressAnyKeyText.transform.parent.gameObject.SetActive(false);
            return false;
        }

        // The binding is taken from every customizable action holding it, including the target,
        // before being added to the target, so among customizable actions only the target keeps
        // it.
        for (int i = 0; i < PlayerInput.player.customizablePlayerActions.Count; i++)
        {
            //Try find if the key the player click is already in use in some action already defined
            if (PlayerInput.player.customizablePlayerActions[i].Bindings.Contains(binding) == true)
            {
                //Remove the already defined key to used it in the action now clicked
                Debug.Log("bind in use found at " + PlayerInput.player.customizablePlayerActions[i].Name);
                PlayerInput.player.customizablePlayerActions[i].RemoveBinding(binding);
            }
        }

        //Add the key in the Player action directly in the Input Manager
        action.AddBinding(binding);

        pressAnyKeyText.transform.parent.gameObject.SetActive(false);
        action.StopListeningForBinding();
        
        // After the change, input mode is updated, a refresh and save are scheduled 0.125 s later
        // and the window is marked dirty for saving on close.
        PlayerInput.player.UpdateInputMode();
        pleaseUpdateMee = 0.125f;
        dirtyThing = true;
        return false;// stop listening
    }

    /// <summary>
    /// True when any non-customizable action already uses this binding.
    /// </summary>
    internal bool BindIsNotAvailable(BindingSource binding)
    {
        foreach(PlayerAction action in PlayerInput.player.nonCustomizableActions)
        {
            foreach(BindingSource bs in action.Bindings)
            {
                if(bs == binding)
                {
                    return true;
                }
            }
        }
        return false;
    }
}




/// <summary>
/// Serialized link between a UI button, the action-set entry whose ToString must equal a
/// PlayerAction name, and the action RefreshScreen resolves for it.
/// </summary>
[System.Serializable]
public class ButtonInputMapRef
{
    public GameObject button;
    public GlobalActionsSet.PlayerActionSetRef buttonRef;
    public PlayerAction playerAction;
}
