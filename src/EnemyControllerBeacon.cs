/*
 * Enemy that skips normal attacks. After a 0.45 s stagger on turning hostile, it walks straight at
 * its target and deals 66 damage to its own character once it is within distanceToExplode or its
 * detonationTimer runs out.
 */
using UnityEngine;

public class EnemyControllerBeacon : EnemyController
{
    public Transform billboardTransform;

    public float detonationTimer = 2f;
    public float distanceToExplode = 2.5f;

    internal override void UpdateAttack()
    {
        
    }

    internal override void AttackTurnFinished()
    {
    }

    internal override void InitHostileState()
    {
        base.InitHostileState();
        character.JustAddStaggerTime(0.45f);
    }

    internal override void UpdateStateHostile()
    {
        base.UpdateStateHostile();

        // The timer counts down only in the hostile state.
        detonationTimer -= Time.deltaTime;
        if (detonationTimer < 0)
        {
            character.DoDamage(66f, transform.position, CharacterZero.DamageType.Standard, Vector3.up, character);
        }
        else if (currentTarget)
        {
            Vector3 distance = currentTarget.transform.position - transform.position;
            character.SetDesiredWalkDirection(distance.normalized);

            if (distance.magnitude < distanceToExplode)
            {
                character.DoDamage(66f, transform.position, CharacterZero.DamageType.Standard, Vector3.up, character);
            }
        }
    }

}
