/*
 * Spawns wall-blood decals. Awake stores the component in a static field, and the static spawn
 * methods read their prefab list through it, so one instance must have woken up before any spawn
 * call. PlaceBloodhitOnNearestBg casts a ray along a movement vector against a layer mask. On a
 * hit it places a decal at the hit point, facing along the surface normal. Both outcomes draw a
 * debug line that lasts five seconds.
 */
using UnityEngine;

public class StandardsMan : MonoBehaviour
{
    public static StandardsMan instance;

    private void Awake() {
       instance = this; 
    }

    public GameObject[] wallhitBloodEffects;

    internal void PlaceBloodhitOnNearestBg(Vector3 position, Vector3 deltaMovement, float distance, Transform parent) 
    {
        RaycastHit hitInfo;
        // The ray is limited to distance and to layersToMarkBloodhits; anything on other layers is
        // passed through.
        if(Physics.Raycast(position, deltaMovement, out hitInfo, distance, layersToMarkBloodhits)) 
        {
            Debug.DrawLine(position, deltaMovement*10, Color.gray, 5);
            Debug.Log("hit thing");
            // Debug.Break pauses play in the Unity editor on every hit.
            Debug.Break();
            SpawnWallblood(hitInfo.point, Quaternion.LookRotation(hitInfo.normal), parent);
        } else {
            Debug.DrawLine(position, position+deltaMovement.normalized*distance*20, Color.white, 5);
            Debug.Log("hit thingaaaaa"+deltaMovement.ToString());
        }
    }

    public LayerMask layersToMarkBloodhits; 

    public static void SpawnWallblood(Vector3 pos, Quaternion rot, Transform parent) {
        GameObject go = Instantiate(instance.wallhitBloodEffects[u.Range(0,instance.wallhitBloodEffects.Length)], pos, rot, parent);
    }
    /// <summary>
    /// The decal starts unrotated and is then turned with LookAt so its forward axis points at
    /// lookPos.
    /// </summary>
    public static void SpawnWallblood(Vector3 pos, Vector3 lookPos, Transform parent) {
        GameObject go = Instantiate(instance.wallhitBloodEffects[u.Range(0,instance.wallhitBloodEffects.Length)], pos, Quaternion.identity, parent);
        go.transform.LookAt(lookPos);
    }
}
