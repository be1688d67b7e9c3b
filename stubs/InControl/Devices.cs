// Stand-in for InControl's devices (InControl): controls hold the values the host sets, committed once a frame; the
// input manager keeps the attached devices and the active one, and updates every action set before Update.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public enum InputControlType
    {
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4,
        Start, Back, Select, View, Options, Share, System, Home, Power, Capture, Plus, Minus,
        LeftSL
    }

    public enum InputDeviceClass
    {
        Unknown,
        Keyboard,
        Mouse,
        Controller
    }

    public enum InputDeviceStyle
    {
        Unknown,
        Xbox360,
        XboxOne,
        PlayStation2,
        PlayStation3,
        PlayStation4,
        PlayStation5,
        Steam,
        AppleMFi,
        GoogleStadia,
        Oculus,
        Vive,
        NintendoNES,
        NintendoSNES,
        Nintendo64,
        NintendoGameCube,
        NintendoWii,
        NintendoWiiU,
        NintendoSwitch
    }

    public class OneAxisInputControl
    {
        float last;

        public float Value { get; private set; }

        public bool IsPressed
        {
            get { return Value != 0f; }
        }

        public bool WasPressed
        {
            get { return Value != 0f && last == 0f; }
        }

        public bool WasReleased
        {
            get { return Value == 0f && last != 0f; }
        }

        internal void Commit(float value)
        {
            last = Value;
            Value = value;
        }
    }

    public class InputControl : OneAxisInputControl
    {
        public static readonly InputControl Null = new InputControl();

        internal float raw;
    }

    public class TwoAxisInputControl
    {
        readonly OneAxisInputControl left, right, down, up;

        internal TwoAxisInputControl(OneAxisInputControl left, OneAxisInputControl right, OneAxisInputControl down, OneAxisInputControl up)
        {
            this.left = left;
            this.right = right;
            this.down = down;
            this.up = up;
        }

        public Vector2 Value
        {
            get
            {
                Vector2 value = new Vector2(right.Value - left.Value, up.Value - down.Value);
                return value.sqrMagnitude > 1f ? value / value.magnitude : value;
            }
        }

        public Vector2 Vector
        {
            get { return Value; }
        }
    }

    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice("None", InputDeviceClass.Unknown, InputDeviceStyle.Unknown);

        internal readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();
        readonly InputControl command = new InputControl();

        internal InputDevice(string name, InputDeviceClass deviceClass, InputDeviceStyle style)
        {
            Name = name;
            DeviceClass = deviceClass;
            DeviceStyle = style;
        }

        public string Name { get; protected set; }
        public InputDeviceClass DeviceClass { get; protected set; }
        public InputDeviceStyle DeviceStyle { get; protected set; }

        public InputControl AnyButton { get; } = new InputControl();
        public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
        public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
        public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
        public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
        public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
        public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }

        public TwoAxisInputControl LeftStick
        {
            get
            {
                return new TwoAxisInputControl(GetControl(InputControlType.LeftStickLeft), GetControl(InputControlType.LeftStickRight),
                    GetControl(InputControlType.LeftStickDown), GetControl(InputControlType.LeftStickUp));
            }
        }

        public bool CommandWasPressed
        {
            get { return command.WasPressed; }
        }

        public bool MenuWasPressed
        {
            get { return command.WasPressed; }
        }

        /// <summary>
        /// A control the device has no entry for is created and stored on first request in this
        /// stub, while InControl gives InputControl.Null for a control the device lacks.
        /// </summary>
        public InputControl GetControl(InputControlType controlType)
        {
            InputControl control;
            if (this == Null)
            {
                return InputControl.Null;
            }
            if (!controls.TryGetValue(controlType, out control))
            {
                control = new InputControl();
                controls[controlType] = control;
            }
            return control;
        }

        public void Vibrate(float intensity)
        {
        }

        internal void Set(InputControlType controlType, float value)
        {
            if (this == Null)
            {
                throw new InvalidOperationException("No pad is attached.");
            }
            GetControl(controlType).raw = value;
        }

        internal void Update()
        {
            bool anyButton = false, anyCommand = false;
            foreach (KeyValuePair<InputControlType, InputControl> pair in controls)
            {
                pair.Value.Commit(pair.Value.raw);
                if (pair.Value.IsPressed)
                {
                    anyButton |= !(pair.Key <= InputControlType.LeftStickRight || (pair.Key >= InputControlType.RightStickUp && pair.Key <= InputControlType.RightStickRight));
                    anyCommand |= pair.Key >= InputControlType.Start && pair.Key <= InputControlType.Minus;
                }
            }
            AnyButton.Commit(anyButton ? 1f : 0f);
            command.Commit(anyCommand ? 1f : 0f);
        }
    }

    public static class InputManager
    {
        static readonly List<InputDevice> devices = new List<InputDevice>();
        static InputDevice active;

        public static event Action<InputDevice> OnDeviceDetached, OnActiveDeviceChanged;

        public static ReadOnlyCollection<InputDevice> Devices { get; } = devices.AsReadOnly();

        public static InputDevice ActiveDevice
        {
            get { return active ?? InputDevice.Null; }
        }

        public static void AttachDevice(InputDevice inputDevice)
        {
            devices.Add(inputDevice);
            // Attaching always makes the new device active here, while InControl switches the
            // active device to whichever device last gave input.
            SetActive(inputDevice);
        }

        public static void DetachDevice(InputDevice inputDevice)
        {
            if (devices.Remove(inputDevice))
            {
                OnDeviceDetached?.Invoke(inputDevice);
                if (active == inputDevice)
                {
                    SetActive(devices.Count > 0 ? devices[devices.Count - 1] : null);
                }
            }
        }

        static void SetActive(InputDevice inputDevice)
        {
            active = inputDevice;
            OnActiveDeviceChanged?.Invoke(ActiveDevice);
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.beforeUpdate += Update;
            EngineLoop.onReset += () =>
            {
                devices.Clear();
                active = null;
                OnDeviceDetached = OnActiveDeviceChanged = null;
                PlayerActionSet.sets.Clear();
            };
        }

        static void Update()
        {
            foreach (InputDevice device in devices)
            {
                device.Update();
            }
            foreach (PlayerActionSet set in PlayerActionSet.sets.ToArray())
            {
                set.Update(ActiveDevice);
            }
        }
    }
}
