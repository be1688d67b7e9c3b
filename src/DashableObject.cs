/*
 * Describes a rectangular footprint on the XZ plane, offset from the transform, and tests whether
 * a point falls inside it plus a 0.7-unit border. The y coordinate is ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class DashableObject : MonoBehaviour
{
    public static List<DashableObject> dashableObjects = new List<DashableObject>();
    public Rect buildBounds;

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public static DashableObject GetNearestDashableObject(Vector3 pos, Vector3 dir)
    {
        return null;
    }

    internal bool IsPointInside(Vector3 tp)
    {
        Vector3 mb = GetBoundPoint();
        float border = 0.7f;
        float maxWidth = buildBounds.width + border;
        float maxHeight = buildBounds.height + border;

        // The accepted range runs from the corner minus 0.7 to the corner plus the size plus 0.7.
        // For a corner x of 8 and a width of 4, x may be from 7.3 to 12.7.
        if (tp.x >= mb.x - border && tp.x <= mb.x + maxWidth
            && tp.z >= mb.z - border && tp.z <= mb.z + maxHeight)
        {
            return true;
        }
        return false;
    }

    internal Vector3 GetBoundPoint()
    {
        // Gives the minimum corner. For position (10,0,10) and bounds x 0, y 0, width 4, height 2,
        // it returns (8,0,9).
        return transform.position + new Vector3(buildBounds.x, 0, buildBounds.y) - new Vector3(buildBounds.width * 0.5f, 0, buildBounds.height * 0.5f);
    }
}
