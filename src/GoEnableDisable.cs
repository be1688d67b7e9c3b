/*
 * Raises the onEnable or onDisable UnityEvent each time this component is enabled or disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class GoEnableDisable : MonoBehaviour
{
    public UnityEvent onEnable;
    public UnityEvent onDisable;

    private void OnEnable()
    {
        onEnable.Invoke();
    }

    private void OnDisable()
    {
        onDisable.Invoke();
    }
}
