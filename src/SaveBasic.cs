/*
 * Base component that subscribes its DoLoadSave and DoUpdateSave overrides to SaveManager's
 * delegates while it is enabled. The subscribedOnSave flag makes subscription happen once,
 * whichever of Start or OnEnable runs first. The same flag makes OnDisable and OnDestroy
 * unsubscribe only once. Subclasses that override these lifecycle methods must call base to keep
 * this behaviour.
 */
using UnityEngine;

public class SaveBasic : MonoBehaviour {
    bool subscribedOnSave;


    /// <summary>
    /// This usually returns early, because Unity runs OnEnable before Start and OnEnable has
    /// already subscribed.
    /// </summary>
    protected virtual void Start()
    {
        if (subscribedOnSave)
        {
            return;
        }
        SaveManager.Instance.DoLoadSave += DoLoadSave;
        SaveManager.Instance.DoUpdateSave += DoUpdateSave;
        subscribedOnSave = true;
    }

    protected virtual void OnEnable()
    {
        if (subscribedOnSave)
        {
            return;
        }
        SaveManager.Instance.DoLoadSave += DoLoadSave;
        SaveManager.Instance.DoUpdateSave += DoUpdateSave;
        subscribedOnSave = true;
    }

    protected virtual void OnDisable()
    {
        if (!subscribedOnSave)
        {
            return;
        }
        SaveManager.Instance.DoLoadSave -= DoLoadSave;
        SaveManager.Instance.DoUpdateSave -= DoUpdateSave;
        subscribedOnSave = false;
    }

    protected virtual void OnDestroy()
    {
        if (!subscribedOnSave)
        {
            return;
        }
        SaveManager.Instance.DoLoadSave -= DoLoadSave;
        SaveManager.Instance.DoUpdateSave -= DoUpdateSave;
        subscribedOnSave = false;
    }

    public virtual void DoUpdateSave() {}

    public virtual void DoLoadSave() {}
}
