/*
 * Fires eventOnEnable each time the object is enabled, then deactivates itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class CS_EventTrigger : CS_Base
{
    public UnityEvent eventOnEnable;
    // Use this for initialization
    void OnEnable()
    {
        eventOnEnable.Invoke();

        gameObject.SetActive(false);
    }
}
