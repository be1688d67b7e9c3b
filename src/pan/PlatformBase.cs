/*
 * Default platform layer that keeps save files as plain text under Application.persistentDataPath.
 * It mirrors each file in the saveFiles dictionary as a FileData holding its contents and load and
 * save states. Writes, loads and deletes update that dictionary, touch the disk and invoke their
 * completion callback before returning, which lets a PM_Order complete. Logging a user stores a
 * UserData, notifies PlatformManager.instance and refreshes the achievement list, and subclasses
 * override the virtual hooks.
 */
using InControl;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace pan
{
    public class PlatformBase
    {
        public static string UNKNOW_USER_ID = "";

        /// <summary>
        /// When true, PlatformManager.GetSaveNameFix prefixes every save name with
        /// currentUser.userID, so a user must be logged before any save name is built.
        /// </summary>
        internal bool usePlayerIdAsSavenamePrefix;

        internal bool LogDefaultUserAtStartup = true;

        internal bool m_platformIsReady;

        /// <summary>
        /// Static answer set by FlagSaveRetry: -1 before any answer, 1 to retry, 0 to give up.
        /// </summary>
        internal static int flagRetryAnswer = -1;

        public UserData currentUser;

        /// <summary>
        /// Keyed by the final file name, after the caller has applied GetSaveNameFix. LoadFile can
        /// replace an entry with a new FileData instance, so a reference held elsewhere can stop
        /// matching the dictionary.
        /// </summary>
        public Dictionary<string, FileData> saveFiles = new Dictionary<string, FileData>();

        internal List<string> unlockedAchievementsList = new List<string>();
        public bool tryingToLogUser;
        internal string lastKeyboardEnteredText = "";

        /// <summary>
        /// Ready is set before the default login, so anything that checks PlatformIsReady during
        /// that login already sees true.
        /// </summary>
        public virtual void Initialize()
        {
            m_platformIsReady = true;

            if (LogDefaultUserAtStartup)
            {
                TryToLogDefaultUser();
            }
        }

        public virtual bool NeesExtraPlayerprefs()
        {
            return false;
        }

        public virtual void Update()
        {
        }

        public virtual void RequestLogin()
        {
        }

        /// <summary>
        /// Maps Unity's system language to a numeric index; only French also looks at the
        /// lowercased culture name. Example: French with culture "fr-CA" becomes "fr-ca" and
        /// returns 4, while "fr-FR" returns 3. Any language not listed falls through to 0, the same
        /// as English.
        /// </summary>
        internal int GetSystemLanguage()
        {
            string text = CultureInfo.CurrentCulture.Name ?? "";
            text = text.ToLower();
            if (Application.systemLanguage == SystemLanguage.English)
            {
                return 0;
            }

            if (Application.systemLanguage == SystemLanguage.Portuguese)
            {
                return 1;
            }

            if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                return 2;
            }

            if (Application.systemLanguage == SystemLanguage.French)
            {
                if (text == "fr-ca")
                {
                    return 4;
                }

                return 3;
            }

            if (Application.systemLanguage == SystemLanguage.Italian)
            {
                return 5;
            }

            if (Application.systemLanguage == SystemLanguage.German)
            {
                return 6;
            }

            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                return 7;
            }

            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                return 8;
            }

            if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                return 9;
            }

            if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                return 10;
            }

            if (Application.systemLanguage == SystemLanguage.Dutch)
            {
                return 11;
            }

            if (Application.systemLanguage == SystemLanguage.Turkish)
            {
                return 12;
            }

            if (Application.systemLanguage == SystemLanguage.Arabic)
            {
                return 13;
            }

            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                return 14;
            }

            return 0; //default - english
        }

        internal bool UserIsLogged()
        {
            return currentUser != null;
        }

        internal virtual bool PlatformIsReady()
        {
            return m_platformIsReady;
        }

        public virtual void CallKeyboard(string defaultText)
        {
            this.lastKeyboardEnteredText = defaultText;
        }

        public virtual void CancelKeyboard()
        {
        }

        public virtual void OnShutdown()
        {
        }

        /// <summary>
        /// True when there is no entry, the entry is null, or its load state is empty (loading) or
        /// incomplete (failed); loaded, corrupt and blank all count as loaded.
        /// </summary>
        internal bool FileIsNotLoaded(string fileName)
        {
            if (saveFiles.ContainsKey(fileName))
            {
                return (!(saveFiles[fileName] != null && saveFiles[fileName].IsLoaded()));
            }
            else
            {
                return true;
            }
        }

        public virtual void CheckForPlatformInitialization()
        {
        }

        public virtual void TryToLogDefaultUser()
        {
            // tryingToLogUser is true only for the duration of this synchronous LogUser call.
            tryingToLogUser = true;
            LogUser("", UNKNOW_USER_ID);
            tryingToLogUser = false;
        }

        internal void LogoutUser()
        {
            currentUser = null;
        }

        /// <summary>
        /// The funcion receive the username and a platform-unique userID (some platform doesn't have a userID)
        /// </summary>
        public virtual void LogUser(string userName, string userID)
        {
            // Each login builds a new UserData and replaces currentUser; GetUnlockedTrophies then
            // clears the cached achievement list, which overrides may refill.
            UserData userLogged = new UserData(userName, userID);

            currentUser = userLogged;

            PlatformManager.instance.UserWasLogged(userLogged);

            GetUnlockedTrophies();
        }

        internal virtual void GetUnlockedTrophies()
        {
            unlockedAchievementsList.Clear();
        }

        public virtual void ClearAchievements()
        {
        }

        /// <summary>
        /// Creates or updates the entry so its data holds the new contents with load state loaded,
        /// then sets the save state to incomplete until a write marks it successful.
        /// </summary>
        public void SetupSavingData(string fileName, string m_SaveFormat)
        {
            if (saveFiles.ContainsKey(fileName))
            {
                saveFiles[fileName].UpdateData(m_SaveFormat);
            }
            else
            {
                saveFiles.Add(fileName, new FileData(fileName, m_SaveFormat));
            }

            saveFiles[fileName].FlagAsSaving();
        }

        public virtual void FlagSaveRetry(bool willTryAgain = true)
        {
            if (willTryAgain)
            {
                flagRetryAnswer = 1;
            }
            else
            {
                flagRetryAnswer = 0;
            }
        }

        /// <summary>
        /// The in-memory entry is updated before the disk write, so GetLoadFile returns the new
        /// contents even if writing fails. File.WriteAllText overwrites any existing file, and an
        /// exception only leaves the save state incomplete. completeCall runs whether or not the
        /// write succeeded.
        /// </summary>
        public virtual void WriteSave(string fileName, string m_SaveFormat, Action completeCall = null)
        {
            this.SetupSavingData(fileName, m_SaveFormat);

            string path = Path.Combine(Application.persistentDataPath, fileName);

            try
            {
                string output = m_SaveFormat;
                File.WriteAllText(path, output);
                SaveFileSetAsSuccesful(saveFiles[fileName]);
            }
            catch
            {
                saveFiles[fileName].FlagAsSavingProblem();
            }

            completeCall?.Invoke();
        }

        public virtual bool IsButtonsConfirmAndCancelSwapped()
        {
            return false;
        }

        internal virtual void ConfigLoaded()
        {
        }

        /// <summary>
        /// Guarantees a non-null entry and sets its load state to empty, which FileIsNotLoaded
        /// reports as not loaded until the load finishes.
        /// </summary>
        internal void SetupLoadingData(string fileName)
        {
            if (saveFiles.ContainsKey(fileName))
            {
                if (saveFiles[fileName] == null)
                {
                    saveFiles[fileName] = new FileData(fileName);
                }
            }
            else
            {
                saveFiles.Add(fileName, new FileData(fileName));
            }

            saveFiles[fileName].FlagAsLoading();
        }

        /// <summary>
        /// A missing file is not treated as a problem: the entry ends with data "" and state
        /// loaded, even if it held data before. Example: no "Savegame0" on disk gives data "" and
        /// FileIsNotLoaded false. A successful read replaces the entry with a new FileData holding
        /// the text. A read exception keeps the entry from SetupLoadingData and sets its load state
        /// to incomplete. completeCall runs in every case.
        /// </summary>
        internal virtual void LoadFile(string fileName, Action completeCall = null)
        {
            SetupLoadingData(fileName);

            string path = "";

            path = Path.Combine(Application.persistentDataPath, fileName);

            bool flagProblem = false;
            string dataLoaded = "";
            if (File.Exists(path))
            {
                try
                {
                    dataLoaded = File.ReadAllText(path);
                    saveFiles[fileName] = new FileData(fileName, dataLoaded);
                }
                catch
                {
                    flagProblem = true;
                }
            }

            if (flagProblem)
            {
                this.LoadFileSetAsProblem(saveFiles[fileName]);
            }
            else
            {
                this.LoadFileSetAsSuccesful(saveFiles[fileName], dataLoaded);
            }

            if (completeCall != null)
            {
                completeCall();
            }
        }

        public virtual void UpdateStat(StatData sd)
        {
            Debug.LogError("UpdateStat is not implemented fully, because SaveConfigManager is off! " + sd.id);
        }

        internal void SaveFileSetAsSuccesful(FileData fileData)
        {
            fileData.FlagAsSaveSuccessful();
        }

        internal void LoadFileSetAsSuccesful(FileData fileData, string sdf)
        {
            fileData.UpdateData(sdf);
        }

        internal void LoadFileSetAsProblem(FileData fileData)
        {
            fileData.FlagAsLoadingProblem();
        }

        /// <summary>
        /// Clears the dictionary and queues three load orders rather than loading immediately.
        /// Example: with SAVE_NAME "Savegame" and no player-ID prefix, the names are "Savegame0",
        /// "Savegame1" and "Savegame2".
        /// </summary>
        public virtual void LoadAllSaveFiles()
        {
            PlatformManager.ClearSaveFileList();
            int numFiles = 3;

            for (int i = 0; i < numFiles; i++)
            {
                PlatformManager.LoadFile(PlatformManager.GetSaveNameFix(i.ToString() ?? ""));
            }
        }

        /// <summary>
        /// The Sony bucket covers PlayStation 2 to 5. The Nintendo bucket includes Switch and Wii U
        /// along with the Stadia, Vive, Apple MFi, Oculus and Steam styles. Every other style is
        /// reported as xbox.
        /// </summary>
        internal virtual void SetGamepadInUse(InputDevice device)
        {
            Debug.Log("Gamepad in use: " + device.DeviceStyle.ToString());

            bool isSony = device != null && (device.DeviceStyle == InputDeviceStyle.PlayStation2 ||
                                             device.DeviceStyle == InputDeviceStyle.PlayStation3 ||
                                             device.DeviceStyle == InputDeviceStyle.PlayStation4) ||
                          device.DeviceStyle == InputDeviceStyle.PlayStation5;

            bool isNintendo = device != null && (device.DeviceStyle == InputDeviceStyle.GoogleStadia ||
                                                 device.DeviceStyle == InputDeviceStyle.Vive ||
                                                 device.DeviceStyle == InputDeviceStyle.NintendoWiiU ||
                                                 device.DeviceStyle == InputDeviceStyle.AppleMFi ||
                                                 device.DeviceStyle == InputDeviceStyle.Oculus ||
                                                 device.DeviceStyle == InputDeviceStyle.Steam) ||
                              device.DeviceStyle == InputDeviceStyle.NintendoSwitch;
            if (isSony)
            {
                PlatformManager.SetGamepadAs(PlatformManager.GamepadType.sony);
            }
            else if (isNintendo)
            {
                PlatformManager.SetGamepadAs(PlatformManager.GamepadType.nintendo);
            }
            else
            {
                PlatformManager.SetGamepadAs(PlatformManager.GamepadType.xbox);
            }
        }

        /// <summary>
        /// Loads synchronously, not through the order queue. It reads every top-level file whose
        /// name contains "PlayerPrefs_a", "PlayerPrefs_b" or ".mmcsav" anywhere, so a name such as
        /// "a.mmcsav.bak" also matches.
        /// </summary>
        public virtual void LoadAllPlayerData()
        {
            PlatformManager.ClearSaveFileList();

            string[] allFilenames = GetAllFilenames();
            foreach (var fileName in allFilenames)
            {
                if (fileName.Contains("PlayerPrefs_a") || fileName.Contains("PlayerPrefs_b") || fileName.Contains(".mmcsav"))
                {
                    UnityEngine.Debug.Log("file: " + fileName);
                    LoadFile(fileName);
                }
            }
        }

        public Dictionary<string, FileData> GetGameFiles()
        {
            return saveFiles;
        }

        /// <summary>
        /// Asking for an unknown name adds a blank entry, which IsLoaded treats as loaded and which
        /// raises saveFiles.Count. A null data field is normalised to "", so callers always get a
        /// string.
        /// </summary>
        internal string GetLoadFile(string fileName)
        {
            if (!saveFiles.ContainsKey(fileName))
            {
                saveFiles.Add(fileName, new FileData(fileName));
            }

            if (saveFiles[fileName].data == null)
            {
                saveFiles[fileName].data = "";
            }

            return saveFiles[fileName].data;
        }

        internal virtual void deleteSave(string fileName, Action completeCall = null)
        {
            // The entry is removed from saveFiles before the file is deleted, so afterwards
            // FileIsNotLoaded returns true for that name; a file absent on disk is simply skipped.
            saveFiles[fileName] = new FileData(fileName);
            saveFiles[fileName].FlagAsSaveSuccessful();
            saveFiles.Remove(fileName);

            string path = Path.Combine(Application.persistentDataPath, fileName);

            Debug.Log("DEEEELETANDO! " + fileName + ". filepath: " + path + ". exists? " + File.Exists(path));

            if (File.Exists(path))
            {
                File.Delete(path);
            }
            completeCall?.Invoke();
        }

        /// <summary>
        /// Editor-only: it returns at once in play mode. Files are emptied with File.WriteAllText
        /// rather than deleted, first the named one and then every file directly in
        /// persistentDataPath.
        /// </summary>
        public static void DeleteSAveEditorVersion(string fileName)
        {
            if (Application.isPlaying)
            {
                return;
            }

            var filePaths = new string[]{Application.streamingAssetsPath +     "/" + fileName + ".json",
                                           Application.streamingAssetsPath +   "/SaveProfile_" + fileName,
                                           Application.persistentDataPath +    "/" + fileName + ".json",
                                           Application.persistentDataPath +    "/SaveProfile_" + fileName};

            string path = Path.Combine(Application.persistentDataPath, fileName);

            if (File.Exists(path))
            {
                File.WriteAllText(path, string.Empty);
            }

            foreach (var path2 in Directory.GetFiles(Application.persistentDataPath))
            {
                if (File.Exists(path2))
                {
                    File.WriteAllText(path2, string.Empty);
                }
            }
        }

        internal virtual bool IsGamepadOnly()
        {
            return false;
        }

        public virtual void SetAchievement(string achievementID, float amount)
        {
        }

        public virtual bool GetAllAchievements()
        {
            return false;
        }

        internal bool UsesPlayerIdAsSavePrefix()
        {
            return usePlayerIdAsSavenamePrefix;
        }

        /// <summary>
        /// After SetupLoadingData, ClearData leaves data "" and state blank, which IsLoaded counts
        /// as loaded, so the file reads as an empty loaded save.
        /// </summary>
        internal void ClearSaveData(string fileName)
        {
            this.SetupLoadingData(fileName);
            saveFiles[fileName].ClearData();
        }

        /// <summary>
        /// Lists only files directly in persistentDataPath, not subdirectories, and returns bare
        /// names that match saveFiles keys and LoadFile arguments.
        /// </summary>
        public virtual string[] GetAllFilenames()
        {
            string myDirectory = Application.persistentDataPath;
            Debug.Log("get all filenames at " + myDirectory);
            string[] filePaths = Directory.GetFiles(myDirectory);

            string[] result = new string[filePaths.Length];
            for (int i = 0; i < filePaths.Length; i++)
            {
                result[i] = Path.GetFileName(filePaths[i]);
            }
            return result;
        }
    }
}
