/*
 * Fans a push and a shortened lifetime out to a list of RigidbodyExplosion parts, skipping empty
 * slots.
 */
using UnityEngine;

public class RigidbodyExplosionMaster : MonoBehaviour
{
    public RigidbodyExplosion[] explosions;

    public void GetPush(Vector3 directionWithMag)
    {
        foreach (RigidbodyExplosion r in explosions)
        {
            if (r)
            {
                r.ExplodeFrom(directionWithMag);
            }
        }
    }

    /// <summary>
    /// Each part is destroyed 2 seconds after this call, whatever its own lifetime.
    /// </summary>
    internal void SetShortLifetime()
    {
        foreach (RigidbodyExplosion r in explosions)
        {
            if (r)
            {
                r.SetShortLifetime();
                Destroy(r.gameObject, 2f);
            }
        }
    }
}
