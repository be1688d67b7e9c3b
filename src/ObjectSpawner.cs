/*
 * SpawnObject clones objToSpawn at its own position, rotation and parent, activates the clone and
 * destroys it after five seconds.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    public GameObject objToSpawn;

    public bool onDebug = false;

    public void SpawnObject()
    {
        GameObject obj = Instantiate(objToSpawn, objToSpawn.transform.position, objToSpawn.transform.rotation, objToSpawn.transform.parent);
        obj.SetActive(true);
        Destroy(obj, 5);
    }
}
