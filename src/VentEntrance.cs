/*
 * Marks a vent entrance for the main player. Entering the enlarged trigger registers this vent on
 * the player, and leaving clears it unless entranceBlocked is set. GetRefPosition returns the
 * first waypoint. An editor gizmo draws a dashed line, shading from cyan to magenta, from the
 * entrance to that waypoint.
 */
using UnityEngine;

public class VentEntrance : MonoBehaviour
{
    public Transform[] waypoints;
    public bool entranceBlocked = false;

    private void Awake()
    {
        var b = GetComponent<BoxCollider>();
        if (b)
        {
            // Grows the box trigger by 75 percent on each axis when loaded, so a 2-unit box
            // becomes 3.5 units.
            b.size *= 1.75f;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!MainPlayer.IsMainPlayer(other))
        {
            return;
        }
        if (MainPlayer.IsMainPlayer(other))
        {
            MainPlayer.instance.SetNearbyVent(this);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (!MainPlayer.IsMainPlayer(other))
        {
            return;
        }
        // A blocked entrance leaves the player's nearby vent set after exit.
        if (entranceBlocked)
        {
            return;
        }
        if (MainPlayer.IsMainPlayer(other))
        {
            MainPlayer.instance.SetNearbyVent(null);
        }
    }

    internal Vector3 GetRefPosition()
    {
        // Needs at least one waypoint.
        return waypoints[0].position;
    }

    private void OnDrawGizmos()
    {
        if (entranceBlocked)
        {
            return;
        }
        if (waypoints.Length <= 0)
        {
            return;
        }
        Vector3 diff = waypoints[0].transform.position - this.transform.position;
        float length = diff.magnitude;
        float traveled = 0;
        // Each pass moves traveled forward by 0.4 before drawing, so 0.2-long dashes begin every
        // 0.4 from the entrance. A dash that would run past the waypoint ends at the waypoint.
        float lineLen = 0.2f;
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(transform.position, Vector3.one* 1.25f);
        // A zero-length path stops after the entrance cube, which also avoids dividing by zero in
        // the progress.
        if (diff.magnitude <= 0)
        {
            return;
        }
        for (; traveled< length; )
        {
            traveled += lineLen * 2f;
            Vector3 start = transform.position + traveled * diff.normalized;
            Vector3 end = start + diff.normalized * lineLen;
            if (traveled+lineLen > length)
            {
                end = waypoints[0].transform.position;
            }

            float progLine = traveled / length;
            // The color moves from cyan to magenta by the fraction of the path traveled.
            Gizmos.color = Color.Lerp(Color.cyan, Color.magenta, progLine);
            Gizmos.DrawLine(start, end);
        }
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(waypoints[0].transform.position, Vector3.one* 1.25f);

    }
}
