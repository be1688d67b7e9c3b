using UnityEngine;
using pan;

public class ColliderEventTest : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("trigger enter with " + other);
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("col enter with " + collision.collider);
    }

    private void OnCollisionStay(Collision collision)
    {
        Debug.Log("col stay with " + collision.collider);
    }
}
