// Stand-ins for Unity's Screen, Cursor, QualitySettings and SystemInfo (UnityEngine): settings stored and read back; a 1920x1080 60Hz display.
// The player's resolution and fullscreen are kept in the data folder across runs, as the engine keeps them.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Unity's fullScreen property stores the choice and leaves saving it to the engine. This
        /// setter writes the current width, height and a 1 or 0 to screen.txt on every assignment,
        /// so SetResolution also writes the file each time.
        /// </summary>
        static bool full = true;

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get { return full; } set { full = value; File.WriteAllText(Kept(), width + " " + height + " " + (full ? 1 : 0)); } }
        public static Resolution currentResolution { get { return Mode(1920, 1080); } }
        public static Resolution[] resolutions { get { return new[] { Mode(1280, 720), Mode(1600, 900), Mode(1920, 1080) }; } }

        /// <summary>
        /// The change applies at once here, while Unity's SetResolution takes effect only when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        static Resolution Mode(int width, int height)
        {
            return new Resolution { width = width, height = height, refreshRate = 60 };
        }

        static string Kept()
        {
            return Path.Combine(Application.persistentDataPath, "screen.txt");
        }

        // Called when the host sets the data folder: the kept resolution and fullscreen, or the display's own.
        internal static void Load()
        {
            string[] kept = File.Exists(Kept()) ? File.ReadAllText(Kept()).Split(' ') : new[] { "1920", "1080", "1" };
            width = int.Parse(kept[0]);
            height = int.Parse(kept[1]);
            full = kept[2] == "1";
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.onReset += () => { visible = true; lockState = CursorLockMode.None; };
        }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.onReset += () => vSyncCount = 1;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Unity reports the machine's physical memory in megabytes. This stub reports the garbage
        /// collector's available memory, shifted right by 20 bits into megabytes, which can be
        /// lower.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        public static bool supportsImageEffects { get { return true; } }
    }
}
