/*
 * Provides static access to the invisible blood drops Transform from PoolManager.instance.
 */
using UnityEngine;

public class ReRoute : MonoBehaviour
{
    internal static Transform GetInvisibleBloodDrops()
    {
        return PoolManager.instance.GetInvisibleBloodDrops();
    }
}
