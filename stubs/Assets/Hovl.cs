// Stand-in for Hovl Studio's laser scripts (the game's modified copies, global namespace): the beam is the two points
// of the object's LineRenderer; Hovl_Laser casts a ray each frame to find where it ends.
using UnityEngine;

public class Hovl_Laser : MonoBehaviour
{
    public float MaxLength;
    public bool hitOnLastUpdate;
    public Vector3 lastHitPoint;
    int layerMask = -1;
    Vector3? explicitEndPos;
    bool disabled;

    public void SetLayerMask(LayerMask mask)
    {
        layerMask = mask;
    }

    public void SetExplicitEndPos(Vector3 pos)
    {
        explicitEndPos = pos;
    }

    public void DisablePrepare()
    {
        disabled = true;
    }

    void Update()
    {
        if (disabled)
        {
            return;
        }
        Vector3 from = transform.position;
        Vector3 dir = explicitEndPos.HasValue ? (explicitEndPos.Value - from).normalized : transform.forward;
        hitOnLastUpdate = Physics.Raycast(from, dir, out RaycastHit hit, MaxLength, layerMask);
        lastHitPoint = hitOnLastUpdate ? hit.point : from + dir * MaxLength;
        Hovl_LaserZ.Draw(this, from, lastHitPoint);
    }
}

public class Hovl_LaserZ : MonoBehaviour
{
    bool disabled;

    internal static void Draw(Component laser, Vector3 from, Vector3 to)
    {
        var line = laser.GetComponent<LineRenderer>();
        if (line)
        {
            line.SetPosition(0, from);
            line.SetPosition(1, to);
        }
    }

    public void UpdateLaser(Vector3 from, Vector3 to)
    {
        if (!disabled)
        {
            Draw(this, from, to);
        }
    }

    public void DisablePrepare()
    {
        disabled = true;
    }
}

public class Hovl_Laser2Z : Hovl_LaserZ
{
}
