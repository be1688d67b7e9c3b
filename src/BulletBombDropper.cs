/*
 * Spawns bombToSpawn each time the object has moved deltaToDrop units along its path, summed frame
 * by frame.
 */
using UnityEngine;

public class BulletBombDropper : MonoBehaviour
{
    Vector3 lastPos;
    public float deltaToDrop=2;
    float nextDelta;
    public GameObject bombToSpawn;
    // Start is called before the first frame update
    void Start()
    {
        lastPos = transform.position;
        nextDelta = deltaToDrop;
    }

    // Update is called once per frame
    void Update()
    {
        float distanceMove = (Vector3.Distance(transform.position, lastPos));
        nextDelta -= distanceMove;
        if (nextDelta<0)
        {
            DropBomb();
            // Adding keeps the leftover distance: with deltaToDrop 2 and nextDelta -0.3, the next
            // bomb comes after 1.7 more units; at most one bomb drops per frame.
            nextDelta += deltaToDrop;
        }
        lastPos = transform.position;
    }

    void DropBomb()
    {
        Vector3 ds = (transform.position - lastPos);
        ds.Normalize();

        Vector3 spawnPos = transform.position;

        GameObject goInstance = Instantiate(bombToSpawn, spawnPos, transform.rotation, transform.parent);
    }    
}
