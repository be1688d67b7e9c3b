/*
 * Test helper: each left mouse click spawns a random blood effect prefab at this object's
 * position, turned 180 degrees about Y, and sets its ground height from a downward raycast.
 */
using UnityEngine;
using pelderen;

public class KriptoBloodWeirdTester : MonoBehaviour
{
    public GameObject[] BloodFX;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            float forwardAngle = 90f;
            var blood = Instantiate(BloodFX[Utils.Random(0, BloodFX.Length)], transform.position, Quaternion.Euler(0f, forwardAngle + 90f, 0f));

            var settings = blood.GetComponent<BFX_BloodSettings>();
            Debug.Log("setts " + settings);
            settings.GroundHeight = GetFloorHeight(transform.position);
        }
    }

    private float GetFloorHeight(Vector3 pos)
    {
        RaycastHit hit;
        // The direction's length does not limit the cast; Ray normalizes it, and the 16-unit
        // distance argument sets the reach.
        Ray ray = new Ray(pos, transform.TransformDirection(Vector3.down) * 10f);
        // With no hit within 16 units it falls back to -1.6.
        if (Physics.Raycast(ray, out hit, 4f + 12f))
        {
            Debug.DrawLine(pos, hit.point, Color.green, 5f);
            Debug.DrawLine(hit.point, hit.point + Vector3.up, Color.green, 10f);
            return hit.point.y;
        }
        return -1.6f;
    }
}
