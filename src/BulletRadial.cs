/*
 * A single-sweep bullet: on its update it overlaps a capsule from its position along forward by
 * capsuleLength, attacks the characters found in front of it, then destroys itself. Colliders and
 * characters must lie within a forward cone (dot above 0.65, about 49 degrees). The owning player
 * is skipped, and a HashSet lets each character be attacked only once per sweep. Characters with a
 * special case use their own hit confirmation instead of the cone.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletRadial : Bullet
{
    public float radius=1;
    public float capsuleLength;
    public override void AwakeBullet()
    {
        base.AwakeBullet();
    }

    public override void BulletUpdate() {
        if (!bulletDestroyiedFlag)
        {            
            UpdateBulletRadial();
        }
    }    

    /// <summary>
    /// Cosine of the angle between forward and the direction to enemyPos.
    /// </summary>
    float DotOnTarget(Vector3 enemyPos)
    {
        Vector3 vecToEnemy = enemyPos - transform.position;
        return Vector3.Dot(transform.forward, vecToEnemy.normalized);
    }

    void UpdateBulletRadial()
    {
        Vector3 point1 = transform.position;
        Vector3 point2 = transform.position + transform.forward*capsuleLength;
        var colliders = Physics.OverlapCapsule(point1, point2,radius, layerMask);
        Debug.DrawLine(point1, point2, Color.magenta,1);
        HashSet<CharacterZero> hitCharacters = new HashSet<CharacterZero>();

        foreach (var c in colliders)
        {
            if (DotOnTarget(c.transform.position) <= 0.65f)
            {
            Debug.DrawLine(c.transform.position, c.transform.position+ Vector3.up*8, Color.cyan);
                continue;
            }

            if (isPlayer && MainPlayer.IsMainPlayer(c.gameObject))
            {
                continue;
            }

            // With no CharacterZero on the collider, falls back to the one on its attached
            // rigidbody.
            CharacterZero[] comps = c.transform.GetComponents<CharacterZero>();
            if (comps.Length == 0)
            {
                Rigidbody bd = c.attachedRigidbody;
                if (bd)
                {
                    CharacterZero czero = bd.GetComponent<CharacterZero>();
                    if (czero)
                    {                        
                        CharacterZero[] charCompsL = new CharacterZero[1];
                        charCompsL[0] = czero;
                        comps = charCompsL;
                    }
                }
                
            }
            foreach (var character in comps)
            {
                if (!hitCharacters.Add(character))
                {
                    continue;
                }
                
                if (character.SpecialRDBCase())
                {
                    if (!character.SpecialRDBHitConfirm(transform.position,transform.forward))
                    {//skip because shield enabled but not valid
                    continue;
                    }
                    OnAttacked(c, transform.forward);
                }
                else if (DotOnTarget(character.GetCenterPos()) > 0.65f)
                {
                    OnAttacked(c, transform.forward);
                }
                else
                {
                    continue;
                }
                

                // Spawnables fire once per character attacked, at the bullet's position.
                for (int i = 0; i < _arrSpawnables.Length; i++)
                {
                    _arrSpawnables[i]?.OnSpawned(transform, transform.position, transform.forward);
                }
            }


        }

        // Destroyed after one sweep, hit or not.
        DestroyBullet();
    }
}
