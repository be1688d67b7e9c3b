/*
 * A single MonoBehaviour instance tracks which input mode is active and renders button prompts for
 * the UI. The three modes are waiting for input, mouse/keyboard, and gamepad. Awake claims the
 * static instance, creates player 0 and subscribes to InControl's device events; Start picks the
 * first mode from the platform. Each frame, Update ticks the vibration and button-release timers
 * and then UpdateGamepadmodeCheck switches modes on mouse movement or gamepad activity. Most
 * static helpers read `instance` or `player` directly, so they depend on Awake having run first.
 * Mode changes also toggle graphic raycasters and notify MadMulletCopTM.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using pan;
using UnityEngine.UI;
using InControl;
using TMPro;
using System.Linq;

public class PlayerInput : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; any later PlayerInput disables itself and leaves this
    /// unchanged.
    /// </summary>
    public static PlayerInput instance;

    public int maxPlayers = 1;
    public bool listeningToNewPlayers = true;

    /// <summary>
    /// Sized to maxPlayers in Awake; CreateDefaultPlayer fills slot 0.
    /// </summary>
    private PlayerData[] players;
    /// <summary>
    /// Same object as players[0] after CreateDefaultPlayer; the prompt builders read bindings from
    /// it.
    /// </summary>
    public static PlayerData player;

    public static bool gamepadAllowed = true;

    private int currentPlayers = 0;
    /// <summary>
    /// Increased by one on every switch made through SetModeMouse, so it works as a counter of mode
    /// changes.
    /// </summary>
    public static int lastUpdate = -1;

    public TMP_SpriteAsset spriteAssetKeyboardMouse;
    public TMP_SpriteAsset spriteAssetXbox;
    public TMP_SpriteAsset spriteAssetSony;
    public TMP_SpriteAsset spriteAssetNintendo;
    public TMP_SpriteAsset spriteAssetSteamDeck;
    /// <summary>
    /// Gamepad type whose atlas is currently cached; starting at empty makes the first request for
    /// any other type load an atlas.
    /// </summary>
    private PlatformManager.GamepadType lastSpriteAssetName = PlatformManager.GamepadType.empty;

    public InControlInputModule incontrolInputModule;

    public GITData[] localizationHelper;
    /// <summary>
    /// Seconds left before the button pressed by FlagButtonAsGamepadClick gets its pointer-up;
    /// counted down in UpdateLastSelectable.
    /// </summary>
    private static float lastSelectableTimer = 0;
    private static Selectable lastSelectablePressed;
    private bool burro = false;
    private TMP_SpriteAsset lastSpriteAsset;

    /// <summary>
    /// Holds one of the three mode constants declared below ChangeCurrentMode.
    /// </summary>
    private  int currentMode = modeWaitingInput;

    /// <summary>
    /// Hands out the first non-null slot not yet assigned and marks it assigned, so repeated calls
    /// never return the same player twice; returns null when every filled slot is taken.
    /// </summary>
    internal static PlayerData RequestFreePlayer()
    {
        for (int i = 0; i < instance.players.Length; i++)
        {
            if (instance.players[i] != null)
            {
                if (instance.players[i].isAssigned == false)
                {
                    instance.players[i].isAssigned = true;
                    return instance.players[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Linear search: the first entry whose buttonRef matches supplies the localized text; without
    /// a match the enum name itself is returned.
    /// </summary>
    public string GetActionName(GlobalActionsSet.PlayerActionSetRef buttonRef)
    {
        foreach (GITData git in localizationHelper)
        {
            if (git.buttonRef == buttonRef)
            {
                return StringMap.getText(git.dataName);
            }
        }

        return buttonRef.ToString();
    }

    /// <summary>
    /// Lookup order matters: a customizable action whose Name equals the enum's text wins first,
    /// then the fixed action-set entries, then the movement/look specials, and finally "[No Button
    /// Found]".
    /// </summary>
    internal string GetButtonFor(GlobalActionsSet.PlayerActionSetRef buttonRef, bool allbuttons = true)
    {

            for (int i = 0; i < player.customizablePlayerActions.Count; i++)
            {
                if (player.customizablePlayerActions[i].Name == buttonRef.ToString())
                {
                    return GetButtonFor(player.customizablePlayerActions[i], allbuttons);
                }
            }

        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.Confirm) return GetButtonFor(player.GetActionSet().confirm, allbuttons);
        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.Cancel) return GetButtonFor(player.GetActionSet().cancel, allbuttons);
        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.navigateTabNext) return GetButtonFor(player.GetActionSet().navigateTabNext, allbuttons);
        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.navigateTabPrevious) return GetButtonFor(player.GetActionSet().navigateTabPrevious, allbuttons);
        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.selectPrevious) return GetButtonFor(player.GetActionSet().selectPrevious, allbuttons);
        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.selectNext) return GetButtonFor(player.GetActionSet().selectNext, allbuttons);
        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.delete) return GetButtonFor(player.GetActionSet().delete, allbuttons);
        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.pause) return GetButtonFor(player.GetActionSet().pause, allbuttons);

        // Reads the default player rather than `player`; both refer to slot 0 unless `player` is
        // reassigned.
        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.UpgradesWindow) return GetButtonFor(GetDefaultPlayer().GetActionSet().upgradesWindow, allbuttons);

        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.verticalLeftAnalog)
        {
            if (IsMouseMode())
                return GetButtonFor(player.GetActionSet().leftStickYUp);
            else
                return InControlInputName.GetString("VerticalLeftAnalog");

        }
        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.movement)
        {
            // Joins the first binding of up, left, down and right into one bracketed prompt, so
            // each of those actions needs at least one binding.
            if (IsMouseMode())
                return "["+InControlInputName.GetBindingName(player.GetActionSet().leftStickYUp.Bindings[0]) + InControlInputName.GetBindingName(player.GetActionSet().leftStickXLeft.Bindings[0]) + InControlInputName.GetBindingName(player.GetActionSet().leftStickYDown.Bindings[0]) + InControlInputName.GetBindingName(player.GetActionSet().leftStickXRight.Bindings[0])+"]";
            else
                return "<sprite name=Stick-L>";
        }
        if (buttonRef == GlobalActionsSet.PlayerActionSetRef.look)
        {
            if (IsMouseMode())
                return "["+StringMap.getText("KEYB_MouseLook") +"]";
            else
                return "<sprite name=Stick-R>";
        }
        return "[No Button Found]";
    }

    /// <summary>
    /// False when InControl has no active device.
    /// </summary>
    internal bool PressedAnyKey()
    {
        if (InputManager.ActiveDevice == null)
            return false;
        return InputManager.ActiveDevice.AnyButton.WasPressed;
    }

    /// <summary>
    /// Sends a pointer click to the object's IPointerClickHandler with a fresh event from the
    /// current EventSystem; ForceButtonClick does the same.
    /// </summary>
    internal static void FakeButtonClickAt(GameObject bt)
    {
        PointerEventData pdata = new PointerEventData(EventSystem.current);

        ExecuteEvents.Execute<IPointerClickHandler>(bt, pdata, ExecuteEvents.pointerClickHandler);
    }

    /// <summary>
    /// Walks the bindings. In mouse mode it keeps only keyboard/mouse names, comma-separated, with
    /// lastPrinted making sure commas go only between names. For example, keyboard, gamepad and
    /// mouse bindings give two names and one comma. In gamepad mode, upgradesWindow and pause are
    /// replaced by fixed Xbox-style names; these are assigned rather than appended, so they yield a
    /// single name. Other actions list their non-keyboard bindings. With allbuttons false the first
    /// name is returned; with no bindings the result is "".
    /// </summary>
    public string GetButtonFor(PlayerAction playerAction, bool allbuttons = true)
    {
        string s = "";
        int lastPrinted = 0;
        for (int i = 0; i < playerAction.Bindings.Count; i++)
        {
            if (IsMouseMode())
            {
                if (playerAction.Bindings[i].DeviceClass == InputDeviceClass.Keyboard || playerAction.Bindings[i].DeviceClass == InputDeviceClass.Mouse)
                {
                    if (lastPrinted > 0) s += ",";
                    s += InControlInputName.GetBindingName(playerAction.Bindings[i], true);
                    lastPrinted++;
                    if (allbuttons == false) return s;
                }
            }
            else
            {
                if (playerAction == GetDefaultPlayer().GetActionSet().upgradesWindow)
                {
                    s = InControlInputName.GetString("HardcodedSelect", InControlInputName.PlatformType.Xbox);
                    if (allbuttons == false) return s;
                }
                else
                if (playerAction == GetDefaultPlayer().GetActionSet().pause)
                {
                    s = InControlInputName.GetString("HardcodedStart", InControlInputName.PlatformType.Xbox);
                    if (allbuttons == false) return s;
                }
                else
                if (playerAction.Bindings[i].DeviceClass != InputDeviceClass.Keyboard && playerAction.Bindings[i].DeviceClass != InputDeviceClass.Mouse)
                {
                    if (lastPrinted > 0) s += ",";
                    s += InControlInputName.GetBindingName(playerAction.Bindings[i], false, true);
                    lastPrinted++;
                    if (allbuttons == false) return s;
                }
            }
        }
        return s;
    }

    /// <summary>
    /// True only when this instance and PlatformManager's instance both exist and the platform
    /// reports ready.
    /// </summary>
    public static bool ReadyAndWaiting()
    {
        if (!instance)//já tem o player manager
        {
            return false;
        }
        if (!PlatformManager.instance)
        {
            return false;
        }
        if (!PlatformManager.PlatformIsReady())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Mouse mode forces the keyboard atlas. The Resources load under "gamepad icons/" happens only
    /// when the gamepad type differs from the cached one; otherwise the cached asset is returned.
    /// Example: xbox, then xbox, then sony loads twice.
    /// </summary>
    public static TMP_SpriteAsset GetSpriteAtlas()
    {
        PlatformManager.GamepadType gamepadUsed = PlatformManager.GetCurrentGamepadUsed();
        if (IsMouseMode() == true)
        {
            gamepadUsed = PlatformManager.GamepadType.keyboard;
        }
        if (gamepadUsed != instance.lastSpriteAssetName)
        {
            instance.lastSpriteAssetName = gamepadUsed;
            string atlasname = "";
            switch (gamepadUsed)
            {
                case PlatformManager.GamepadType.keyboard:
                    atlasname = "keyboard";
                    break;
                case PlatformManager.GamepadType.nintendo:
                    atlasname = "joycon";
                    break;
                case PlatformManager.GamepadType.sony:
                    atlasname = "dualshock";
                    break;
                case PlatformManager.GamepadType.steamdeck:
                    atlasname = "steamdeck";
                    break;
                case PlatformManager.GamepadType.xbox:
                    atlasname = "xbox";
                    break;
            }
            instance.lastSpriteAsset = Resources.Load("gamepad icons/" + atlasname) as TMP_SpriteAsset;
        }
        return instance.lastSpriteAsset;
    }

    /// <summary>
    /// Slot 0 is the player created in Awake.
    /// </summary>
    public static PlayerData GetDefaultPlayer()
    {
        return instance.players[0];
    }

    /// <summary>
    /// players must be allocated before CreateDefaultPlayer writes slot 0, and the duplicate check
    /// returns before any event subscription.
    /// </summary>
    private void Awake()
    {
        if (!instance)
            instance = this;
        else
        {
            this.enabled = false;
            return;
        }

        players = new PlayerData[maxPlayers];
        currentPlayers = 0;

        CreateDefaultPlayer();

        InputManager.OnDeviceDetached += OnDeviceDetached;
        InputManager.OnActiveDeviceChanged += OnActiveDeviceChanged;
    }

    /// <summary>
    /// Gamepad-only platforms start waiting for an Action1 press; all others start in mouse mode.
    /// </summary>
    private void Start()
    {
        if (PlatformManager.IsGamepadOnly())
        {
            ChangeCurrentMode(modeWaitingInput);
        }
        else
        {
            ChangeCurrentMode(modeMouse);
        }
    }

    /// <summary>
    /// Ignored unless already in gamepad mode; then the new device is recorded and its type and
    /// confirm/cancel swap are reapplied.
    /// </summary>
    private void OnActiveDeviceChanged(InputDevice obj)
    {
        if (!IsGamepad())
        {
            return;
        }
        lastConnectedDevice = obj;
        SetGamepadConnected(lastConnectedDevice);
    }

    /// <summary>
    /// Reacts only in gamepad mode and only to the device recorded last. It then notifies the game
    /// and falls back to waiting, where only an Action1 press re-enters gamepad mode.
    /// </summary>
    private void OnDeviceDetached(InputDevice obj)
    {
        if (!IsGamepad())
        {
            return;
        }
        Debug.Log("dispositivo " + obj + " desconectado");
        if (lastConnectedDevice == obj)
        {
            MadMulletCopTM.instance.GameIsWithoutGamepad();
            ChangeCurrentMode(modeWaitingInput);
            Debug.Log("<color=red>device " + obj.Name + "/" + obj.DeviceClass.ToString() + "/" + obj.DeviceStyle.ToString() + " disconnected</color>");
        }
    }

    public static bool IsOnWaitingInputMode()
    {
        return instance.currentMode == modeWaitingInput;
    }
    //-1 = waiting for input (mouse, keyboard or gamepad)
    //0 = mouse/keyboard mode
    //1 = gamepad mode
    private void ChangeCurrentMode(int newMode)
    {
        Debug.Log("<color=red>CHANGE INPUT MODE TO: " + newMode + "</color>");
        currentMode = newMode;
        // Raycasters stay on in mouse and waiting modes so the pointer can hit UI, and are off in
        // gamepad mode.
        MadMulletCopTM.instance.EnableGraphicRaycasters(currentMode == modeMouse || currentMode == modeWaitingInput);
        return;
    }

    private const int modeMouse = 0;
    private const int modeGamepad = 1;
    private const int modeWaitingInput = -1;

    public static bool SkipCutscenePressed()
    {
        return GetDefaultPlayer().PressingSkip();
    }

    /// <summary>
    /// Replaces slot 0 and the static player with a fresh PlayerData(0); calling it again drops the
    /// earlier object.
    /// </summary>
    public void CreateDefaultPlayer()
    {
        PlayerData PD = new PlayerData(0);

        players[0] = PD;//atribui o player a posicao 0

        player = PD;
    }

    /// <summary>
    /// Simulates a visible press. If the previous button is still inside its window it is released
    /// first, so two buttons are never held together. Then the new button is pressed and the 0.25 s
    /// timer restarts.
    /// </summary>
    internal static void FlagButtonAsGamepadClick(Selectable selectable)
    {
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);

            if(lastSelectablePressed != null){
            if (lastSelectableTimer > 0)
            {
                lastSelectablePressed.OnPointerUp(pointerEventData);
            }
            }
        lastSelectablePressed = selectable;
        selectable.OnPointerDown(pointerEventData);
        lastSelectableTimer = 0.25f;
    }

    public static void ForceButtonClick(GameObject gameObject)
    {
        PointerEventData pdata = new PointerEventData(EventSystem.current);

        ExecuteEvents.Execute<IPointerClickHandler>(gameObject, pdata, ExecuteEvents.pointerClickHandler);
    }

    /// <summary>
    /// Clearing first makes the EventSystem run deselect/select even when toSelect is already
    /// selected, since setting the same object again does nothing.
    /// </summary>
    public static void SelectButton(GameObject toSelect)
    {
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(toSelect);
    }

    InputDevice lastConnectedDevice;

    /// <summary>
    /// Uses unscaled time so the release still happens when timeScale is 0. Example: 0.25 s lasts
    /// about 15 frames at 60 fps, and then the pointer-up is sent and the reference cleared.
    /// </summary>
    private void UpdateLastSelectable()
    {
        if (lastSelectableTimer > 0)
        {
            lastSelectableTimer -= Time.unscaledDeltaTime;
            if (lastSelectableTimer <= 0)
            {
                if (lastSelectablePressed)
                {
                    PointerEventData pointerEventData = new PointerEventData(EventSystem.current);

                    lastSelectablePressed.OnPointerUp(pointerEventData);
                    lastSelectablePressed = null;
                }
            }
        }
    }

    /// <summary>
    /// Gamepad-only platforms stay as they are; elsewhere input returns to mouse mode.
    /// </summary>
    internal void ReturnFromDisconnectedGamepad()
    {
        if (PlatformManager.IsGamepadOnly()) return;
        SetModeMouse(true);
    }

    void Update()
    {
        // When the 0.125 s timer set by FlagShake drops below zero, FlagShake(0) sends zero
        // intensity to stop the rumble.
        if (vibrationTimer > 0)
        {
            vibrationTimer -= Time.unscaledDeltaTime;
            if (vibrationTimer < 0)
            {
                FlagShake(0);
            }
        }

        // While waiting, only an Action1 press can change the mode, and the button-release timer
        // is not ticked.
        if (instance.currentMode == modeWaitingInput)
        {
            UpdateGamepadmodeCheck(buttonAOnly: true);

            return;
        }

        UpdateLastSelectable();

        UpdateGamepadmodeCheck();
    }

    /// <summary>
    /// Logs device and axis readings only after SteamManager reports initialized; burro latches
    /// that check after the first success.
    /// </summary>
    private void DEbugInputV2()
    {
        if (burro == false)
        {
            if (SteamManager.Initialized == false) return;
            else burro = true;
        }
        string s = "logged steam: " + burro + "unity: " + Input.GetAxis("Horizontal") + " incontrol:" + InputManager.ActiveDevice.LeftStick.Vector.magnitude;

        s += "\nactive devices: " + InputManager.ActiveDevice + " activeDevices: " + InputManager.Devices.Count;

        for (int i = 0; i < InputManager.Devices.Count; i++)
        {
            if (InputManager.Devices[i] != null)
            {
                s += "\nc" + i + ": " + InputManager.Devices[i] + GetDeviceButts(InputManager.Devices[i]);
            }
            else
            {
                s += "\nc" + i + ": null";
            }
        }

        Debug.Log("unity: " + Input.GetAxis("Horizontal") + " incontrol:" + InputManager.ActiveDevice.LeftStick.Vector.magnitude);

        if (s != "") Debug.Log(s);

        bool aButt = InputManager.ActiveDevice.Action1.IsPressed;

        s += "\nButton AX: " + (InputManager.ActiveDevice.Action1.IsPressed ? "X" : "O") + "|" + (InputManager.ActiveDevice.Action2.IsPressed ? "X" : "O") + "|" + (InputManager.ActiveDevice.Action3.IsPressed ? "X" : "O") + "|" + (InputManager.ActiveDevice.Action4.IsPressed ? "X" : "O");

        Debug.Log(s);
    }

    /// <summary>
    /// Marks Action1 to Action4 as X when pressed and O when not.
    /// </summary>
    private string GetDeviceButts(InputDevice device)
    {
        return " Button AX: " + (device.Action1.IsPressed ? "X" : "O") + "|" + (device.Action2.IsPressed ? "X" : "O") + "|" + (device.Action3.IsPressed ? "X" : "O") + "|" + (device.Action4.IsPressed ? "X" : "O");
    }

    public void DebugInputs()
    {
        string s = "ativo: " + InputManager.ActiveDevice + " activeDevices: " + InputManager.Devices.Count;

        for (int i = 0; i < InputManager.Devices.Count; i++)
        {
            if (InputManager.Devices[i] != null)
            {
                s += "\nc" + i + ": " + InputManager.Devices[i];
            }
            else
            {
                s += "\nc" + i + ": null";
            }
        }

        Debug.Log(s);
    }




    /// <summary>
    /// True while the selection coroutine runs, so UpdateFocusOnButtons does not start a second
    /// one.
    /// </summary>
    private static bool onCr = false;
    /// <summary>
    /// Null or empty lists are ignored. Otherwise the confirm-only shortcut is shown, and the first
    /// button is selected when the current selection is not in the list and no selection coroutine
    /// is running.
    /// </summary>
    public static void UpdateFocusOnButtons(List<GameObject> buttonsList)
    {
        if (buttonsList == null || buttonsList.Count <= 0)
        {
            Debug.Log("list null or empty");
            return;
        }

        MenuShortcuts.ShowJustConfirmOption();

        if (onCr == false)
        {
            if (CardSelected(buttonsList) == false)
                SelectGamepadButton(0, buttonsList);
        }
    }

    /// <summary>
    /// True when the EventSystem's current selection is any object in the list.
    /// </summary>
    private static bool CardSelected(List<GameObject> buttonsList)
    {
        GameObject selectedObj = EventSystem.current.currentSelectedGameObject;
        bool selectedOnList = false;
        foreach (GameObject listObj in buttonsList)
        {
            if (listObj == selectedObj)
            {
                selectedOnList = true;
            }
        }
        return selectedOnList;
    }

    private static void SelectGamepadButton(int v, List<GameObject> buttonsList)
    {
        instance.StartCoroutine(SelectGamepadButtonCR(v, buttonsList));
    }

    /// <summary>
    /// Last index selected by the coroutine, already clamped; -1 until the first run.
    /// </summary>
    static int selectedButtonGamepadVer = -1;

    /// <summary>
    /// Clamps the index, e.g. 5 with three buttons becomes 2. Pointer-exit goes to every other
    /// button to clear hover, then after one frame the target is selected and onCr is cleared.
    /// </summary>
    private static IEnumerator SelectGamepadButtonCR(int v, List<GameObject> buttonsList)
    {
        if (v < 0) v = 0;

        onCr = true;

        v = Mathf.Clamp(v, 0, buttonsList.Count - 1);
        selectedButtonGamepadVer = v;

        for (int i = 0; i < buttonsList.Count; i++)
        {
            GameObject obj = buttonsList[i];
            if (i != v)
            {
                PointerEventData pdataX = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute<IPointerExitHandler>(obj, pdataX, ExecuteEvents.pointerExitHandler);
            }
        }
        yield return null;

        for (int i = 0; i < buttonsList.Count; i++)
        {
            if (i == v)
            {
                SelectObject(buttonsList[i]);
            }
        }
        onCr = false;

        yield return null;
    }

    /// <summary>
    /// Also calls Select on a Selectable component when there is one, besides setting the
    /// EventSystem selection.
    /// </summary>
    public static void SelectObject(GameObject toSelect)
    {
        //Deselect anything else...
        EventSystem.current.SetSelectedGameObject(null);
        //...before selecting the new target.
        EventSystem.current.SetSelectedGameObject(toSelect);

        Selectable s = toSelect.GetComponent<Selectable>();
        if (s)
        {
            s.Select();
        }
    }

    /// <summary>
    /// Any nonzero mouse axis counts as movement; gamepad-only platforms never report it.
    /// </summary>
    public static bool MouseEnteredToChangeInputMode()
    {
        if(PlatformManager.IsGamepadOnly()){
            return false;//se só jar gamepad no terminal, nao vale a pena ouvir o mouse
        }

        bool movement = false;

        Vector2 mouseMovement = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        if (mouseMovement.magnitude > 0) movement = true;

        return movement;
    }

    /// <summary>
    /// Zero when gamepads are disallowed or there is no active device.
    /// </summary>
    public static Vector2 GetGamepadMove()
    {
        if (gamepadAllowed == false) return Vector2.zero;
        if (InputManager.ActiveDevice != null)
            return InputManager.ActiveDevice.LeftStick.Vector;
        return Vector2.zero;
    }

    /// <summary>
    /// True on stick deflection or any button pressed this frame; false when gamepads are
    /// disallowed or no device is active.
    /// </summary>
    public static bool GetGamepadSignOfLife()
    {
        if (gamepadAllowed == false) return false;
        if (InputManager.ActiveDevice != null)
        {

            return (InputManager.ActiveDevice.LeftStick.Vector.magnitude > 0 || InputManager.ActiveDevice.Action1.WasPressed || InputManager.ActiveDevice.AnyButton.WasPressed);
        }

        return false;
    }

    /// <summary>
    /// Gamepad mode leaves on mouse movement and mouse mode leaves on stick or button activity.
    /// Waiting mode leaves only for gamepad mode, and with buttonAOnly only an Action1 press
    /// counts.
    /// </summary>
    public void UpdateGamepadmodeCheck(bool buttonAOnly = false)
    {
        if (currentMode == modeGamepad)
        {
            if (MouseEnteredToChangeInputMode())
            {
                SetModeMouse(true);
            }
        }
        else if (currentMode == modeMouse)
        {
            if (GetGamepadMove().magnitude > 0 || GetGamepadSignOfLife())
            {
                EnterGamepadMode(InputManager.ActiveDevice);
            }
        }
        else if (currentMode == modeWaitingInput)
        {
            if ((!buttonAOnly && GetGamepadMove().magnitude > 0) || (!buttonAOnly && GetGamepadSignOfLife()) || InputManager.ActiveDevice.Action1.WasPressed)
            {
                EnterGamepadMode(InputManager.ActiveDevice);
            }
        }

    }

    /// <summary>
    /// The device is recorded and registered with PlatformManager before the mode switch, so the
    /// confirm/cancel swap and the raycaster change see the new gamepad.
    /// </summary>
    private void EnterGamepadMode(InputDevice device)
    {
        lastConnectedDevice = device;
        SetGamepadConnected(lastConnectedDevice);
        TestGamepadType();

        SetModeMouse(false);
    }

    /// <summary>
    /// The swap is decided after SetGamepadInUse, so it reflects this device: Nintendo pads swap
    /// confirm and cancel, and any other type restores them.
    /// </summary>
    public void SetGamepadConnected(InputDevice device)
    {
        Debug.Log("-= Set Gamepad Connected: " + device + " =-");
        PlatformManager.instance.SetGamepadInUse(device);

        bool swapConfirm = PlatformManager.GetCurrentGamepadUsed() == PlatformManager.GamepadType.nintendo;


            player.SwapConfirmCancel(swapConfirm);
        Debug.Log("Gamepad Swap confirm/cancel? " + swapConfirm + " because gamepad used: " + PlatformManager.GetCurrentGamepadUsed());
    }

    private void TestGamepadType()
    {
    }

    /// <summary>
    /// true selects mouse mode and false gamepad mode; either way the change counter is bumped and
    /// MadMulletCopTM is told.
    /// </summary>
    private void SetModeMouse(bool v)
    {
        if (v)
            ChangeCurrentMode(modeMouse);
        else
            ChangeCurrentMode(modeGamepad);

        lastUpdate += 1;
        MadMulletCopTM.instance.ANewInputWasAssigned();
    }

    /// <summary>
    /// Returns false rather than failing when no instance exists.
    /// </summary>
    public static bool IsMouseMode()
    {
        if (!instance) return false;
        return instance.currentMode == modeMouse;
    }

    private bool CheckIfPlayerCanJoin(int playerIndex = -1)
    {
        return true;
    }

    internal static bool IsGamepad()
    {
        return instance.currentMode == modeGamepad;
    }

    internal static bool PressedPause()
    {
        return GetDefaultPlayer().PauseWasPressed();
    }

    internal static bool PressedNavTabPrev()
    {
        return GetDefaultPlayer().NavTabPrevPressed();
    }

    internal static bool PressedNavTabNext()
    {
        return GetDefaultPlayer().NavTabNextPressed();
    }

    internal static bool PressedInventoryUpgrades()
    {
        return GetDefaultPlayer().PressingUpgradesWindow();
    }

    internal static bool PressedInventoryUpgradesReally()
    {
        return GetDefaultPlayer().PressedUpgradesWindow();
    }

    float vibrationTimer = 0;
    /// <summary>
    /// Intensity drops to 0 unless the vibration setting equals 1. Only in gamepad mode does the
    /// recorded device vibrate, and the 0.125 s timer makes Update stop it.
    /// </summary>
    internal static void FlagShake(float screenShakeIntensity = 1f)
    {
        if (MadMulletCopTM.instance.GetPropertyFloat(MadMulletCopTM.PropertyType.gamepadVibrator) != 1) screenShakeIntensity = 0;

        if (instance.currentMode == modeGamepad)
        {
            instance.lastConnectedDevice.Vibrate(screenShakeIntensity * 1);
            instance.vibrationTimer = 0.125f;
        }
    }
}
