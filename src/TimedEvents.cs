using UnityEngine;
using UnityEngine.Events;

public class TimedEvents : MonoBehaviour {

    public TimedEventData[] timedEvents;
    public bool isActive;

    int index;

    /// <summary>
    /// Runs events strictly in order, each with its own countdown starting after the previous event
    /// fires.
    /// </summary>
    void Update () {
        if (enabled) {
            if (index < timedEvents.Length) {
                // An entry whose time starts at zero or below fires on the update that reaches it.
                if (timedEvents[index].timeToStart > 0) {
                    // The countdown edits the serialized data, so the events do not restart
                    // without resetting it.
                    timedEvents[index].timeToStart -= Time.deltaTime;
                }
                if (timedEvents[index].timeToStart <= 0) {
                    timedEvents[index].evento.Invoke();
                    index++;
                }
            }
        }
    }
}

[System.Serializable]
public class TimedEventData {
    public UnityEvent evento;
    public float timeToStart = 0.1f;
}
