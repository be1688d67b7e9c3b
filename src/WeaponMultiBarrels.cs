/*
 * After each base shot, moves the bullet to the next spawn point in turn. The counter rises before
 * use, so the first shot uses index 1.
 */
using UnityEngine;

public class WeaponMultiBarrels : WeaponBase
{
    public Transform[] spawnPointRefs;
    int lastSpawnPoint;
    internal override Bullet DoShoot(bool altShot = false)
    {
        Bullet b = base.DoShoot(altShot);
        lastSpawnPoint++;
        if (lastSpawnPoint >= spawnPointRefs.Length)
        {
            lastSpawnPoint = 0;
        }
        b.transform.position = spawnPointRefs[lastSpawnPoint].transform.position;
        return b;
    }
}
