/*
 * Controls a ghost enemy that starts disabled and unhittable. On turning hostile it is enabled,
 * and after ghostReactionTime it becomes hittable through a delayed Invoke. While attacking it
 * cycles through states -1, 0 and 1: arm, then aim and force an attack after 0.45 s, then after
 * another 0.45 s spend one of attacksLeft and loop or stop. State 666 matches no branch, so the
 * loop halts there until something resets attackState. A level-2 stagger pauses the loop, which
 * restarts from state 0 once the stagger ends.
 */
using UnityEngine;

public class EnemyControllerGhost : EnemyController {
    public float ghostReactionTime = 0.65f;
    private CharacterGhost charGhost;
    private int attackState = -1;
    private float attackTimer;
    public int attacksLeft = 3333;
    private bool wasStagLv2;
    private int attacksMade = 0;
    /// <summary>
    /// Set the first time the player comes within engage distance. That approach parks the ghost in
    /// state 666 only once.
    /// </summary>
    bool fuk = false;
    

    public override void StartController() {
        base.StartController();
        charGhost = character as CharacterGhost;
        charGhost.SetHitAble(false);
        character.enabled = false;
        character.EnableCharacterController(false);
    }

    internal override void InitHostileState() {
        base.InitHostileState();
        character.JustAddStaggerTime(ghostReactionTime);
        character.enabled = true;
        // Invoke finds the method by this string, so renaming SetHitable breaks the delayed call.
        Invoke("SetHitable", ghostReactionTime);
        character.EnableCharacterController(true);
        attackState = -1;
        reactionTimer = 0f;
    }

    public override void GrabbedOnFinish() {
        base.GrabbedOnFinish();
        charGhost.ded = true;
    }

    public void SetHitable() {
        // GrabbedOnFinish sets ded, so a pending SetHitable call cannot make a finished ghost
        // hittable again.
        if (charGhost.ded) {
            return;
        }
        charGhost.SetHitAble(true);
    }

    public void InitHostileTut() {
        Invoke("DelayedC", 1f);
    }

    public void DelayedC() {
        InitHostileState();
        character.JustAddStaggerTime(2f);
        currentTarget = MainPlayer.instance;
    }

    public void ReturnToAttackState() {
        attackTimer = 0.45f;
        attackState = 0;
        character.SetAttack();
        attacksLeft = 3333;
    }

    internal override void UpdateAttack() {
        // The pre-boss variant ignores a level-2 stagger and keeps attacking.
        if (charGhost.staggLv2 > 0f && !charGhost.isPreBoss) {
            wasStagLv2 = true;
            return;
        }
        if (wasStagLv2) {
            wasStagLv2 = false;
            ReturnToAttackState();
        }
        float engageDistance = 8;
        // The pre-boss variant stops from twice the distance: 16 units instead of 8.
        if (charGhost.isPreBoss) {
            engageDistance = 16;
        }
        if (!fuk) {
            if (((transform.position - MainPlayer.instance.transform.position).magnitude) < engageDistance) {
                attackState = 666;
                charGhost.StopAttackAnimation();
                fuk = true;
                return;
            }
        }
        if (reactionTimer < 0f) {
            attackTimer -= Time.deltaTime;
            if (attackState == -1) {
                attackTimer = 0.45f;
                attackState = 0;
                character.SetAttack();
                return;
            }
            else if (attackState == 0) {
                if (attackTimer < 0f) {
                    attackTimer = 0.45f;
                    attackState = 1;
                    if (TargetIsAvailable()) {
                        character.AimAt(currentTarget.GetCenterPos());
                    }
                    character.ForceAttack();
                    return;
                }
            }
            else if (attackState == 1) {
                if (attackTimer < 0f) {
                    attacksLeft--;
                    // attacksLeft starts at 3333 and is reset to that value by
                    // ReturnToAttackState. The loop ends early only if it runs out or the target
                    // is lost.
                    if (attacksLeft > 0 && TargetIsAvailable()) {
                        attackState = -1;
                    }
                    else {
                        attackState = 666;
                        charGhost.StopAttackAnimation();
                    }
                }
            }
        }
    }

    internal void EndFireMode() {
        attackState = 666;
    }

    internal override void AttackTurnFinished() {
        base.AttackTurnFinished();
        attackState = -1;
    }

}
