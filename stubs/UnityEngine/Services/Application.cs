// Stand-in for Unity's Application (UnityEngine): a release player; the host sets the data folder and reads the quit request.
// Host side: Application.SetDataPath(path) sets persistentDataPath (creating the folder); Application.quitRequested is set by Quit().
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataFolder = Path.Combine(Path.GetTempPath(), "UnityPlayerData");
        internal static bool quitRequested;

        internal static void SetDataPath(string path)
        {
            Directory.CreateDirectory(path);
            dataFolder = path;
            Screen.Load();
        }

        public static string persistentDataPath { get { return dataFolder; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0"; } }
        /// <summary>
        /// systemLanguage is always English here, where Unity reports the operating system's
        /// language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() { quitRequested = true; }

        /// <summary>
        /// OpenURL only logs the address here, where Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.onReset += () => { quitRequested = false; targetFrameRate = -1; };
        }
    }

    public enum SystemLanguage
    {
        Arabic = 1, Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22,
        Korean = 23, Polish = 27, Portuguese = 28, Russian = 30, Spanish = 34, Thai = 36, Turkish = 37,
        Ukrainian = 38, ChineseSimplified = 40, ChineseTraditional = 41
    }
}
