/*
 * Waits timeToInstantiate seconds of scaled time, then replaces its object with objToInstantiate
 * at the same position, rotation and parent.
 */
using UnityEngine;

public class InstantiateAfterTime : MonoBehaviour {
    
    public float timeToInstantiate = 1;
    public GameObject objToInstantiate;

    private void Update()
    {
        timeToInstantiate -= Time.deltaTime;
        
        if (timeToInstantiate < 0)
        {
            Destroy(gameObject);

            Instantiate(objToInstantiate, transform.position, transform.rotation, transform.parent);

        }
    }
}
