/*
 * Places pooled blood-splat effects on a surface found behind a reported hit. When the first
 * OnSpawned overload receives a hit whose tag test passes, GenerateRaycast casts a second ray from
 * the hit point along this object's local direction. OnCollideBehind then poses and activates a
 * randomly chosen effect where that ray lands. The overload taking a victim transform does
 * nothing.
 */
using _000_Game;
using UnityEngine;

public class SpawnBloodSplat : MonoBehaviour, ISpawnable
{
    public GameObject[] BloodFX = new GameObject[2];
    [SerializeField] private Vector3 direction = new Vector3(0, 1, 0);
    [SerializeField] private float distance = 1;
    [SerializeField] private string firstHit = "Enemy";
    /// <summary>
    /// True requires the hit's tag to equal firstHit, and false requires any other tag;
    /// behindSameAsTag does the same for behindHit.
    /// </summary>
    [SerializeField] private bool firstSameAsTag = true;
    [SerializeField] private string behindHit = "Enemy";
    [Header("Scale settings")]
    [SerializeField] private float perUnitMultiplier = 1;
    [SerializeField] private LayerMask behindLayer;
    [SerializeField] private bool behindSameAsTag;

    
    public void OnSpawned(RaycastHit hit, Vector3 dir)
    {


        // this is going to handle the first collider hit from the hit particle
        if (hit.transform.CompareTag(firstHit) == firstSameAsTag)
        {
            GenerateRaycast(hit.point); // From the first hit raycast to register a second one behind
        }
    }

    private void GenerateRaycast(Vector3 pos)
    {
        // Ray normalizes its direction, so the cast length comes from the distance argument to
        // Raycast below.
        Ray ray = new Ray(pos, transform.TransformDirection(direction) * distance);
        Debug.DrawRay(pos, transform.TransformDirection(direction) * distance, Color.blue, 10.0f);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, distance, behindLayer))
        {
            OnCollideBehind(hit, pos);
        }
    }

    public void OnCollideBehind(RaycastHit hit, Vector3 dist)
    {

        if (hit.transform.CompareTag(behindHit) != behindSameAsTag)
        {
            return;
        }
        
        // Random.Range with ints excludes the upper bound, so any index from 0 to Length - 1 can
        // be picked; BloodFX needs at least one entry.
        GameObject bloodSplat = BloodFX[Random.Range(0, BloodFX.Length)];
        var particleInstance = Singleton<PoolManager>.Instance.GetInstance(bloodSplat.transform);
        particleInstance.position = hit.point;
        particleInstance.localRotation = Quaternion.identity;
        particleInstance.localScale = Vector3.one * Random.Range(0.75f, 1.2f);
        // Looking at a point one unit along the normal points the instance's forward axis out of
        // the surface. The local X rotation after it turns that axis into the instance's up axis.
        particleInstance.LookAt(hit.point + hit.normal, direction);
        particleInstance.Rotate(90, 0, 0);
        particleInstance.gameObject.SetActive(true);
    }

    public void OnSpawned(Transform victim, Vector3 hitpoint, Vector3 dir)
    {
    }
}
