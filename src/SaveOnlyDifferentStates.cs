/*
 * Writes an int state for an object into SaveManager when DoUpdateSave runs, but never reads it
 * back, because DoLoadSave keeps the empty base version. The key is m_ObjectID, with the scene
 * name in front when m_RegisterAsSceneSave is true; 0 is the cleared state.
 */
using UnityEngine;
using UnityEngine.Events;

public class SaveOnlyDifferentStates : SaveBasic
{
    public string m_ObjectID = "";

    public bool m_RegisterAsSceneSave = true;

    private int m_SaveWasTriggered = 0;
   
    public override void DoUpdateSave()
    { 
        if(m_RegisterAsSceneSave)
        {
            SaveManager.Instance.AddInt(gameObject.scene.name + m_ObjectID, m_SaveWasTriggered);
        }
        else
        {
            SaveManager.Instance.AddInt(m_ObjectID, m_SaveWasTriggered);
        }
    }

    /// <summary>
    /// Stores the state index to save.
    /// </summary>
    /// <param name="saveIndex"></param>
    public void SaveWasTriggered(int saveIndex)
    {
        m_SaveWasTriggered = saveIndex;
    }

    public void SaveCancel()
    {
        m_SaveWasTriggered = 0;
    }
}
