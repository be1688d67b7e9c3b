/*
 * Instantiates objToSpawn at this transform on each enable or each disable; onDestroy also fires
 * when the object is merely deactivated.
 */
using UnityEngine;

public class SpawnObject : MonoBehaviour
{
    public GameObject objToSpawn;
    public SpawnType spawnType;
    public enum SpawnType { onAwake, onDestroy};
    private void OnEnable()
    {
        if (spawnType == SpawnType.onAwake)
        {
            SpawnObj();
        }
    }

    private void OnDisable()
    {
        if (spawnType == SpawnType.onDestroy)
        {
            SpawnObj();
        }
    }

    void SpawnObj()
    {
        Instantiate(objToSpawn, transform.position, transform.rotation);
    }
}
