/*
 * Keeps string key/value settings in memory and saves them through PlatformManager as JSON, to a
 * main file and a backup. Setters update the matching entry or append a new one, and mark the data
 * dirty only when the stored string changes. SaveData writes only when dirty, and the backup is
 * written from the main write's completion callback. LoadData reads the main file and falls back
 * to the backup when it is empty or cannot be parsed; fileLoadedAlready tells whether a load has
 * finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pan
{
    public class PlayerPrefs
    {
        // dar upgrade nas flags toda vez q modifcar novas
        public static PrefsList data = new PrefsList();
        /// <summary>
        /// Set when a stored string changes or a key is added, and cleared by SaveData before
        /// writing.
        /// </summary>
        static bool dirty = false;
        static bool extraChanged = false;


        public static bool fileLoadedAlready = false;

        public const string floatDotReplace = "d";

        public const string PREFS_FILENAME = "PlayerPrefs_a";
        public const string PREFS_FILENAME_BACKUP = "PlayerPrefs_b";

        // prefs de string
        public static void SetData(string key, string value)
        {
            // Linear search by exact, case-sensitive key. The first match is updated, so setters
            // never add a second entry for the same key.
            foreach (var d in data.list)
            {
                if (key == d.key)
                {
                    if (d.data != value)
                    {
                        dirty = true;
                    }

                    d.data = value;
                    return;
                }
            }

            dirty = true;
            data.list.Add(new PData(key, value));
        }

        // tranforma para string
        public static void SetInt(string key, int v)
        {
            // Ints are stored as decimal text, so 42 becomes "42".
            var value = v + "";

            foreach (var d in data.list)
            {
                if (key == d.key)
                {
                    // Writing the same value leaves dirty unchanged, so repeated identical sets do
                    // not trigger a save.
                    if (d.data != value)
                    {
                        dirty = true;
                    }

                    d.data = value;
                    return;
                }
            }

            dirty = true;
            data.list.Add(new PData(key, value));
        }

        // tranforma para string trocando . por letra
        public static void SetFloat(string key, float v)
        {
            var value = SaveDataHelper.FloatToString(v);

            foreach (var d in data.list)
            {
                if (key == d.key)
                {
                    if (d.data != value)
                    {
                        dirty = true;
                    }

                    d.data = value;
                    return;
                }
            }

            dirty = true;
            data.list.Add(new PData(key, value));
        }

        // prefs de string
        public static string GetString(string key, string empty = "")
        {
            // A missing key returns the caller's default. A present key returns the stored text,
            // even if it was written by SetInt or SetFloat.
            foreach (var d in data.list)
            {
                if (key == d.key)
                {
                    return d.data;
                }
            }

            return empty;
        }

        public static int GetInt(string key, int empty = 0)
        {
            foreach (var d in data.list)
            {
                if (key == d.key)
                {
                    // int.Parse throws FormatException when the entry holds non-integer text, such
                    // as a value saved by SetFloat or SetData.
                    return int.Parse(d.data);
                }
            }

            return empty;
        }

        public static float GetFloat(string key, float empty = 0f)
        {
            foreach (var d in data.list)
            {
                if (key == d.key)
                {
                    return SaveDataHelper.StringToFloat(d.data);
                }
            }

            return empty;
        }

        public static bool HasKey(string key)
        {
            foreach (var d in data.list)
            {
                if (key == d.key)
                {
                    return true;
                }
            }

            return false;
        }

        internal static bool Loaded()
        {
            
                // detecta antes de mandar o LoadFile
                return PlatformManager.FileIsLoaded(PREFS_FILENAME);
            
        }
        


        internal static void LoadData()
        {
            PlatformManager.LoadFile(PREFS_FILENAME, FileLoaded);
        }

        private static void FileLoaded()
        {
            var loaded = PlatformManager.GetLoadFile(PREFS_FILENAME);
            fileLoadedAlready = true;

            Debug.Log("-=Loaded Playerprefs: " + loaded);

            // An empty or missing file falls back to the backup, which marks the file as loaded.
            if (loaded != null && loaded != "")
            {
                try
                {
                    // tenta ler o arquivo
                    data = JsonUtility.FromJson<PrefsList>(loaded);
                }
                catch
                {
                    Debug.Log("--error reading Playerprefs json");
                    data = new PrefsList();

                    // começa da estaca zero, tenta ler o backup
                    PlatformManager.LoadFile(PREFS_FILENAME_BACKUP, FileLoadedBackup);

                    // Parsing failed, so loading counts as unfinished until the backup callback
                    // runs.
                    fileLoadedAlready = false;
                }
            }
            else
            {
                fileLoadedAlready = false;
                PlatformManager.LoadFile(PREFS_FILENAME_BACKUP, FileLoadedBackup);
            }
        }

        private static void FileLoadedBackup()
        {
            var loaded = PlatformManager.GetLoadFile(PREFS_FILENAME_BACKUP);
            fileLoadedAlready = true;

            Debug.Log("-=Loaded Playerprefs (backup): " + loaded);

            if (loaded != null && loaded != "")
            {
                try
                {
                    // tenta ler o arquivo
                    data = JsonUtility.FromJson<PrefsList>(loaded);
                }
                catch
                {
                    Debug.Log("--error reading Playerprefs json (backup)");
                    data = new PrefsList();

                    // An unparseable backup leaves an empty list and marks loading as unfinished
                    // again.
                    fileLoadedAlready = false;
                }
            }

        }

        internal static void SaveData()
        {
            if (!dirty) return;
            // Cleared before the write, so a set made during saving marks the data dirty again for
            // the next SaveData.
            dirty = false;

            var fileContents = JsonUtility.ToJson(data);

            PlatformManager.WriteSave(PREFS_FILENAME, fileContents, SaveBackup);
        }

        private static void SaveBackup()
        {
            // Serialises data again when the callback runs, so the backup also holds any changes
            // made since the main write began.
            var fileContents = JsonUtility.ToJson(data);

            PlatformManager.WriteSave(PREFS_FILENAME_BACKUP, fileContents);
        }
    }

    [Serializable]
    public class PrefsList
    {
        /// <summary>
        /// JsonUtility cannot serialise a bare List at the top level, so the list is wrapped in
        /// this class.
        /// </summary>
        public List<PData> list = new List<PData>();
    }

    [Serializable]
    public class PData
    {
        /// <summary>
        /// JsonUtility writes and reads the public fields of a Serializable class, so these two
        /// fields are what gets saved.
        /// </summary>
        public string key = "";
        public string data = "";

        public PData(string key, string data)
        {
            this.key = key;
            this.data = data;
        }
    }

}
