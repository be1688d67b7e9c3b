/*
 * Treats its nodes as a closed loop of segments, with the last node joining back to the first, and
 * finds where a character position falls on it. Both GetClosestPointOnNodes overloads project the
 * position onto every segment with FindNearestPointOnLine and keep the segment whose projected
 * point is closest. They return a point that far along the segment, plus an extra fraction. The 2D
 * overload works on the x and z axes, and Start must run first because it sizes the buffers these
 * lookups write into.
 */
using UnityEngine;

public class WaypointsLoop : MonoBehaviour
{
    public Transform[] nodes;


    float[] buffF;
    Vector2[] buffV;
    Vector3[] buffV3;
    void Start()
    {
        // One slot per node, which is also one per segment because the loop has a closing segment.
        buffF = new float[nodes.Length];
        buffV = new Vector2[nodes.Length];
        buffV3 = new Vector3[nodes.Length];
    }

    void OnDrawGizmos()
    {
        for(int i=1;i<nodes.Length;i++)
        {
            if(nodes[i] && nodes[i-1])
            {
                Gizmos.color = Color.gray;
                Gizmos.DrawLine(nodes[i-1].position, nodes[i].position );
            }
        }
        // Draws the closing segment from the last node back to the first.
        if(nodes[nodes.Length-1] && nodes[0])
        {
            Gizmos.color = Color.gray;
            Gizmos.DrawLine(nodes[nodes.Length - 1].position, nodes[0].position);
        }
    }

    public Vector2 GetClosestPointOnNodes(Vector2 charPos, float extraRatio = 0)
    {
        Vector2 origin;
        Vector2 end;
        for(int i=0;i<nodes.Length;i++)
        {
            origin = new Vector2(nodes[i].position.x, nodes[i].position.z );
            if(i+1>= nodes.Length)
            {
                end = new Vector2(nodes[0].position.x, nodes[0].position.z );
            }
            else
            {
                end = new Vector2(nodes[i+1].position.x, nodes[i+1].position.z);
            }
            buffV[i] = FindNearestPointOnLine(origin, end, charPos);
        }

        //now find intances
        float lastDist = 66666;
        int index = 0;
        // The strict less-than keeps the earlier segment on ties.
        for(int i=0;i< buffV.Length;i++)
        {
            float dist = Vector2.Distance(charPos, buffV[i]);
            if(dist < lastDist)
            {
                lastDist = dist;
                index = i;
            }
        }

        //now I need to know if its before or after this node
        origin = new Vector2(nodes[index].position.x, nodes[index].position.z);
        if (index + 1 >= nodes.Length)
        {
            end = new Vector2(nodes[0].position.x, nodes[0].position.z);
        }
        else
        {
            end = new Vector2(nodes[index + 1].position.x, nodes[index + 1].position.z);
        }

        float dist2 = Vector2.Distance(origin, end);
        Vector2 resultante = buffV[index] - origin;
        // Example: a 10 unit segment with the projected point 4 units from origin and an
        // extraRatio of 0.1 gives a rat of 0.5, so the result lies 5 units along. A rat above 1
        // runs past end rather than onto the next segment. A projected point sitting on origin has
        // a zero direction, so the result is origin whatever extraRatio is.
        float rat = resultante.magnitude / (end - origin).magnitude;
        rat += extraRatio;
        return origin + (resultante.normalized * dist2 *rat);
    }
    public Vector3 GetClosestPointOnNodes(Vector3 charPos, float extraRatio = 0,bool loopmode = true )
    {
        Vector3 origin;
        Vector3 end;
        for (int i = 0; i < nodes.Length; i++)
        {
            origin = nodes[i].position;
            if (i + 1 >= nodes.Length)
            {
                end = nodes[0].position;
            }
            else
            {
                end = nodes[i + 1].position;
            }
            buffV3[i] = FindNearestPointOnLine(origin, end, charPos);
        }

        //now find intances
        float lastDist = 66666;
        int index = 0;
        for (int i = 0; i < buffV3.Length; i++)
        {
            float dist = Vector3.Distance(charPos, buffV3[i]);
            if (dist < lastDist)
            {
                lastDist = dist;
                index = i;
            }
        }

        // Moves on to the segment after the nearest one, wrapping from the last segment to the
        // first, and measures along that segment using its own stored projection.
        index++;
        if (index >= nodes.Length) {
            index = 0;
        }
        Debug.Log("index: "+index);
        //now I need to know if its before or after this node
        origin = nodes[index].position;
        if (index + 1 >= nodes.Length)
        {
            end = nodes[0].position;
        }
        else
        {
            end = nodes[index + 1].position;
        }

        float dist2 = Vector3.Distance(origin, end);
        Vector3 resultante = buffV3[index] - origin;
        float rat = resultante.magnitude / (end - origin).magnitude;
        rat += extraRatio;
        return origin + (resultante.normalized * dist2 * rat);
    }

    public Vector2 FindNearestPointOnLine(Vector2 origin, Vector2 end, Vector2 point)
    {
        //Get heading
        Vector2 heading = (end - origin);
        float magnitudeMax = heading.magnitude;
        heading.Normalize();

        //Do projection from the point but clamp it
        float lhs = Vector2.Dot(point - origin, heading);
        // Clamping to the segment length keeps the point on the segment. Example: origin (0,0),
        // end (10,0) and point (12,3) give an lhs of 12, clamped to 10, which returns (10,0). A
        // zero-length segment has a zero heading and returns origin.
        lhs = Mathf.Clamp(lhs, 0f, magnitudeMax);
        return origin + heading * lhs;
    }

    public Vector3 FindNearestPointOnLine(Vector3 origin, Vector3 end, Vector3 point)
    {
        //Get heading
        Vector3 heading = (end - origin);
        float magnitudeMax = heading.magnitude;
        heading.Normalize();

        //Do projection from the point but clamp it
        float lhs = Vector3.Dot(point - origin, heading);
        lhs = Mathf.Clamp(lhs, 0f, magnitudeMax);
        return origin + heading * lhs;
    }
    bool alwaysNext;
    internal void SetAlwaysNext()
    {
        alwaysNext = true;
    }
}
