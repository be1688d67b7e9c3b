/*
 * Melee enemy that, while attacking, walks straight at its target and deals biteDamage once the
 * target is within meleeAttackDistance. It then retreats toward a seek point until its reaction
 * timer starts another hostile turn. If the target becomes unavailable, it drops to the cool
 * state.
 */
using UnityEngine;

public class EnemyControllerMelee : EnemyController {
    public float meleeAttackDistance = 1.2f;
    public float biteDamage = 1f;
    internal override void UpdateAttack() {
       if (TargetIsAvailable()) {
          var targetPos = currentTarget.transform.position;
          var ab = currentTarget.transform.position - transform.position;
          character.SetDesiredWalkDirection(ab.normalized * 2f);
          if (ab.magnitude < meleeAttackDistance) {
             // Each attack turn lands one hit, because AttackTurnFinished at once switches the
             // enemy to seeking.
             currentTarget.DoDamage(biteDamage, transform.position, CharacterZero.DamageType.Melee, (currentTarget.transform.position - transform.position), character);
             AttackTurnFinished();
          }
       }
       else {
          InitCoolState();
       }
       
    }

    public Transform billboardTransform;
    internal override void AttackTurnFinished() {
        InitSeek();
       if (currentTarget) {
          // Unlike the bosses, it offsets from its own position: 6..12 along the billboard's
          // forward and -4..4 sideways, through u.Range.
          seekPos = transform.position + billboardTransform.forward * u.Range(6, 12) + billboardTransform.right * u.Range(-4, 4);
       }
       character.SetAttack();
        
    }

    internal override void InitHostileState() {
        base.InitHostileState();
        // Every hostile turn begins with a 0.45 s stagger before the charge.
        character.JustAddStaggerTime(0.45f);
    }

   Vector3 seekPos;

    internal override void UpdatePursuit() {
        if (currentTarget != null) {
            var seekDir = seekPos - transform.position;
            character.SetDesiredWalkDirection(seekDir.normalized);
            if (character.IsGrounded() && BgBlockAhead(transform.position, seekDir.normalized)) {
                Jump(1f);
            }
        }
        if (reactionTimer < 0f) {
            InitHostileState();
        }
    }

    
}
