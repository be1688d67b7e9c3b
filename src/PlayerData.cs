/*
 * Owns one player's InControl action set: the constructor builds default bindings, then overlays
 * any saved bind string held in the static inputData, and the query methods turn actions into
 * per-frame booleans and vectors for gameplay and menus. Bindings leave through GetInputDataString
 * and SaveInputData, which use the set's Save, and come back through SetInputData and LoadData.
 * Several queries also read Unity's legacy Input or the InControl active device directly, so they
 * react to fixed keys and buttons whatever the rebinds. Every query reads actionSet, so
 * InitInControl must have run first; ResetToDefaults rebuilds the set and rewires the UI input
 * module.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using InControl;

public class PlayerData
{
    public bool isPlaying = false;
    internal bool isAssigned = false;

    /// <summary>
    /// InitInControl replaces this whole object, and on each call it also rebuilds the action lists
    /// and reassigns the input module so they point at the new set.
    /// </summary>
    GlobalActionsSet actionSet;
    public List<PlayerAction> customizablePlayerActions;           //Also use for rebind.
    public List<PlayerAction> nonCustomizableActions;           //Also use for rebind.

    /// <summary>
    /// Stores the serialized binds for players created later and, if a player already exists,
    /// applies them to it at once; an empty string changes nothing, because LoadData skips it.
    /// </summary>
    public static void SetInputData(string txt)
    {
        inputData = txt;
        if (PlayerInput.player != null)
        {
            PlayerInput.player.LoadData();
        }
    }

    /// <summary>
    /// Writes the current player's binds under the "InputBinds" key with pan.PlayerPrefs, then
    /// tells the HUD that a save happened; when there is no player, an empty string is written.
    /// </summary>
    public void SaveInputData()
    {
        pan.PlayerPrefs.SetData("InputBinds", GetInputDataString());

        InGameHud.instance.FlagSavingData();
    }

    /// <summary>
    /// Returns the action set as serialized by InControl's Save, or an empty string when
    /// PlayerInput.player is null.
    /// </summary>
    internal static string GetInputDataString()
    {
        if (PlayerInput.player != null)
        {
            return PlayerInput.player.actionSet.Save();
        }
        else return "";
    }

    /// <summary>
    /// Shared by all PlayerData instances; an empty value means no saved binds, so new players keep
    /// the defaults.
    /// </summary>
    public static string inputData = "";

    public int index = -1;
    internal bool isKeyboard = true;

    //logica player
    public PlayerData(int freeIndex)
    {
        index = freeIndex;
        isPlaying = true;

        InitInControl();
        LoadData();
        }

    public void LoadData()
    {
        if (inputData != "")
            actionSet.Load(inputData);
    }

    /// <summary>
    /// Builds a brand-new set with defaults only and throws away all rebinds; it doesn't call
    /// LoadData, so the saved string in inputData is not applied again until LoadData or
    /// SetInputData runs.
    /// </summary>
    public void ResetToDefaults()
    {
        InitInControl();
    }

    /// <summary>
    /// Clears confirm and cancel, restores their keyboard keys, then adds Action1 for confirm and
    /// Action2 for cancel, the same layout InitInControl sets up.
    /// </summary>
    public void SwapConfirmCancel(bool swapIt = false)
    {
        //swapIt isnt working. Will just reset options.

        swapIt = false;

        actionSet.confirm.ClearBindings();
        actionSet.cancel.ClearBindings();

        actionSet.confirm.AddDefaultBinding(Key.Space);
        actionSet.confirm.AddDefaultBinding(Key.Return);

        actionSet.cancel.AddDefaultBinding(Key.Escape);
        actionSet.cancel.AddDefaultBinding(Key.Backspace);

        if (!swapIt)
        {
            actionSet.cancel.AddDefaultBinding(InputControlType.Action2);
            actionSet.confirm.AddDefaultBinding(InputControlType.Action1);
        }
        else
        {
            actionSet.cancel.AddDefaultBinding(InputControlType.Action1);
            actionSet.confirm.AddDefaultBinding(InputControlType.Action2);
        }
    }

    /// <summary>
    /// Most gamepad bindings sit behind a PlayerInput.gamepadAllowed check, so with gamepads off
    /// the set holds mainly keyboard and mouse defaults. AddDefaultBinding also makes each binding
    /// current, and the order of the adds fixes each action's Bindings order, which the
    /// button-string methods at the end index into.
    /// </summary>
    public void InitInControl()
    {
        // A fresh set drops every current and rebound binding; everything below rebuilds the
        // defaults on it.
        actionSet = new GlobalActionsSet();

        actionSet.pause.AddDefaultBinding(Key.Escape);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.pause.AddDefaultBinding(InputControlType.Start);
            actionSet.pause.AddDefaultBinding(InputControlType.Plus);
            actionSet.pause.AddDefaultBinding(InputControlType.Options);

            // pauseNOT collects system, share, home and view or select style buttons;
            // PauseWasPressed uses it to block a pause on the same frame.
            actionSet.pauseNOT.AddDefaultBinding(InputControlType.System);
            actionSet.pauseNOT.AddDefaultBinding(InputControlType.Share);
            actionSet.pauseNOT.AddDefaultBinding(InputControlType.Home);
            actionSet.pauseNOT.AddDefaultBinding(InputControlType.Power);
            actionSet.pauseNOT.AddDefaultBinding(InputControlType.Capture);
            actionSet.pauseNOT.AddDefaultBinding(InputControlType.View);
            actionSet.pauseNOT.AddDefaultBinding(InputControlType.Minus);
            actionSet.pauseNOT.AddDefaultBinding(InputControlType.Select);
            actionSet.pauseNOT.AddDefaultBinding(InputControlType.Back);
        }

        actionSet.selectKey.AddDefaultBinding(Key.F1);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.selectKey.AddDefaultBinding(InputControlType.View);
            actionSet.selectKey.AddDefaultBinding(InputControlType.Minus);
            actionSet.selectKey.AddDefaultBinding(InputControlType.Select);
            actionSet.selectKey.AddDefaultBinding(InputControlType.LeftSL);

            actionSet.selectKey.AddDefaultBinding(InputControlType.Back);
        }

        actionSet.leftStickXLeft.AddDefaultBinding(Key.A);
        actionSet.leftStickXLeft.AddDefaultBinding(Key.LeftArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.leftStickXLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
            actionSet.leftStickXLeft.AddDefaultBinding(InputControlType.DPadLeft);
        }

        actionSet.leftStickXRight.AddDefaultBinding(Key.D);
        actionSet.leftStickXRight.AddDefaultBinding(Key.RightArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.leftStickXRight.AddDefaultBinding(InputControlType.LeftStickRight);
            actionSet.leftStickXRight.AddDefaultBinding(InputControlType.DPadRight);
        }

        actionSet.leftStickYUp.AddDefaultBinding(Key.W);
        actionSet.leftStickYUp.AddDefaultBinding(Key.UpArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.leftStickYUp.AddDefaultBinding(InputControlType.LeftStickUp);
            actionSet.leftStickYUp.AddDefaultBinding(InputControlType.DPadUp);
        }

        actionSet.leftStickYDown.AddDefaultBinding(Key.S);
        actionSet.leftStickYDown.AddDefaultBinding(Key.DownArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.leftStickYDown.AddDefaultBinding(InputControlType.LeftStickDown);
            actionSet.leftStickYDown.AddDefaultBinding(InputControlType.DPadDown);
        }


        // The select-stick directions copy the left-stick defaults, so by default menu navigation
        // through fullSelection and player movement answer to the same keys and sticks.
        actionSet.selectStickXLeft.AddDefaultBinding(Key.A);
        actionSet.selectStickXLeft.AddDefaultBinding(Key.LeftArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.selectStickXLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
            actionSet.selectStickXLeft.AddDefaultBinding(InputControlType.DPadLeft);
        }

        actionSet.selectStickXRight.AddDefaultBinding(Key.D);
        actionSet.selectStickXRight.AddDefaultBinding(Key.RightArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.selectStickXRight.AddDefaultBinding(InputControlType.LeftStickRight);
            actionSet.selectStickXRight.AddDefaultBinding(InputControlType.DPadRight);
        }

        actionSet.selectStickYUp.AddDefaultBinding(Key.W);
        actionSet.selectStickYUp.AddDefaultBinding(Key.UpArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.selectStickYUp.AddDefaultBinding(InputControlType.LeftStickUp);
            actionSet.selectStickYUp.AddDefaultBinding(InputControlType.DPadUp);
        }

        actionSet.selectStickYDown.AddDefaultBinding(Key.S);
        actionSet.selectStickYDown.AddDefaultBinding(Key.DownArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.selectStickYDown.AddDefaultBinding(InputControlType.LeftStickDown);
            actionSet.selectStickYDown.AddDefaultBinding(InputControlType.DPadDown);
        }

        // The right stick has no keyboard defaults; mouse look is read separately in GetLook.
        if (PlayerInput.gamepadAllowed)
        {
            actionSet.rightStickXLeft.AddDefaultBinding(InputControlType.RightStickLeft);
            actionSet.rightStickXRight.AddDefaultBinding(InputControlType.RightStickRight);
            actionSet.rightStickYUp.AddDefaultBinding(InputControlType.RightStickUp);
            actionSet.rightStickYDown.AddDefaultBinding(InputControlType.RightStickDown);
        }

        actionSet.confirm.AddDefaultBinding(Key.Space);
        actionSet.confirm.AddDefaultBinding(Key.Return);

        actionSet.cancel.AddDefaultBinding(Key.Escape);
        actionSet.cancel.AddDefaultBinding(Key.Backspace);
        actionSet.delete.AddDefaultBinding(Key.U);
        // This face button is added whether or not gamepads are allowed, and justSlide gets the
        // same button further down.
        actionSet.delete.AddDefaultBinding(InputControlType.Action4);

        actionSet.upgradesWindow.AddDefaultBinding(Key.Tab);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.upgradesWindow.AddDefaultBinding(InputControlType.View);
            actionSet.upgradesWindow.AddDefaultBinding(InputControlType.Minus);
            actionSet.upgradesWindow.AddDefaultBinding(InputControlType.LeftSL);
            actionSet.upgradesWindow.AddDefaultBinding(InputControlType.Select);
            actionSet.upgradesWindow.AddDefaultBinding(InputControlType.Back);
        }

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.cancel.AddDefaultBinding(InputControlType.Action2);
            actionSet.confirm.AddDefaultBinding(InputControlType.Action1);
        }



        actionSet.selectPrevious.AddDefaultBinding(Key.A);
        actionSet.selectPrevious.AddDefaultBinding(Key.LeftBracket);
        actionSet.selectPrevious.AddDefaultBinding(Key.LeftArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.selectPrevious.AddDefaultBinding(InputControlType.DPadLeft);
            actionSet.selectPrevious.AddDefaultBinding(InputControlType.LeftStickLeft);
            actionSet.selectPrevious.AddDefaultBinding(InputControlType.LeftBumper);
        }

        actionSet.selectNext.AddDefaultBinding(Key.D);
        actionSet.selectNext.AddDefaultBinding(Key.RightBracket);
        actionSet.selectNext.AddDefaultBinding(Key.RightArrow);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.selectNext.AddDefaultBinding(InputControlType.DPadRight);
            actionSet.selectNext.AddDefaultBinding(InputControlType.LeftStickRight);
            actionSet.selectNext.AddDefaultBinding(InputControlType.RightBumper);
        }

        // Space and Action1 are also bound to confirm, so one press registers on both actions.
        actionSet.jump.AddDefaultBinding(Key.Space);

        if (PlayerInput.gamepadAllowed)
            actionSet.jump.AddDefaultBinding(InputControlType.Action1);

        // Right mouse is read here as a binding and also directly in WasCrouchPressed, which
        // reacts to its release.
        actionSet.crouch.AddDefaultBinding(Mouse.RightButton);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.crouch.AddDefaultBinding(InputControlType.LeftTrigger);
            actionSet.crouch.AddDefaultBinding(InputControlType.LeftBumper);
        }

        actionSet.crouch.AddDefaultBinding(Key.LeftAlt);

        //New dash
        actionSet.justSlide.AddDefaultBinding(Key.LeftShift);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.justSlide.AddDefaultBinding(InputControlType.Action4);
            // Action2 is also cancel's default button, so one press reaches both actions.
            actionSet.justSlide.AddDefaultBinding(InputControlType.Action2);
        }

        //end dash

        actionSet.kick.AddDefaultBinding(Key.Q);

        if (PlayerInput.gamepadAllowed)
            actionSet.kick.AddDefaultBinding(InputControlType.RightStickButton);

        actionSet.throwItem.AddDefaultBinding(Key.G);

        if (PlayerInput.gamepadAllowed)
            actionSet.throwItem.AddDefaultBinding(InputControlType.LeftStickButton);

        actionSet.interact.AddDefaultBinding(Key.F);

        // GetFireTrigger also reads the left mouse button directly through Unity's Input.
        actionSet.triggerFire.AddDefaultBinding(Mouse.LeftButton);

        if (PlayerInput.gamepadAllowed)
        {
            actionSet.triggerFire.AddDefaultBinding(InputControlType.RightTrigger);
            actionSet.triggerFire.AddDefaultBinding(InputControlType.RightBumper);
        }

        actionSet.triggerFire.AddDefaultBinding(Key.LeftControl);

        actionSet.weaponReload.AddDefaultBinding(Key.R);

        if (PlayerInput.gamepadAllowed)
            actionSet.weaponReload.AddDefaultBinding(InputControlType.Action3);

        actionSet.triggerThird.AddDefaultBinding(Mouse.MiddleButton);

        // LeftTrigger is also a crouch default, so pulling it drives crouch and the third trigger
        // together.
        if (PlayerInput.gamepadAllowed)
            actionSet.triggerThird.AddDefaultBinding(InputControlType.LeftTrigger);

        // Q is also kick's key, so one Q press registers on both kick and tab-left.
        actionSet.navigateTabPrevious.AddDefaultBinding(Key.Q);

        if (PlayerInput.gamepadAllowed)
            actionSet.navigateTabPrevious.AddDefaultBinding(InputControlType.LeftBumper);

        actionSet.navigateTabNext.AddDefaultBinding(Key.E);

        if (PlayerInput.gamepadAllowed)
            actionSet.navigateTabNext.AddDefaultBinding(InputControlType.RightBumper);

        // Points the InControl UI input module at this player's actions, so menu submit, cancel
        // and movement follow the same bindings; after each call the module uses the newest set.
        PlayerInput.instance.incontrolInputModule.SubmitAction = actionSet.confirm;
        PlayerInput.instance.incontrolInputModule.CancelAction = actionSet.cancel;
        PlayerInput.instance.incontrolInputModule.MoveAction = actionSet.fullSelection;
        Debug.Log("TODO - set input module buttons as well!");

        customizablePlayerActions = new List<PlayerAction>()
        {
            actionSet.leftStickXLeft,
            actionSet.leftStickXRight,
            actionSet.leftStickYUp,
            actionSet.leftStickYDown,

            actionSet.crouch,
            actionSet.jump,
            actionSet.interact,

            actionSet.kick,
            actionSet.throwItem,

            actionSet.triggerFire,
            actionSet.triggerAlt,

            actionSet.upgradesWindow,

            actionSet.weaponReload,
            actionSet.justSlide
        };

        // These actions get no listen options in the loop below.
        nonCustomizableActions = new List<PlayerAction>()
        {
            actionSet.confirm,

            actionSet.rightStickXLeft,
            actionSet.rightStickXRight,
            actionSet.rightStickYUp,
            actionSet.rightStickYDown,

            actionSet.pause,
            actionSet.pauseNOT
        };

        //Rebind options
        for (int i = 0; i < customizablePlayerActions.Count; i++)
        {
            // These listen options let one input sit on several actions, and rebinding one action
            // leaves other actions' copies of that input in place.
            customizablePlayerActions[i].ListenOptions = new BindingListenOptions();
            customizablePlayerActions[i].ListenOptions.AllowDuplicateBindingsPerSet = true;
            customizablePlayerActions[i].ListenOptions.UnsetDuplicateBindingsOnSet = false;

            // Caps each binding type at the action's binding count at this point. With gamepads
            // allowed, leftStickXLeft holds A, LeftArrow, LeftStickLeft and DPadLeft, so its cap
            // is 4; with gamepads off it is 2, and triggerAlt, which has no defaults, gets 0.
            uint uintCount = 0;
            uintCount += uint.Parse(customizablePlayerActions[i].Bindings.Count.ToString());

            customizablePlayerActions[i].ListenOptions.MaxAllowedBindingsPerType = uintCount;
        }
    }

    ////////////////////////////////////////////////////////////

    internal bool PressedSelectDown()
    {
        return actionSet.leftStickYDown.WasPressed;
    }

    internal bool PressedSelectUp()
    {
        return actionSet.leftStickYUp.WasPressed;
    }

    internal bool PressedCancel()
    {
        return actionSet.cancel.WasPressed;
    }

    /// <summary>
    /// Returns false while the game is paused or while Escape is held, even if confirm is down.
    /// Otherwise it is true while confirm is held, while Return, Space or the left mouse button is
    /// held, or while any of the active device's four face buttons is held.
    /// </summary>
    internal bool PressingSkip()
    {
        if (MadMulletCopTM.IsGamePaused()) return false;
        if (Input.GetKey(KeyCode.Escape))
        {
            return false;
        }

        return actionSet.confirm.IsPressed ||
            Input.GetKey(KeyCode.Return) ||
            Input.GetKey(KeyCode.Space) ||
            Input.GetMouseButton(0) ||
            (InputManager.ActiveDevice != null &&
                (InputManager.ActiveDevice.Action1.IsPressed ||
                 InputManager.ActiveDevice.Action2.IsPressed ||
                 InputManager.ActiveDevice.Action3.IsPressed ||
                 InputManager.ActiveDevice.Action4.IsPressed));
    }

    /// <summary>
    /// Edge-triggered: true only on the frame confirm or the left mouse button goes down, and never
    /// while paused.
    /// </summary>
    internal bool PressedSkipDown()
    {
        if (MadMulletCopTM.IsGamePaused()) return false;

        return actionSet.confirm.WasPressed ||
            Input.GetMouseButtonDown(0);
    }

    internal bool PressedConfirm()
    {
        return actionSet.confirm.WasPressed;
    }

    internal bool PressingConfirm()
    {
        return actionSet.confirm.IsPressed;
    }

    internal bool PressingUpgradesWindow()
    {
        return actionSet.upgradesWindow.IsPressed;
    }

    internal bool PressedUpgradesWindow()
    {
        return actionSet.upgradesWindow.WasPressed;
    }

    internal bool JumpWasPressed()
    {
        return actionSet.jump.WasPressed;
    }

    internal bool DeleteWasPressed()
    {
        return actionSet.delete.WasPressed;
    }

    internal bool DropWasPressed()
    {
        return actionSet.throwItem.WasPressed;
    }

    /// <summary>
    /// True on the press frame and on every frame the key is held, so callers get a steady signal
    /// rather than a single press.
    /// </summary>
    internal bool KickWasPressed()
    {
        return actionSet.kick.WasPressed || actionSet.kick.IsPressed;
    }

    internal bool SelectNextWasPressed()
    {
        return actionSet.selectNext.WasPressed;
    }

    internal bool SelectPreviousWasPressed()
    {
        return actionSet.selectPrevious.WasPressed;
    }

    /// <summary>
    /// Checks the active device's d-pad directly first, then falls back to the left-stick-left
    /// action, which also covers A, the left arrow and the left stick.
    /// </summary>
    public bool NavigateLeftPressed()
    {
        if (PlayerInput.gamepadAllowed && InputManager.ActiveDevice != null)
        {
            if (InputManager.ActiveDevice.DPadLeft.WasPressed)
                return true;
        }

        return actionSet.leftStickXLeft.WasPressed;
    }

    public bool NavigateRightPressed()
    {
        if (PlayerInput.gamepadAllowed && InputManager.ActiveDevice != null)
        {
            if (InputManager.ActiveDevice.DPadRight.WasPressed)
                return true;
        }

        return actionSet.leftStickXRight.WasPressed;
    }

    public bool NavTabNextPressed()
    {
        return actionSet.navigateTabNext.WasPressed;
    }

    public bool NavTabPrevPressed()
    {
        return actionSet.navigateTabPrevious.WasPressed;
    }

    /// <summary>
    /// A press of the menu button, the command button or a pause binding pauses only if no pauseNOT
    /// binding was pressed that frame, so a command-style button listed in pauseNOT opens nothing
    /// and only logs a message.
    /// </summary>
    public bool PauseWasPressed()
    {
        if (InputManager.ActiveDevice.MenuWasPressed ||
            InputManager.ActiveDevice.CommandWasPressed ||
            actionSet.pause.WasPressed)
        {
            if (!actionSet.pauseNOT.WasPressed)
            {
                return true;
            }
            else
                Debug.Log("pause bloqueado pelo PAUSENOT!!!");
        }
        return false;
    }

    public Vector2 GetMovement()
    {
        return actionSet.movement.Vector;
    }

    /// <summary>
    /// Gamepad look is scaled by frame time, while mouse deltas are added without it; the invert
    /// setting and the sensitivity are applied to the sum, so they affect both. Example: stick
    /// fully right at a deltaTime of 0.016 gives 0.016 × 200 = 3.2, mouse X 0.5 adds 1.0 for 4.2,
    /// and a sensitivity of 1.5 returns x = 6.3.
    /// </summary>
    public Vector2 GetLook()
    {
        // verticalGamepadRatio scales only the gamepad share of the vertical look, since it is
        // applied before the mouse is added.
        Vector2 tLook = (actionSet.look.Value * Time.deltaTime) * 200f;
        tLook.y *= GameDataHelper.i.verticalGamepadRatio;


        float tInvert = 1f;
        if (MadMulletCopTM.instance.GetPropertyFloat(MadMulletCopTM.PropertyType.cfgInvertMouseY) == 1f)
            tInvert = -1f;

        tLook.x += Input.GetAxis("Mouse X") * 2;
        tLook.y += Input.GetAxis("Mouse Y") * 2;

        tLook.y *= tInvert;
        tLook *= MadMulletCopTM.instance.GetPropertyFloat(MadMulletCopTM.PropertyType.mouseSensivity);

        return tLook;
    }

    internal bool isAiming()
    {
        return false;
    }

    internal bool isInteractPressing()
    {
        return actionSet.interact.IsPressed;
    }

    internal bool isInteractReleased()
    {
        return actionSet.interact.WasReleased;
    }

    internal bool isReloadPressed()
    {
        return actionSet.weaponReload.WasPressed;
    }

    /// <summary>
    /// Also reads the left mouse button through Unity's Input, so firing with it works whatever
    /// triggerFire is bound to.
    /// </summary>
    internal bool GetFireTrigger()
    {
        return actionSet.triggerFire.IsPressed || actionSet.triggerFire.WasPressed || Input.GetMouseButton(0);
    }

    /// <summary>
    /// Reads the crouch state of the static PlayerInput.player rather than this instance, so alt
    /// fire follows that player's crouch bindings and triggerAlt isn't consulted.
    /// </summary>
    internal bool GetFireAltTrigger()
    {
        return PlayerInput.player.GetCrouchButton();
    }

    internal bool GetFireThirdTrigger()
    {
        return actionSet.triggerThird.IsPressed;
    }

    internal bool CrouchButtonWasPressed()
    {
        return actionSet.crouch.WasPressed;
    }

    internal bool DashButtonWasPressed()
    {
        return actionSet.justSlide.WasPressed;
    }

    internal bool GetCrouchButton()
    {
        return actionSet.crouch.IsPressed;
    }

    internal bool GetJustDashButton()
    {
        return actionSet.justSlide.IsPressed;
    }

    /// <summary>
    /// True on the crouch press frame, or on the frame the right mouse button is released.
    /// </summary>
    internal bool WasCrouchPressed()
    {
        return actionSet.crouch.WasPressed || Input.GetMouseButtonUp(1);
    }

    ////////////////////////////Buttons

    internal bool IsKeyboard()
    {
        return isKeyboard;
    }

    /// <summary>
    /// Returns true if the given binding equals, by ==, any of cancel's current bindings, and false
    /// when cancel has none.
    /// </summary>
    internal bool BindIsCancel(BindingSource binding)
    {
        foreach (var b in actionSet.cancel.Bindings)
        {
            if (b == binding)
                return true;
        }
        return false;
    }

    internal void UpdateInputMode()
    {
    }

    /// <summary>
    /// Picks the interact action's first binding name for keyboard and its second for other
    /// devices, in upper case; which binding sits at each index comes from the order bindings were
    /// added.
    /// </summary>
    internal string GetInteractButtonString()
    {
        if (IsKeyboard())
            return PlayerInput.player.actionSet.interact.Bindings[0].Name.ToUpper();
        else
            return PlayerInput.player.actionSet.interact.Bindings[1].Name.ToUpper();
    }

    /// <summary>
    /// With the defaults, index 0 is the Q key and index 1 is the right-stick click, which is added
    /// only when gamepads are allowed.
    /// </summary>
    internal string GetMeleeInteractButtonString()
    {
        if (IsKeyboard())
            return PlayerInput.player.actionSet.kick.Bindings[0].Name.ToUpper();
        else
            return PlayerInput.player.actionSet.kick.Bindings[1].Name.ToUpper();
    }

    internal GlobalActionsSet GetActionSet()
    {
        return actionSet;
    }
}
