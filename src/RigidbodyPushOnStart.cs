/*
 * In Start, sets the Rigidbody's velocity from pushForce in local axes: x along right, y along up
 * and z along forward.
 */
using UnityEngine;

public class RigidbodyPushOnStart : MonoBehaviour
{
    /// <summary>
    /// By default this means 3 units per second upward and 5 forward.
    /// </summary>
    public Vector3 pushForce = new Vector3(0, 3f, 5f);
    void Start()
    {
        GetComponent<Rigidbody>().velocity = transform.up * pushForce.y + transform.forward * pushForce.z + transform.right * pushForce.x;
    }

    void Update()
    {
        
    }
}
