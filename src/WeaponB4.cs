/*
 * Fires one base shot per entry in spawnPositons and returns the last bullet, while
 * GetBulletSpawnPos hands out those positions in turn.
 */
using UnityEngine;

public class WeaponB4 : WeaponBase
{
    public Transform[] spawnPositons;
    internal override Bullet DoShoot(bool altShot = false)
    {
        Bullet shotBullet = null;
        int max = spawnPositons.Length;

        for (int i = 0; i < max; i ++)
        {
            alignBulletWithWeaponRotation = alignBulletWithWeapon;
            shotBullet = base.DoShoot();
        }
        return shotBullet;
    }
    public bool alignBulletWithWeapon = true;
    int cup;
    internal override Vector3 GetBulletSpawnPos()
    {
        // cup is raised before use, so with three positions the order is 1, 2, 0, 1 and so on.
        cup++;
        if(cup>= spawnPositons.Length)
        {
            cup = 0;  
        }
        return spawnPositons[cup].position;
    }
}
