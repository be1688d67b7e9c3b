/*
 * Saves an int state for an object and, on load, invokes the m_SaveEvents entry for that state.
 * Keys follow the same scene-name prefix rule as SaveObject.
 */
using UnityEngine;
using UnityEngine.Events;

public class SaveObjectDifferentStates : SaveBasic
{
    public string m_ObjectID = "";

    public bool m_RegisterAsSceneSave = true;

    public UnityEvent[] m_SaveEvents;
    
    private int m_SaveWasTriggered = 0;
   
    public override void DoLoadSave()
    {
        if(m_RegisterAsSceneSave)
        {
            m_SaveWasTriggered = SaveManager.Instance.GetInt(gameObject.scene.name + m_ObjectID, 0);
        }
        else
        {
            m_SaveWasTriggered = SaveManager.Instance.GetInt(m_ObjectID, 0);
        }

        // State 0 means nothing is saved and fires no event. State n fires m_SaveEvents[n - 1], so
        // state 1 fires the first entry.
        if(m_SaveWasTriggered != 0)
        {
            // A state above m_SaveEvents.Length or below 0 throws IndexOutOfRangeException here.
            m_SaveEvents[m_SaveWasTriggered - 1].Invoke();
        }
    }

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
    /// Triggers the event in the m_SaveEvents array corresponding to the index specified.
    /// </summary>
    /// <param name="saveIndex"></param>
    public void SaveWasTriggered(int saveIndex)
    {
        // Only stores the index; the event runs at the next DoLoadSave, not now.
        m_SaveWasTriggered = saveIndex;
    }

    public void SaveCancel()
    {
        m_SaveWasTriggered = 0;
    }
}
