/*
 * A bullet that splits on ricochet: each ricochet spawns copies of shurikenRef along the reflected
 * direction with random spread, each with one ricochet fewer.
 */
using UnityEngine;
using pelderen;

public class BulletShuriken : Bullet
{
    public GameObject shurikenRef;

    public override void AwakeBullet()
    {
        // Zero means unset, so it defaults to 3.
        if (nativeRicochets == 0)
        {
            nativeRicochets = 3;
        }
        base.AwakeBullet();
    }

    public override void RicochetHappened(Vector3 forward, Vector3 reflect)
    {
        if (nativeRicochets > 0)
        {
            int childRicochets = this.nativeRicochets - 1;
            int amt = 5 - childRicochets;

            // Example: with 3, 3 children get 2; with 2, 4 children get 1, turned to -1 so they no
            // longer split.
            if (childRicochets <= 1) childRicochets = -1;

            for (int i = 0; i < amt; i++)
            {
                GameObject go = Instantiate(shurikenRef, transform.position, transform.rotation, transform.parent);
                go.GetComponent<BulletShuriken>().nativeRicochets = childRicochets;

                Vector3 spreadDir = reflect + Utils.RandomVec3(-0.25f);
                Vector3 tar = transform.position + spreadDir * 3;
                go.transform.LookAt(tar);
                // Nudged 0.05 along the reflection so the copy starts clear of the surface.
                go.transform.position = go.transform.position + reflect.normalized * 0.05f;
            }
        }
    }
}
