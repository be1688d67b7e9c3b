/*
 * Fires multiShots bullets in a horizontal fan instead of a single shot. Each bullet spawns 2
 * units ahead of the weapon and is tied to this weapon and its owner. The shot sound plays and
 * OnFireEvent is raised once afterwards.
 */
using UnityEngine;

public class WeaponTripleShooter : WeaponBase
{
    public int multiShots = 3;
    public float spreadAngle = 45;


    internal override Bullet DoShoot(bool altShot = false)
    {
        Quaternion forward = transform.rotation; 
        Vector3 forwardEuler = forward.eulerAngles;

        float separateAngle = spreadAngle / (multiShots+0f);

        forwardEuler.y -= spreadAngle * 0.3f;


        Quaternion angle = Quaternion.Euler(forwardEuler);
        Transform transref = transform;

        GameObject proj = bulletObjRef;
        Bullet bulletscript=null;
        for (int i = 0; i < multiShots; i++)
        {
            // Example: 3 shots over 45 degrees gives a 15 degree step from a start offset of
            // -13.5, so the yaw offsets are -13.5, 1.5 and 16.5.
            float ang = separateAngle * i;
            angle = Quaternion.Euler(forwardEuler.x, forwardEuler.y + ang, forwardEuler.z);
            bulletscript = Instantiate(proj, transref.position + transref.forward * 2, angle).GetComponent<Bullet>();
            if (muzzleRef)
            {
                bulletscript.AddMuzzleRef(muzzleRef);
            }
            bulletscript.GetWeaponRef(this);
            bulletscript.IgnoreCollidersFrom(owner);
        }
        if (!fmodShootSound.IsNull)
        {
            AudioManager.instance.PlayAudio(fmodShootSound, base.transform);
        }
        if (OnFireEvent != null)
        {
            OnFireEvent();
        }

        return bulletscript;
    }
}
