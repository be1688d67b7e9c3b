/*
 * Singleton MonoBehaviour that owns the static active PlatformBase and routes input, user,
 * achievement, stat and file requests to it. Saves, loads and deletes are not run at once: they
 * become PM_Order entries in currentOrders, and Update advances only the head of that queue each
 * frame. The "Game" variants pass names through GetSaveNameFix first, while the plain variants
 * take the final file name. Most static members dereference instance or currentPlatform, so Awake
 * must have run first.
 */
using InControl;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pan
{
    public class PlatformManager : MonoBehaviour
    {
        public enum GamepadType { keyboard, xbox, sony, nintendo, steamdeck, empty }
        public const string gamefileExtension = ".mmcsav";
        public StatData[] statsData;

        public static PlatformManager instance;
        /// <summary>
        /// FIFO queue in which only index 0 is ever initiated, so one stalled order blocks every
        /// later one and keeps IsFileOpsBusy true.
        /// </summary>
        private List<PM_Order> currentOrders = new List<PM_Order>();
        private InputModes inputMode;

        /// <summary>
        /// Static, so it outlives a destroyed manager; Awake creates a platform only when this is
        /// null.
        /// </summary>
        private static PlatformBase currentPlatform;
        public static string SAVE_NAME = "Savegame";

        public static float desiredTimeScale = 1;
        private static bool pauseUserLogoff = false;

        private static bool pauseCommand = false;
        private static bool pauseDeviceOff = false;

        private bool platformInitialized;
        internal bool saveStatsFlag;
        /// <summary>
        /// Countdown in unscaled seconds that batches stat pushes; see Update.
        /// </summary>
        private float saveStatTimner;

        private GamepadType currentGamepadType;
        public enum InputModes { Gamepad, Keyboard, Touch };

        public static PlatformManager Instance { get => instance; }

        private Action keyboardCompleteCall;

        internal static bool IsInputKeyboard()
        {
            return instance.inputMode == InputModes.Keyboard;
        }

        internal static bool IsInputTouch()
        {
            return instance.inputMode == InputModes.Touch;
        }

        internal static bool IsInputGamepad()
        {
            return instance.inputMode == InputModes.Gamepad;
        }

        internal static void SetCurrentInputAs(InputModes newInputMode)
        {
            instance.inputMode = newInputMode;
        }

        private void OnDestroy()
        {
            if (instance == this && currentPlatform != null)
            {
                currentPlatform.OnShutdown();
            }
        }

        /// <summary>
        /// A second copy disables and destroys itself and deactivates its object, leaving the first
        /// instance in charge across scene loads. instance is assigned before
        /// currentPlatform.Initialize because the base login calls
        /// PlatformManager.instance.UserWasLogged.
        /// </summary>
        private void Awake()
        {
            if (instance != null)
            {
                enabled = false;
                UnityEngine.Object.Destroy(this);
                gameObject.SetActive(false);
                return;
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                instance = this;
            }

            if (currentPlatform == null)
            {
                currentPlatform = new PlatformSteam();
                SetCurrentInputAs(InputModes.Keyboard);

                if (currentPlatform == null)
                {
                    currentPlatform = new PlatformNoSave();
                    SetCurrentInputAs(InputModes.Keyboard);
                }

                currentPlatform.Initialize();
            }
        }

        public static bool IsButtonsConfirmAndCancelSwapped()
        {
            return false;
        }

        public static bool IsConsole()
        {
            return false;
        }

        private void Update()
        {
            // While the platform is not ready it is polled with CheckForPlatformInitialization
            // each frame; the order queue below is still advanced even then.
            if (!currentPlatform.PlatformIsReady())
            {
                currentPlatform.CheckForPlatformInitialization();
            }
            else
            {
                // platformInitialized makes the post-initialization setup run once, on the first
                // ready frame.
                if (!platformInitialized)
                {
                    PostPlatformInitializationSetup();
                }
                currentPlatform.Update();
            }

            UpdateOrders();

            UpdatePauseLocks();

            // The timer starts at 0, so the first flagged frame pushes every stat at once and
            // resets the timer to 1. The timer only counts down while the flag is set. Each later
            // push therefore happens about one unscaled second after the next stat change, and
            // changes within that second share one push.
            if (saveStatsFlag)
            {
                saveStatTimner -= Time.unscaledDeltaTime;
                if (saveStatTimner < 0)
                {
                    saveStatTimner = 1;
                    saveStatsFlag = false;

                    foreach (var stat in instance.statsData)
                    {
                        currentPlatform.UpdateStat(stat);
                    }
                }
            }
        }

        private void PostPlatformInitializationSetup()
        {
            platformInitialized = true;
        }

        internal static void RequestLogin()
        {
            currentPlatform.RequestLogin();
        }

        internal static void UnlockAchievement(string v, float progress)
        {
            currentPlatform.SetAchievement(v, progress);
        }

        /// <summary>
        /// Every stat whose steamAchievementID matches is advanced. StatData.UpdateStat may unlock
        /// the achievement immediately, while the push of stat values to the platform waits for the
        /// timer in Update.
        /// </summary>
        internal static void SetAchievementStat(string achievementID, int valueToAdd)
        {
            foreach (var stat in instance.statsData)
            {
                if (stat.steamAchievementID == achievementID)
                {
                    stat.UpdateStat(valueToAdd);
                    instance.saveStatsFlag = true;
                }
            }
        }

        /// <summary>
        /// Matches on StatData.id; an unknown ID changes nothing and leaves saveStatsFlag as it
        /// was.
        /// </summary>
        public static void SetStat(string statID, int quantityToAdd)
        {
            foreach (var stat in instance.statsData)
            {
                if (statID == stat.id)
                {
                    stat.UpdateStat(quantityToAdd);
                    instance.saveStatsFlag = true;
                }
            }
        }

        internal static bool IsGamepadOnly()
        {
            return currentPlatform.IsGamepadOnly();
        }

        public void SetGamepadInUse(InputDevice device)
        {
            currentPlatform.SetGamepadInUse(device);
        }

        internal static GamepadType GetCurrentGamepadUsed()
        {
            return instance.currentGamepadType;
        }

        internal static void SetGamepadAs(GamepadType type)
        {
            instance.currentGamepadType = type;
        }

        internal static void SetAchievement(string v1, float v2)
        {
            currentPlatform.SetAchievement(v1 ?? "", v2);
        }

        internal void SetResolutionByIndex(int v)
        {
            ResolutionManager.Instance.SetResolution(v);

            Debug.LogError("salve isso no config tb por favor, caralho");
        }

        internal static void TryToLogDefaultUser()
        {
            currentPlatform.TryToLogDefaultUser();
        }

        internal static void LogOut()
        {
            currentPlatform.LogoutUser();
        }

        internal void UserWasLogged(UserData newLoggedUser)
        {
        }

        public static void LoadAllSaveDataFiles()
        {
            currentPlatform.LoadAllPlayerData();
        }

        /// <summary>
        /// Stores one callback, replacing any pending one; KeyboardFinished invokes it without
        /// clearing it.
        /// </summary>
        internal static void CallKeyboard(string text, Action completeCall)
        {
            instance.keyboardCompleteCall = completeCall;
            currentPlatform.CallKeyboard(text);
        }

        /// <summary>
        /// Call when the fullscreen keyboard has finished, to update codes that depends on input from user
        /// </summary>
        internal static void KeyboardFinished()
        {
            if (instance.keyboardCompleteCall != null)
            {
                instance.keyboardCompleteCall();
            }
        }

        //Gets the last text typed using fullscreen keyboard
        public static string GetLastKeyboardText()
        {
            return currentPlatform.lastKeyboardEnteredText;
        }

        internal static void ClearSaveFileList()
        {
            currentPlatform.saveFiles.Clear();
        }

        /// <summary>
        /// Example: with SAVE_NAME "Savegame", fileName "1" becomes "Savegame1". With the prefix
        /// option on and userID "u:7", it becomes "u-7Savegame1", because the colon replacement
        /// runs after the prefix is added. The prefix path needs currentUser to be set.
        /// </summary>
        public static string GetSaveNameFix(string fileName)
        {
            fileName = SAVE_NAME + fileName;

            if (currentPlatform != null && currentPlatform.UsesPlayerIdAsSavePrefix())
            {
                fileName = currentPlatform.currentUser.userID + fileName;
            }
            fileName = fileName.Replace(":", "-"); //Windows doesnt allow ":", so change it to "-"

            return fileName;
        }

        internal static void WriteGameSave(string fileName, string m_SaveFormat)
        {
            fileName = GetSaveNameFix(fileName);

            Debug.Log("requesting save of " + fileName);
            WriteSave(fileName, m_SaveFormat);
        }

        internal static void WriteGameSave(string fileName, string m_SaveFormat, Action completeCall)
        {
            fileName = GetSaveNameFix(fileName);

            Debug.Log("requesting save of " + fileName);
            WriteSave(fileName, m_SaveFormat, completeCall);
        }

        /// <summary>
        /// The contents travel as paramObject through the only AddOrder overload that drops a
        /// request equal to one already queued.
        /// </summary>
        internal static void WriteSave(string fileName, string m_SaveFormat, Action completeCall)
        {
            Debug.Log("requesting save of " + fileName);
            AddOrder(PM_Order.OrderType.Save, fileName, m_SaveFormat, completeCall);
        }

        internal static void WriteSave(string fileName, string m_SaveFormat)
        {
            Debug.Log("requesting save of " + fileName);
            AddOrder(PM_Order.OrderType.Save, fileName, m_SaveFormat, null);
        }

        internal static void DeleteSaveGame(string fileName)
        {
            fileName = GetSaveNameFix(fileName);

            DeleteSave(fileName);
        }

        /// <summary>
        /// Uses the overload without the duplicate check, so repeated deletes of one name each
        /// queue an order.
        /// </summary>
        internal static void DeleteSave(string fileName)
        {
            AddOrder(PM_Order.OrderType.Delete, fileName);
        }

        public static void LoadGameFile(string fileName)
        {
            fileName = GetSaveNameFix(fileName);

            LoadFile(fileName);
        }

        public static void LoadGameFile(string fileName, Action completeAction)
        {
            fileName = GetSaveNameFix(fileName);

            LoadFile(fileName, completeAction);
        }

        public static void LoadGameFile(string fileName, Action<PM_Order> completeAction)
        {
            fileName = GetSaveNameFix(fileName);

            AddOrder(PM_Order.OrderType.Load, fileName, completeAction);
        }

        public static void LoadFile(string fileName, Action completeAction)
        {
            AddOrder(PM_Order.OrderType.Load, fileName, completeAction);
        }

        public static void LoadFile(string fileName, Action<PM_Order> completeAction)
        {
            AddOrder(PM_Order.OrderType.Load, fileName, completeAction);
        }

        public static void LoadFile(string fileName)
        {
            AddOrder(PM_Order.OrderType.Load, fileName);
        }

        /// <summary>
        /// If a pending order has the same type, name, contents reference and callback, this
        /// request is dropped without queuing anything.
        /// </summary>
        private static void AddOrder(PM_Order.OrderType orderType, string paramString, object paramObject, Action completeCall)
        {
            PM_Order newOrder = new PM_Order(orderType, paramString, paramObject, completeCall);

            foreach (var item in instance.currentOrders)
            {
                if (item.EqualsTo(newOrder))
                {
                    return;
                }
            }

            AddOrder(newOrder);
        }

        private static void AddOrder(PM_Order.OrderType orderType, string paramString, Action completeCall)
        {
            AddOrder(new PM_Order(orderType, paramString, completeCall));
        }

        private static void AddOrder(PM_Order.OrderType orderType, string paramString, Action<PM_Order> completeCall)
        {
            AddOrder(new PM_Order(orderType, paramString, completeCall));
        }

        private static void AddOrder(PM_Order.OrderType orderType, string paramString)
        {
            AddOrder(new PM_Order(orderType, paramString));
        }

        private static void AddOrder(PM_Order newOrder)
        {
            instance.currentOrders.Add(newOrder);
        }

        public static bool GameFileIsLoaded(string fileName)
        {
            fileName = GetSaveNameFix(fileName);

            return !currentPlatform.FileIsNotLoaded(fileName);
        }

        public static bool FileIsLoaded(string fileName)
        {
            return !currentPlatform.FileIsNotLoaded(fileName);
        }

        internal static string GetLoadFile(string fileName)
        {
            return currentPlatform.GetLoadFile(fileName);
        }

        /// <summary>
        /// The Count check is a shortcut that counts every entry, including unrelated files. Names
        /// are built as GetSaveNameFix("") plus the index. Example: numFiles 2 checks "Savegame0"
        /// and "Savegame1" and returns true only when both entries are loaded, corrupt or blank.
        /// </summary>
        internal static bool MultiGameFilesLoaded(int numFiles)
        {
            if (currentPlatform.saveFiles.Count < numFiles)
            {
                return false;
            }

            int loadedFilesCount = 0;
            for (int i = 0; i < numFiles; i++)
            {
                string fileName = GetSaveNameFix("") + i;

                if (!currentPlatform.FileIsNotLoaded(fileName))
                {
                    loadedFilesCount++;
                }
            }

            return loadedFilesCount >= numFiles;
        }


        /// <summary>
        /// Performs the same check as MultiGameFilesLoaded, with the same naming and Count
        /// shortcut.
        /// </summary>
        internal static bool MultifilesLoaded(int numFiles)
        {
            if (currentPlatform.saveFiles.Count < numFiles)
            {
                return false;
            }

            int loadedFilesCount = 0;
            for (int i = 0; i < numFiles; i++)
            {
                string fileName = GetSaveNameFix("") + i;

                if (!currentPlatform.FileIsNotLoaded(fileName))
                {
                    loadedFilesCount++;
                }
            }

            return loadedFilesCount >= numFiles;
        }

        internal static void ClearSaveGameData(string fileName)
        {
            fileName = PlatformManager.GetSaveNameFix(fileName);

            ClearSaveData(fileName);
        }

        /// <summary>
        /// Removes all data from the selected save file. The file will be considered "empty", like never loaded.
        /// </summary>
        /// <param name="fileName"></param>
        internal static void ClearSaveData(string fileName)
        {
            currentPlatform.ClearSaveData(fileName);
        }

        /// <summary>
        /// An order is initiated on one frame and checked for completion on a later one. The base
        /// platforms call back inside Init, so a typical order is complete at once but is removed
        /// only on the next frame. Each order therefore holds the queue for at least two frames.
        /// </summary>
        private void UpdateOrders()
        {
            if (currentOrders.Count > 0)
            {
                if (!currentOrders[0].Initiated())
                {
                    currentOrders[0].Init(currentPlatform);
                }
                else
                {
                    currentOrders[0].Update();
                    if (currentOrders[0].IsComplete())
                    {
                        currentOrders.RemoveAt(0);
                    }
                }
            }
        }

        internal static bool UserIsLogged()
        {
            return currentPlatform.UserIsLogged();
        }

        internal static bool PlatformIsReady()
        {
            // Unlike most static members, this one tolerates a null platform, so it can be polled
            // before Awake has created one.
            if (currentPlatform == null)
            {
                return false;
            }
            else
            {
                return currentPlatform.PlatformIsReady();
            }
        }

        internal static string GetUsername()
        {
            // Returns the literal "Null" when nobody is logged, while GetUserID returns "".
            return currentPlatform.currentUser != null ? currentPlatform.currentUser.userName : "Null";
        }

        internal static string GetUserID()
        {
            return currentPlatform.currentUser != null ? currentPlatform.currentUser.userID : "";
        }

        internal static int GetSystemLanguage()
        {
            return currentPlatform.GetSystemLanguage();
        }

        internal static bool TryingToLogUser()
        {
            return currentPlatform.tryingToLogUser;
        }

        internal static bool CurrentPlatformNeedsExtraPlayerPrefs()
        {
            return currentPlatform.NeesExtraPlayerprefs();
        }

        public static void SetTimeScale(float value)
        {
            desiredTimeScale = value;
        }

        public static void Pause_SetUserLogoff()
        {
            Pause_SetUserLogoff(true);
        }

        public static void Pause_SetUserLogoff(bool p)
        {
            pauseUserLogoff = p;
        }

        public static void Pause_SetPauseByCommand(bool command)
        {
            pauseCommand = command;
        }

        public static void Pause_SetPauseByDeviceDisconnected(bool p)
        {
            pauseDeviceOff = p;
        }

        private void UpdatePauseLocks()
        {
        }

        public static string[] GetAllFilenames()
        {
            return currentPlatform.GetAllFilenames();
        }

        public Dictionary<string, FileData> GetGameFiles()
        {
            return currentPlatform.GetGameFiles();
        }

        public static List<FileData> GetGameFilesList()
        {
            // Copies the dictionary values into a new list, so later additions or removals do not
            // change it, though the FileData objects themselves are shared.
            List<FileData> newList = new List<FileData>();
            foreach (var item in instance.GetGameFiles())
            {
                newList.Add(item.Value);
            }

            return newList;
        }

        public static bool IsFileOpsBusy()
        {
            // True from the moment an order is queued until the last one is removed, including the
            // extra frame an order waits after completing.
            return instance.currentOrders.Count > 0;
        }

        internal static void WipeAchievements()
        {
            currentPlatform.ClearAchievements();
        }
    }
}
