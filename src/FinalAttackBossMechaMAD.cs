/*
 * Fires homing missiles from randomly chosen weapons at a fixed cadence, each aimed at a random
 * point around the boss.
 */
using UnityEngine;
using pelderen;

public class FinalAttackBossMechaMAD : MonoBehaviour
{
    public CharacterBasic owner;

    private int rocketsLeft = 256;

    public WeaponBase[] multiRockets;
    public float rocketsCad = 0.07f;

    private float nextRocketF;

    void Start()
    {
        // Each weapon is equipped by owner before it fires.
        foreach (var item in multiRockets)
        {
            item.GotEquippedBy(owner);
        }
    }

    void Update()
    {
        if(rocketsLeft > 0)
        {
            nextRocketF -= Time.deltaTime;

            // This is a fixed-step accumulator. With rocketsCad 0.07 and a 0.2 s frame, the timer
            // goes from 0 to -0.2, three missiles fire, and 0.01 is left over.
            while (nextRocketF < 0f)
            {
                nextRocketF += this.rocketsCad;
                ShootMissile();
            }
        }
    }

    private void ShootMissile()
    {
        int whichToShoot = pelderen.Utils.Random(0, multiRockets.Length);

        BulletHomingMissile bulletHomingMissile = multiRockets[whichToShoot].ShootBullet(forceAnimation: false) as BulletHomingMissile;

        Vector3 targetPos = pelderen.Utils.RandomVec3(5f);

        // The random offset is scaled by 32 and placed around the boss position.
        targetPos = this.transform.position + targetPos * 32f;

        Debug.DrawLine(targetPos, this.transform.position, Color.yellow, 10f);
        bulletHomingMissile.SetFixedTargetPos(targetPos);
    }
}
