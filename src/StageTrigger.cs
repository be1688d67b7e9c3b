/*
 * Fires a UnityEvent when the main player enters this trigger, ignoring entries made on an
 * elevator unless forceElevator is set. With triggerOnlyIfPlayerReady, firing waits in Update
 * until StreamerScreen exists and reports no restart.
 */
using UnityEngine;
using UnityEngine.Events;

public class StageTrigger: MonoBehaviour {
    public UnityEvent eventOnTriggerEnter;
    public bool forceElevator;
    public bool triggerOnlyIfPlayerReady;
    public bool disableAfterTriggered = true;

    bool waitingForPlayerReady;

    private void OnTriggerEnter(Collider other)
    {
        if (MainPlayer.IsMainPlayer(other.gameObject))
        {
            // Equivalent to not on an elevator, or forceElevator.
            if (!MainPlayer.IsOnElevator() || ((MainPlayer.IsOnElevator()) && forceElevator))
            {
                if (!triggerOnlyIfPlayerReady)
                {
                    FireTrigger();
                }
                else
                {
                    waitingForPlayerReady = true;
                }
            }
        }
    }

    private void Update()
    {
        if (waitingForPlayerReady && StreamerScreen.instance && StreamerScreen.IsNotOnRestart())
        {
            FireTrigger();
            waitingForPlayerReady = false;
        }
    }

    private void FireTrigger()
    {
        eventOnTriggerEnter.Invoke();
        if (disableAfterTriggered)
        {
            // Deactivation stops further entries and Update; with it off, the event fires on every
            // entry.
            gameObject.SetActive(false);
        }
        Debug.Log("ATIVANDO... "+name);
    }
}
