/*
 * Pauses the editor each time this object is enabled, logging its name, and logs when it is
 * disabled.
 */
using UnityEngine;

public class BreakOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        Debug.Log("break on enable mark on " + name);
        Debug.Break();
    }

    private void OnDisable()
    {
        Debug.Log("break on enable mark - DISABLE IT!");
    }
}
