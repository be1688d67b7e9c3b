// The host side of the engine stand-in (what Unity's player does): used only by the start program and the tests
// to reset the world, register scene and prefab builders, run frames and feed input.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static float frameTime = 1f / 60f;
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> loadedPrefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

        public static bool quitRequested { get { return Application.quitRequested; } }

        public static void Reset(string dataPath)
        {
            EngineLoop.Reset();
            loadedPrefabs.Clear();
            Application.SetDataPath(dataPath);
        }

        public static void ClearRegistrations()
        {
            SceneManager.builders.Clear();
            prefabs.Clear();
            assets.Clear();
            loadedPrefabs.Clear();
        }

        public static void RegisterScene(string name, Action build)
        {
            SceneManager.builders.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabs[path] = build;
        }

        internal static GameObject LoadPrefab(string path)
        {
            if (!loadedPrefabs.TryGetValue(path, out GameObject prefab) && prefabs.TryGetValue(path, out Func<GameObject> build))
            {
                EngineLoop.assetDepth++;
                try
                {
                    prefab = loadedPrefabs[path] = build();
                }
                finally
                {
                    EngineLoop.assetDepth--;
                }
            }
            return prefab;
        }

        public static void Build(Action build)
        {
            EngineLoop.Hold(build);
        }

        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            SceneManager.Process();
        }

        public static void Frame()
        {
            EngineLoop.Frame();
        }

        public static void SendApplicationQuit()
        {
            EngineLoop.Broadcast(Msg.OnApplicationQuit, null);
        }

        #region Input

        public static void Press(KeyCode key)
        {
            Input.SetKey(key, true);
        }

        public static void Release(KeyCode key)
        {
            Input.SetKey(key, false);
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.SetAxis(axisName, value);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            Input.SetMouseButton(button, pressed);
        }

        public static void SetMouseDelta(Vector2 delta)
        {
            Input.SetMouseDelta(delta);
        }

        #endregion

        #region UI

        public static bool Click(GameObject go)
        {
            return UI.UIHost.Click(go);
        }

        public static bool Click(string name)
        {
            return UI.UIHost.Click(GameObject.Find(name));
        }

        // Types a line into the selected input field and ends the edit with Return; false when no field is selected.
        public static bool Type(string line)
        {
            return UI.UIHost.Type(line);
        }

        public static List<string> ScreenTexts()
        {
            return UI.UIHost.ScreenTexts();
        }

        #endregion

        #region Pad

        public static void AttachPad(string name, InControl.InputDeviceStyle style)
        {
            InControl.InputManager.AttachDevice(new InControl.InputDevice(name, InControl.InputDeviceClass.Controller, style));
        }

        public static void DetachPad()
        {
            InControl.InputManager.DetachDevice(InControl.InputManager.ActiveDevice);
        }

        public static void PressPad(InControl.InputControlType control)
        {
            InControl.InputManager.ActiveDevice.Set(control, 1f);
        }

        public static void ReleasePad(InControl.InputControlType control)
        {
            InControl.InputManager.ActiveDevice.Set(control, 0f);
        }

        #endregion

        #region Video

        public static Video.VideoClip VideoClip(string name, double length, double frameRate)
        {
            return new Video.VideoClip { name = name, length = length, frameRate = frameRate };
        }

        #endregion

        #region Steam and Twitch

        public static void AddSteamLeaderboardEntry(string leaderboard, string personaName, int score)
        {
            var id = new Steamworks.CSteamID(76561197960265730 + (ulong)Steamworks.SteamFriends.names.Count);
            Steamworks.SteamFriends.names[id.m_SteamID] = personaName;
            Steamworks.SteamUserStats.Post(Steamworks.SteamUserStats.Named(leaderboard), id, score);
        }

        // A board whose lower scores rank first (times), as the app's Steam configuration sets it.
        public static void SortSteamLeaderboardAscending(string leaderboard)
        {
            Steamworks.SteamUserStats.Named(leaderboard).ascending = true;
        }

        public static void TwitchLogin(string userName)
        {
            var api = TwitchSDK.Interop.Twitch.API;
            if (api.status == AuthStatus.LoginRequired)
            {
                api.status = AuthStatus.LoggedIn;
                api.stream = new StreamInfo { UserName = userName };
            }
        }

        public static void TwitchChat(string userName, string message)
        {
            TwitchChatConnect.Client.TwitchChatClient.instance?.Receive(userName, message);
        }

        #endregion

        #region Animator

        public static void AddStateBehaviour(Animator animator, StateMachineBehaviour behaviour, string stateName = null)
        {
            behaviour.state = stateName;
            animator.behaviours.Add(behaviour);
        }

        // The float parameter that multiplies the speed of the animator's states, as the editor sets on them.
        public static void SetStateSpeedParameter(Animator animator, string parameter)
        {
            animator.speedParameter = parameter;
        }

        #endregion

        #region Resources

        public static string resourcesPath
        {
            get { return Resources.resourcesPath; }
            set { Resources.resourcesPath = value; }
        }

        #endregion

        #region Assets

        static readonly Dictionary<string, Func<Object>> assets = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);

        public static void RegisterAsset(string path, Func<Object> build)
        {
            assets[path] = build;
        }

        internal static Object LoadAsset(string path)
        {
            return assets.TryGetValue(path, out Func<Object> build) ? build() : null;
        }

        #endregion
    }
}
