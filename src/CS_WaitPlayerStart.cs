/*
 * Stays active until the player exists and its controls are initiated, and with alsoWaitRetryEnter
 * also until StreamerScreen reports no restart. The object then deactivates.
 */
using UnityEngine;

public class CS_WaitPlayerStart : CS_Base
{
    public bool alsoWaitRetryEnter;

    bool calledEvents = false;

    /// <summary>
    /// Left empty and not calling the base, so skipping runs nothing and cannot end this wait
    /// early.
    /// </summary>
    public override void SkipAtOnce()
    {
    }

    private void OnEnable()
    {
        calledEvents = false;
    }

    private void CallEvents()
    {
        if (calledEvents)
        {
            return;
        }
        calledEvents = true;
    }

    private void Update()
    {
        bool alsoWait = !alsoWaitRetryEnter || StreamerScreen.IsNotOnRestart();
        if (MainPlayer.instance && MainPlayer.instance.ControlInitiated() && alsoWait)
        {
            gameObject.SetActive(false);
        }
    }
}
