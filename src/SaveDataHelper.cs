/*
 * Stores save data as a flat list of string key/value items and turns it into JSON files.
 * SaveDataHelper writes and reads typed values (int, bool, float, Vector3) as strings in
 * m_ConfigItemsToSave. Its items array is the form that ends up in JSON. CurrentSaveData holds one
 * static SaveDataHelper and forwards typed calls to it. Its Save serializes a fresh helper with
 * JsonUtility and passes the text to pan.PlatformManager.WriteSave, which reports back through
 * SaveCompleteCall.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

[Serializable]
public class SDF_Parent : SaveDataFormat
{
    /// <summary>
    /// This default name comes from MadMulletCopTM.GetGameFileName(2); CreateEmptySaveData replaces
    /// it.
    /// </summary>
    public string filename = MadMulletCopTM.GetGameFileName(2);
    [SerializeField]
    public List<SDF_Parent> childs = new List<SDF_Parent>();
}

// this class contains all this game's data, to save and load off JSON when needed
[Serializable]
public class SaveDataFormat
{
    // save its new data as a list, then picks this list up and turns it into an array. Arrays save fine while dics don't.
    [SerializeField]
    public List<SaveDataItem> m_ConfigItemsToSave = new List<SaveDataItem>();
    /// <summary>
    /// Array form of the same items. SaveToArray fills it from the list and LoadFromArray refills
    /// the list from it, so the two match only right after one of those calls.
    /// </summary>
    [SerializeField]
    public SaveDataItem[] items = new SaveDataItem[0];
}

/// <summary>
/// One key/value pair; every stored type is kept as a string and parsed when read.
/// </summary>
[Serializable]
public class SaveDataItem
{
    [SerializeField]
    public string key;
    [SerializeField]
    public string value;
    public SaveDataItem(string key, string value)
    {
        this.key = key;
        this.value = value;
    }
}

public class CurrentSaveData
{
    /// <summary>
    /// Starts as an empty helper, so the Add and Get calls work before any load.
    /// </summary>
    public static SaveDataHelper currentData = new SaveDataHelper();
    public static void SelectCurrentData(SaveDataHelper newSaveDataFormat)
    {
        // The given helper is used as is, so the getters see only what is already in its list.
        currentData = newSaveDataFormat;
    }
    /// <summary>
    /// Any values not yet saved are dropped along with the old helper.
    /// </summary>
    public static void CreateEmptySaveData(string filename = "default")
    {
        Debug.Log("-=create empty save data=-");
        currentData = new SaveDataHelper();
        currentData.filename = filename;
    }
    public static System.Action showSavingMessage;
    public static System.Action showSavedMessage;
    /// <summary>
    /// Name used by the most recent Save call; the retry in SaveCompleteCall writes under it again.
    /// </summary>
    private static string lastSaveName = "";
    /// <summary>
    /// True while the single retry is pending, and reset once the retry's result arrives, whatever
    /// it is.
    /// </summary>
    private static bool saveRetried = false;

    /// <summary>
    /// Encodes with FloatToString, so 1.5 is stored as "1d5".
    /// </summary>
    public static void AddFloat(string attribute, float value)
    {
        currentData.AddString(attribute, SaveDataHelper.FloatToString(value));
    }

    internal static void AddInt(string key, int v)
    {
        currentData.AddInt(key, v);
    }

    public static void AddString(string attribute, string value)
    {
        currentData.AddString(attribute, value);
    }

    public static string GetString(string attribute, string standardValue)
    {
        return currentData.GetString(attribute, standardValue);
    }

    internal static int GetInt(string key, int v)
    {
        return currentData.GetInt(key, v);
    }

    internal static float GetFloat(string key, float v)
    {
        return currentData.GetFloat(key, v);
    }

    internal static void AddVector3(string key, Vector3 v3)
    {
        currentData.AddVector3(key, v3);
    }

    internal static Vector3 GetVector3(string key)
    {
        return currentData.GetVector3(key);
    }
    internal static Vector3 GetVector3(string key, Vector3 standardValue)
    {
        return currentData.GetVector3(key, standardValue);
    }

    internal static void Save(string forceName="")
    {
        // The fresh helper's list stays empty and the values go only into items, so a reader of
        // this JSON must call LoadFromArray before the getters see anything.
        SaveDataHelper newSaveDataFile = new SaveDataHelper();
        newSaveDataFile.filename = currentData.filename;
        // Reads from the list, not from currentData.items, so values added since the last load are
        // included.
        newSaveDataFile.items = currentData.GetSaveArray();




        string saveData = JsonUtility.ToJson(newSaveDataFile);

        string fileSavingName = currentData.filename;
        // A non-empty forceName changes only the written file name; the JSON still carries
        // currentData.filename inside.
        if(forceName!= "")
        {
            fileSavingName = forceName;
        }
        Debug.Log("saving "+fileSavingName);
        lastSaveName = fileSavingName;

        // SaveCompleteCall is given as the completion callback; showSavingMessage fires once
        // WriteSave returns.
        pan.PlatformManager.WriteSave(fileSavingName, saveData, SaveCompleteCall);

        if (showSavingMessage != null)
        {
            showSavingMessage();
        }
    }

    /// <summary>
    /// Looks up the result by currentData.filename, not by a forced name. On a save problem it
    /// calls Save once more with the last written name, and stops if that also fails.
    /// </summary>
    static void SaveCompleteCall()
    {
        pan.FileData fd = pan.PlatformManager.instance.GetGameFiles()[currentData.filename];
        // Logs True when the file has no save problem.
        Debug.Log("save complete. success: " + fd.HasSaveProblem().Equals(false).ToString());
        if (fd.HasSaveProblem())
        {
            if (!saveRetried)
            {
                saveRetried = true;
                Save(lastSaveName);
            }
            else
            {
                // Resetting after a failed retry lets a later Save retry once again; no saved
                // message is shown in this case.
                saveRetried = false;
            }
        }
        else
        {
            saveRetried = false;
            if (showSavedMessage != null)
            {
                showSavedMessage();
            }
        }
    }

    
}

public class SaveDataHelper : SDF_Parent
{
    // attempt to get cultureinfo to get a proper float
    static System.Globalization.CultureInfo cporra = new System.Globalization.CultureInfo("en-US");

    /// <summary>
    /// Updates the first item with this key in place, or else appends one, so keys stay unique
    /// while only the Add methods write. A null or empty key is ignored.
    /// </summary>
    public void AddInt(string attribute, int value)
    {
        if (attribute == "" || attribute == null)
        {
            return;
        }
        foreach (SaveDataItem item in m_ConfigItemsToSave)
        {
            if (item.key == attribute)
            {
                item.value = value.ToString();
                return;
            }
        }

        m_ConfigItemsToSave.Add(new SaveDataItem(attribute, value.ToString()));
    }
    /// <summary>
    /// Stores true as "1" and false as "0", the form that GetBoolean checks.
    /// </summary>
    public void AddBool(string attribute, bool value)
    {
        if (attribute == "" || attribute == null)
        {
            return;
        }
        foreach (SaveDataItem item in m_ConfigItemsToSave)
        {
            if (item.key == attribute)
            {
                item.value = (value == true ? 1 : 0).ToString();
                return;
            }
        }

        m_ConfigItemsToSave.Add(new SaveDataItem(attribute, (value == true ? 1 : 0).ToString()));
    }
    public void AddString(string attribute, string value)
    {
        if (attribute == "" || attribute == null)
        {
            return;
        }
        foreach (SaveDataItem item in m_ConfigItemsToSave)
        {
            if (item.key == attribute)
            {
                item.value = value;
                return;
            }
        }
        m_ConfigItemsToSave.Add(new SaveDataItem(attribute, value));
    }

    /// <summary>
    /// Same update-or-append rule, applied to another SaveDataFormat's list instead of this one.
    /// </summary>
    public static void AddString(SaveDataFormat saveDataFormat, string attribute, string value)
    {
        if (attribute == "" || attribute == null)
        {
            return;
        }
        foreach (SaveDataItem item in saveDataFormat.m_ConfigItemsToSave)
        {
            if (item.key == attribute)
            {
                item.value = value;
                return;
            }
        }
        saveDataFormat.m_ConfigItemsToSave.Add(new SaveDataItem(attribute, value));
    }

    /// <summary>
    /// Stores three keys; for example, "pos" becomes "pos.x", "pos.y" and "pos.z". These values use
    /// plain float-to-string conversion, so the decimal mark follows the current culture.
    /// StringToFloat accepts both '.' and ','.
    /// </summary>
    public void AddVector3(string attribute, Vector3 value)
    {
        AddString(attribute + ".x", value.x + "");
        AddString(attribute + ".y", value.y + "");
        AddString(attribute + ".z", value.z + "");
    }

    public static void AddFloat(SaveDataFormat saveDataFormat, string attribute, float value)
    {
        AddString(saveDataFormat, attribute, FloatToString(value));
    }


    /// <summary>
    /// Starts from toReturn and overwrites only the components it finds, so a missing "pos.z" keeps
    /// the default z. The scan stops once three matching items have been seen.
    /// </summary>
    public Vector3 GetVector3(string attribute, Vector3 toReturn)
    {
        if (m_ConfigItemsToSave.Count == 0)
        {
            return toReturn;
        }
        else
        {
            int counter = 3;
            foreach (SaveDataItem item in m_ConfigItemsToSave)
            {
                if (attribute + ".x" == item.key)
                {
                    toReturn.x = StringToFloat(item.value);
                    counter--;
                }
                else
                if (attribute + ".y" == item.key)
                {
                    toReturn.y = StringToFloat(item.value);
                    counter--;
                }
                else
                if (attribute + ".z" == item.key)
                {
                    toReturn.z = StringToFloat(item.value);
                    counter--;
                }

                if (counter <= 0)
                {
                    return toReturn;
                }
            }
            return toReturn;
        }
    }
    /// <summary>
    /// Same as the overload above with a zero default, so missing components read as 0.
    /// </summary>
    public Vector3 GetVector3(string attribute)
    {
        Vector3 toReturn = Vector3.zero;
        if (m_ConfigItemsToSave.Count == 0)
        {
            return toReturn;
        }
        else
        {
            int counter = 3;
            foreach (SaveDataItem item in m_ConfigItemsToSave)
            {
                if (attribute + ".x" == item.key)
                {
                    toReturn.x = StringToFloat(item.value);
                    counter--;
                }
                else
                if (attribute + ".y" == item.key)
                {
                    toReturn.y = StringToFloat(item.value);
                    counter--;
                }
                else
                if (attribute + ".z" == item.key)
                {
                    toReturn.z = StringToFloat(item.value);
                    counter--;
                }

                if (counter <= 0)
                {
                    return toReturn;
                }
            }
            return toReturn;
        }
    }
    /// <summary>
    /// Scans the whole list and keeps the last match, so with duplicate keys the later item wins.
    /// Returns standardValue if nothing matches.
    /// </summary>
    public string GetString(string attribute, string standardValue = "")
    {
        if (m_ConfigItemsToSave.Count == 0)
        {
            return standardValue;
        }
        else
        {
            string val = standardValue;
            foreach (SaveDataItem item in m_ConfigItemsToSave)
            {
                if (attribute == item.key)
                {
                    val = item.value;
                }
            }
            return val;
        }
    }


    /// <summary>
    /// Rebuilds the list from items, which is what JsonUtility fills on load. The same SaveDataItem
    /// objects are shared, so later edits through the list change them in items too.
    /// </summary>
    internal void LoadFromArray()
    {
        m_ConfigItemsToSave = new List<SaveDataItem>();
        foreach (var item in items)
        {
            m_ConfigItemsToSave.Add(item);
        }
    }

    /// <summary>
    /// Snapshot of the list; items added afterwards need another call.
    /// </summary>
    internal void SaveToArray()
    {
        items = m_ConfigItemsToSave.ToArray();
    }

    internal SaveDataItem[] GetSaveArray()
    {
        return m_ConfigItemsToSave.ToArray();
    }

    /// <summary>
    /// Uses int.Parse, so a stored non-integer value such as a FloatToString result throws
    /// FormatException. The last matching item wins.
    /// </summary>
    public int GetInt(string attribute, int standardValue)
    {
        int val = standardValue;
        if (m_ConfigItemsToSave == null || m_ConfigItemsToSave.Count == 0)
        {
            return val;
        }
        else
        {
            foreach (SaveDataItem item in m_ConfigItemsToSave)
            {
                if (attribute == item.key)
                {
                    val = int.Parse(item.value);
                }
            }
            return val;
        }
    }


    /// <summary>
    /// Accepts both the 'd' form written by FloatToString and plain '.' or ',' text; the last
    /// matching item wins.
    /// </summary>
    public float GetFloat(string attribute, float standardValue)
    {
        float val = standardValue;
        if (m_ConfigItemsToSave == null || m_ConfigItemsToSave.Count == 0)
        {
            return val;
        }
        else
        {
            foreach (SaveDataItem item in m_ConfigItemsToSave)
            {
                if (attribute == item.key)
                {
                    val = StringToFloat(item.value);
                }
            }
            return val;
        }
    }

    /// <summary>
    /// Replaces either decimal mark with 'd', so 0.25 becomes "0d25" whatever the current culture.
    /// </summary>
    public static string FloatToString(float f)
    {
        return (f + "").Replace(".", "d").Replace(",", "d");
    }

    /// <summary>
    /// Reverse step: "0d25" becomes "0.25" and parses as 0.25 under en-US rules.
    /// </summary>
    public static float StringToFloat(string v)
    {
        v = v.Replace("d", ".");
        v = v.Replace(",", ".");
        return float.Parse(v, cporra);
    }

    /// <summary>
    /// Only the exact text "1" counts as true; any other stored value reads as false, and the last
    /// matching item wins.
    /// </summary>
    public bool GetBoolean(string attribute, bool standardValue)
    {
        bool val = standardValue;
        if (m_ConfigItemsToSave.Count == 0)
        {
            return val;
        }
        else
        {
            foreach (SaveDataItem item in m_ConfigItemsToSave)
            {
                if (attribute == item.key)
                {
                    val = (item.value == "1" ? true : false);
                }
            }
            return val;
        }
    }


}
