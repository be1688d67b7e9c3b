/*
 * Scene component that keeps one SaveDataHelper and exposes its typed Add and Get methods. It also
 * offers two delegates, DoLoadSave and DoUpdateSave, which SaveBasic components join. This class
 * never invokes them; callers raise them so that subscribers read or write their values.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour {
    public static SaveManager instance;
    
    public delegate void SaveList();
    SaveDataHelper currentSave;

    public SaveList DoLoadSave;
    public SaveList DoUpdateSave;

    static SaveManager m_Instance;

    public void Awake()
    {
        // Only the first manager becomes instance, but each one still creates its own currentSave.
        if (!instance)
        {
            instance = this;
        }

        currentSave = new SaveDataHelper();
    }

    public static SaveManager Instance
    {
        get { return instance; }
    }

    public void AddInt(string attribute, int value)
    {
        currentSave.AddInt(attribute, value);
    }
    public void AddBool(string attribute, bool value)
    {
        currentSave.AddBool(attribute, value);
    }
    public void AddString(string attribute, string value)
    {
        currentSave.AddString(attribute, value);
    }
    public int GetInt(string attribute, int standardValue)
    {
        return currentSave.GetInt(attribute, standardValue);
    }
    public bool GetBoolean(string attribute, bool standardValue)
    {
        return currentSave.GetBoolean(attribute, standardValue);
    }
    public string GetString(string attribute, string standardValue)
    {
        return currentSave.GetString(attribute, standardValue);
    }

    /// <summary>
    /// savedata must be a SaveDataHelper; for any other SaveDataFormat, the as cast sets
    /// currentSave to null.
    /// </summary>
    internal static void SetCurrentSaveFile(SaveDataFormat savedata)
    {
        instance.currentSave = savedata as SaveDataHelper;
    }
}
