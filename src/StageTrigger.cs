using UnityEngine;
using UnityEngine.Events;

public class StageTrigger: MonoBehaviour {
    public UnityEvent eventOnTriggerEnter;
    public bool forceElevator;
    public bool triggerOnlyIfPlayerReady;
    public bool disableAfterTriggered = true;

    bool watt;

    private void OnTriggerEnter(Collider other)
    {
        if (MainPlayer.IsMainPlayer(other.gameObject))
        {
            // Ignored while the player is on an elevator, unless forceElevator is set.
            if (!MainPlayer.IsOnElevator() || ((MainPlayer.IsOnElevator()) && forceElevator))
            {
                if (!triggerOnlyIfPlayerReady)
                {
                    Calli();
                }
                else
                {
                    // Deferred: Update fires it once StreamerScreen exists and is not restarting.
                    watt = true;
                }
            }
        }
    }

    private void Update()
    {
        if (watt && StreamerScreen.instance && StreamerScreen.IsNotOnRestart())
        {
            Calli();
            watt = false;
        }
    }

    private void Calli()
    {
        eventOnTriggerEnter.Invoke();
        // Deactivating stops any further triggers from this object.
        if (disableAfterTriggered)
        {
            gameObject.SetActive(false);
        }
        Debug.Log("ATIVANDO... "+name);
    }
}
