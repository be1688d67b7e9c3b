/*
 * RigidbodyExplosion variant that adds pooled pieces to the explosion. For each active marker
 * transform it takes an object from PanPoolManager, places it at the marker's position and
 * rotation under the marker's parent, and adds its Rigidbody to the bodies list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RigidbodyExplosionPoolerVer : RigidbodyExplosion
{
    public PoolObjRef[] prefabRefs;

    public override void AddExtraBodiesTo(List<Rigidbody> bodies)
    {
        foreach (PoolObjRef p in prefabRefs)
        {
            // i counts only the pieces placed for this PoolObjRef and restarts at zero for each
            // entry.
            int i = 0;
            foreach (Transform t in p.transforms)
            {
                if (t && t.gameObject.activeSelf)
                {
                    PanPoolable pan = PanPoolManager.GetObj(p.prefabRef);
                    pan.transform.position = t.position;
                    pan.transform.rotation = t.rotation;
                    pan.transform.parent = t.parent;
                    bodies.Add(pan.GetRigidbody());
                    i++;
                    // With mirror set, pieces placed at odd counts have their x scale negated and
                    // pieces at even counts keep their current scale. Active markers A, B and C
                    // give A flipped, B unchanged and C flipped.
                    if (p.mirror)
                    {
                        var scale = pan.transform.localScale;
                        if (i % 2 == 0)
                        {
                            pan.transform.localScale = scale;
                        }
                        else
                        {
                            scale.x *= -1;
                            pan.transform.localScale = scale;
                        }
                    }
                }
            }
        }
    }
}

/// <summary>
/// Pairs a pooled prefab with the marker transforms where copies are placed, and with whether
/// alternate copies are mirrored.
/// </summary>
[System.Serializable]
public class PoolObjRef
{
    public PanPoolable prefabRef;
    public Transform[] transforms;
    public bool mirror;
}
