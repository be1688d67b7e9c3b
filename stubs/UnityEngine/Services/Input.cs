// Stand-in for Unity's legacy Input manager (UnityEngine): keys, mouse buttons and axes are set by the host between frames;
// Down/Up flags hold for the next frame and clear at its end. Host side: SetKey, SetMouseButton, SetAxis, SetMouseDelta.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            { "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
            { "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
            { "Fire3", new[] { KeyCode.LeftShift, KeyCode.Mouse2 } },
            { "Jump", new[] { KeyCode.Space } },
            { "Submit", new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space } },
            { "Cancel", new[] { KeyCode.Escape } }
        };
        static Vector2 mouseDelta;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.endOfFrame += () => { down.Clear(); up.Clear(); mouseDelta = Vector2.zero; };
            EngineLoop.onReset += () => { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); mouseDelta = Vector2.zero; };
        }

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key))
            {
                (pressed ? down : up).Add(key);
            }
        }

        internal static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }
        internal static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        internal static void SetMouseDelta(Vector2 delta) { mouseDelta = delta; }

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(string name) { return down.Contains(KeyFromName(name)); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }

        public static bool GetButtonDown(string buttonName)
        {
            KeyCode[] keys;
            if (!buttons.TryGetValue(buttonName, out keys))
            {
                throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            }
            return Array.Exists(keys, down.Contains);
        }

        public static float GetAxis(string axisName)
        {
            float set;
            bool isSet = axes.TryGetValue(axisName, out set);
            float value;
            switch (axisName)
            {
                // Held keys give an immediate 0 or ±1 here, with none of the gradual rise and fall
                // that Unity's axis sensitivity and gravity produce.
                case "Horizontal": value = Pair(KeyCode.D, KeyCode.RightArrow) - Pair(KeyCode.A, KeyCode.LeftArrow); break;
                case "Vertical": value = Pair(KeyCode.W, KeyCode.UpArrow) - Pair(KeyCode.S, KeyCode.DownArrow); break;
                case "Mouse X": value = mouseDelta.x * 0.1f; break;
                case "Mouse Y": value = mouseDelta.y * 0.1f; break;
                default:
                    if (!isSet)
                    {
                        throw new ArgumentException("Input Axis " + axisName + " is not setup.");
                    }
                    return set;
            }
            return Math.Abs(set) > Math.Abs(value) ? set : value;
        }

        static float Pair(KeyCode a, KeyCode b)
        {
            return held.Contains(a) || held.Contains(b) ? 1f : 0f;
        }

        static KeyCode KeyFromName(string name)
        {
            // Only one-character names whose character code is a defined KeyCode are understood
            // here, while Unity also accepts names such as "space" or "left shift".
            if (name.Length != 1 || name[0] == ' ' || !Enum.IsDefined(typeof(KeyCode), (int)name[0]))
            {
                throw new ArgumentException("Input Key named: " + name + " is unknown");
            }
            return (KeyCode)name[0];
        }
    }
}
