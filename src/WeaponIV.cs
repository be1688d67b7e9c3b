/*
 * A weapon that spawns no bullets, because DoShoot and ShootBullet both return null. ShootBullet
 * only plays the shoot sound, plays the fire animation when shots are not looping and notifies the
 * arcade game, and reload always reports true.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponIV : WeaponBase
{
    internal override Bullet DoShoot(bool altShot = false)
    {
        return null;
    }

    public override Bullet ShootBullet(bool forceAnimation = false)
    {
        if(!fmodShootSound.IsNull)
        {
            AudioManager.instance.PlayAudio(fmodShootSound, base.transform);
        }
        if (griBase && !useLoopingShots)
        {
            griBase.SetFireAnimation();
        }
        ArcadeGamePlayable.IVGunFired();

        return null;
    }

    internal override bool CallWeaponReload()
    {
        return true;
    }

}
