// Stand-in for InControl's binding sources (InControl): a key, a mouse button or a device control that an action reads;
// keys and mouse buttons come from the engine stand-in's Input, device controls from the active device.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// Values here equal Unity's KeyCodes, so a Key casts straight to KeyCode, and only a subset of
    /// keys exists; InControl numbers its own Key enum.
    /// </summary>
    public enum Key
    {
        Backspace = KeyCode.Backspace, Tab = KeyCode.Tab, Return = KeyCode.Return, Escape = KeyCode.Escape, Space = KeyCode.Space,
        Key0 = KeyCode.Alpha0, Key1 = KeyCode.Alpha1, Key2 = KeyCode.Alpha2, Key3 = KeyCode.Alpha3, Key4 = KeyCode.Alpha4,
        Key5 = KeyCode.Alpha5, Key6 = KeyCode.Alpha6, Key7 = KeyCode.Alpha7, Key8 = KeyCode.Alpha8, Key9 = KeyCode.Alpha9,
        LeftBracket = KeyCode.LeftBracket, RightBracket = KeyCode.RightBracket,
        A = KeyCode.A, B = KeyCode.B, C = KeyCode.C, D = KeyCode.D, E = KeyCode.E, F = KeyCode.F, G = KeyCode.G, H = KeyCode.H,
        I = KeyCode.I, J = KeyCode.J, K = KeyCode.K, L = KeyCode.L, M = KeyCode.M, N = KeyCode.N, O = KeyCode.O, P = KeyCode.P,
        Q = KeyCode.Q, R = KeyCode.R, S = KeyCode.S, T = KeyCode.T, U = KeyCode.U, V = KeyCode.V, W = KeyCode.W, X = KeyCode.X,
        Y = KeyCode.Y, Z = KeyCode.Z,
        UpArrow = KeyCode.UpArrow, DownArrow = KeyCode.DownArrow, RightArrow = KeyCode.RightArrow, LeftArrow = KeyCode.LeftArrow,
        F1 = KeyCode.F1,
        RightShift = KeyCode.RightShift, LeftShift = KeyCode.LeftShift, RightControl = KeyCode.RightControl,
        LeftControl = KeyCode.LeftControl, RightAlt = KeyCode.RightAlt, LeftAlt = KeyCode.LeftAlt
    }

    /// <summary>
    /// Only the three buttons, numbered 0 to 2 to match Input.GetMouseButton; InControl's Mouse
    /// enum starts with None and also has axes and the scroll wheel.
    /// </summary>
    public enum Mouse
    {
        LeftButton,
        RightButton,
        MiddleButton
    }

    public enum BindingSourceType
    {
        None,
        DeviceBindingSource,
        KeyBindingSource,
        MouseBindingSource
    }

    public abstract class BindingSource : IEquatable<BindingSource>
    {
        public abstract string Name { get; }
        public abstract InputDeviceClass DeviceClass { get; }
        public abstract BindingSourceType BindingSourceType { get; }

        public InputDeviceStyle DeviceStyle
        {
            get { return InputDeviceStyle.Unknown; }
        }

        internal abstract float GetValue(InputDevice device);

        internal abstract string Text { get; }

        internal static BindingSource Parse(string text)
        {
            string control = text.Substring(2);
            switch (text[0])
            {
                case 'K': return new KeyBindingSource(Array.ConvertAll(control.Split('+'), Enum.Parse<Key>));
                case 'M': return new MouseBindingSource(Enum.Parse<Mouse>(control));
                default: return new DeviceBindingSource(Enum.Parse<InputControlType>(control));
            }
        }

        internal static BindingSource Pressed(InputDevice device, BindingListenOptions options)
        {
            foreach (Key key in Enum.GetValues<Key>())
            {
                if (Input.GetKey((KeyCode)key) && (options.IncludeModifiersAsFirstClassKeys || key < Key.RightShift))
                {
                    return new KeyBindingSource(key);
                }
            }
            foreach (Mouse button in Enum.GetValues<Mouse>())
            {
                if (options.IncludeMouseButtons && Input.GetMouseButton((int)button))
                {
                    return new MouseBindingSource(button);
                }
            }
            foreach (InputControlType control in device.controls.Keys)
            {
                if (device.GetControl(control).IsPressed)
                {
                    return new DeviceBindingSource(control);
                }
            }
            return null;
        }

        public bool Equals(BindingSource other)
        {
            return !ReferenceEquals(other, null) && other.Text == Text;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BindingSource);
        }

        public override int GetHashCode()
        {
            return Text.GetHashCode();
        }

        public static bool operator ==(BindingSource a, BindingSource b)
        {
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        }

        public static bool operator !=(BindingSource a, BindingSource b)
        {
            return !(a == b);
        }
    }

    public class KeyBindingSource : BindingSource
    {
        readonly Key[] keys;

        public KeyBindingSource(params Key[] keys)
        {
            this.keys = keys;
        }

        public override string Name
        {
            get { return string.Join(" + ", Array.ConvertAll(keys, KeyName)); }
        }

        public override InputDeviceClass DeviceClass
        {
            get { return InputDeviceClass.Keyboard; }
        }

        public override BindingSourceType BindingSourceType
        {
            get { return BindingSourceType.KeyBindingSource; }
        }

        internal override string Text
        {
            get { return "K:" + string.Join("+", keys); }
        }

        internal override float GetValue(InputDevice device)
        {
            return keys.Length > 0 && Array.TrueForAll(keys, key => Input.GetKey((KeyCode)key)) ? 1f : 0f;
        }

        static string KeyName(Key key)
        {
            string name = key.ToString();
            if (key == Key.LeftBracket)
            {
                return "[";
            }
            if (key == Key.RightBracket)
            {
                return "]";
            }
            return name.StartsWith("Key") ? name.Substring(3) : Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
        }
    }

    public class MouseBindingSource : BindingSource
    {
        readonly Mouse control;

        public MouseBindingSource(Mouse mouseControl)
        {
            control = mouseControl;
        }

        public override string Name
        {
            get { return control.ToString(); }
        }

        public override InputDeviceClass DeviceClass
        {
            get { return InputDeviceClass.Mouse; }
        }

        public override BindingSourceType BindingSourceType
        {
            get { return BindingSourceType.MouseBindingSource; }
        }

        internal override string Text
        {
            get { return "M:" + control; }
        }

        internal override float GetValue(InputDevice device)
        {
            return Input.GetMouseButton((int)control) ? 1f : 0f;
        }
    }

    public class DeviceBindingSource : BindingSource
    {
        public DeviceBindingSource(InputControlType control)
        {
            Control = control;
        }

        public InputControlType Control { get; }

        public override string Name
        {
            get { return Control.ToString(); }
        }

        public override InputDeviceClass DeviceClass
        {
            get { return InputDeviceClass.Controller; }
        }

        public override BindingSourceType BindingSourceType
        {
            get { return BindingSourceType.DeviceBindingSource; }
        }

        internal override string Text
        {
            get { return "D:" + Control; }
        }

        internal override float GetValue(InputDevice device)
        {
            return device.GetControl(Control).Value;
        }
    }
}
