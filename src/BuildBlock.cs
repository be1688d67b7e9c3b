/*
 * A placeable block whose footprint is a rectangle on the XZ plane. buildBounds.x and
 * buildBounds.y give the centre offset from the transform, and width and height give the size. The
 * block can clone itself and draw its footprint as a gizmo. It can test whether a world point lies
 * on the footprint, and rotate while keeping the rectangle's axes matched to the new orientation.
 */
using UnityEngine;

public class BuildBlock : MonoBehaviour
{
    public Rect buildBounds;
    public Transform[] entrances;

    public BuildBlock GetBuildBlock()
    {
        return Instantiate(gameObject).GetComponent<BuildBlock>();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawCube(transform.position + new Vector3(buildBounds.x, 0, buildBounds.y), new Vector3(buildBounds.width, 1, buildBounds.height));
    }


    /// <summary>
    /// Compares only X and Z against the footprint grown by 0.1 on every side. For a width of 4
    /// centred at x 0, bp.x is -2, so x is accepted from -2.1 to 2.1.
    /// </summary>
    internal bool IsPointInside(Vector3 tp)
    {
        Vector3 bp = GetBoundPoint();

        float cushion = 0.1f;
        float width = buildBounds.width + cushion;
        float height = buildBounds.height + cushion;
        if (tp.x >= bp.x -cushion && tp.x <= bp.x + width)
        {
            if (tp.z >= bp.z -cushion && tp.z <= bp.z + height)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the footprint's minimum corner: the centre minus half the size.
    /// </summary>
    internal Vector3 GetBoundPoint()
    {
        return transform.position + new Vector3(buildBounds.x, 0, buildBounds.y) - new Vector3(buildBounds.width * 0.5f, 0, buildBounds.height * 0.5f);
    }

    internal void Rotate(float v1, float v2, float v3)
    {
        transform.Rotate(v1, v2, v3);
        // Width and height are swapped only on an exact ±90 yaw. A half turn leaves the footprint
        // unchanged.
        if (v2 == 90 || v2 == -90)
        {
            float cache = buildBounds.width;
            buildBounds.width = buildBounds.height;
            buildBounds.height = cache;
        }
    }
}
