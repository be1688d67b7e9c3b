/*
 * Saves one on/off flag for an object. On load it fires m_SaveEvents if the flag was set, or
 * m_DidntSaveEvents if it was not. The key is m_ObjectID, with the scene name in front when
 * m_RegisterAsSceneSave is true, so scene "Level1" and ID "door" give "Level1door".
 * SaveWasTriggered and SaveCancel change only the flag, which reaches SaveManager on the next
 * DoUpdateSave.
 */
using UnityEngine;
using UnityEngine.Events;

public class SaveObject : SaveBasic
{
    public string m_ObjectID = "";

    public bool m_RegisterAsSceneSave = true;

    public UnityEvent m_SaveEvents;
    public UnityEvent m_DidntSaveEvents;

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

        if(m_SaveWasTriggered != 0)
        {
            m_SaveEvents.Invoke();
        }
        else
        {
            m_DidntSaveEvents.Invoke();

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

    public void SaveWasTriggered()
    {
        m_SaveWasTriggered = 1;
    }

    public void SaveCancel()
    {
        m_SaveWasTriggered = 0;
    }
}
