/*
 * Pushes the rigidbodies under this object outward with one impulse each, and can destroy their
 * objects after a short delay. The body list is gathered on first use, and subclasses can add
 * bodies to it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gib debris: pushes its rigidbodies away when the body it came from bursts.
/// </summary>
public class RigidbodyExplosion : MonoBehaviour
{
    public float spread = 2f;
    public float upwardPush = 2f;
    public float shortLifetime = 1f;

    private List<Rigidbody> bodies;

    private List<Rigidbody> GetBodies()
    {
        if (bodies == null)
        {
            // The list is cached, so bodies added under the object later are never pushed.
            bodies = new List<Rigidbody>(GetComponentsInChildren<Rigidbody>());
            AddExtraBodiesTo(bodies);
        }
        return bodies;
    }

    public virtual void AddExtraBodiesTo(List<Rigidbody> bodies)
    {
    }

    public void ExplodeFrom(Vector3 directionWithMag)
    {
        foreach (Rigidbody body in GetBodies())
        {
            if (body)
            {
                body.isKinematic = false;
                // The push is the given vector, a random offset up to spread long, and upwardPush
                // straight up.
                body.AddForce(directionWithMag + Random.insideUnitSphere * spread + Vector3.up * upwardPush, ForceMode.Impulse);
            }
        }
    }

    public void SetShortLifetime()
    {
        // Searches the children again, so bodies added by AddExtraBodiesTo are not destroyed here.
        foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
        {
            Destroy(body.gameObject, shortLifetime);
        }
    }
}
