/*
 * Logs lifecycle events with the object's name, to show when and where an object is enabled,
 * disabled or destroyed.
 */
using UnityEngine;

public class DestroyFlagger : MonoBehaviour
{
    private void OnDisable()
    {
        Debug.Log("hi i was disabld here " + this.name);
    }
    private void OnAwake()
    {
        Debug.Log("hi i was awaken here " + this.name);
    }
    private void OnEnable()
    {
        // The parent is logged as well, to tell apart enables that happen under different
        // hierarchies.
        Debug.Log("hi i was enabled here " + this.name + " parent: "+ this.transform.parent);
    }
    private void OnDestroy()
    {
        Debug.Log("hi i was destroiyed here " + this.name);
    }
}
