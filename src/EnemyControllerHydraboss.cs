/*
 * Boss controller that, on each hostile turn, staggers briefly, randomly picks attack state 0 or 1
 * and shows the boss bar. It then walks to a seek point near the target and starts a new turn when
 * reactionTimer goes negative. It also holds a radial-fan builder that instantiates bullets across
 * a 120-degree arc and a charged-shot builder aimed at the target. Its particle effects are
 * null-checked before being stopped on fatality or death.
 */
using UnityEngine;

public class EnemyControllerHydraboss : EnemyController {
    public float meleeAttackDistance = 1.2f;
    public float biteDamage = 1f;
    public int numRadialBullets = 16;
    float attack0FireInterval;
    public GameObject attackRadialBullet;
    public GameObject attackChargedBullet;
    public ParticleSystem psChargingRadial;
    public ParticleSystem psCharging;
    public ParticleSystem psDischarge;
    float attackTime = 3f;
    private bool dischargeMade;



    public void FlagFatalityMode() {
        // Each effect is checked first, so an effect left unassigned does not stop the others from
        // being stopped.
        if (psChargingRadial) {
            psChargingRadial.Stop();
        }
        if (psCharging) {
            psCharging.Stop();
        }
        if (psDischarge) {
            psDischarge.Stop();
        }
        
    }
    internal override void UpdateAttack() {
       

    }

    void DischargeAttack1() {
        psDischarge.Play();
        // Parented to the boss's parent, aimed at the target's centre when there is one, and kept
        // from colliding with the boss that fired it.
        GameObject go = Instantiate(attackChargedBullet, attack0SpawnPos.position, attack0SpawnPos.rotation, transform.parent);
        if (currentTarget) {
            go.transform.LookAt(currentTarget.GetCenterPos());
        }
        go.GetComponent<Bullet>().IgnoreCollidersFrom(character);
    }

    void FireAttackZero() {
        Vector3 rotation = Vector3.zero;
        Quaternion spawnRot = transform.rotation;
        if (currentTarget) {
            Vector3 atTarget = currentTarget.GetCenterPos();
            atTarget.y = attack0SpawnPos.position.y;
            attack0SpawnPos.transform.LookAt(atTarget);
            spawnRot = attack0SpawnPos.rotation;
            rotation = spawnRot.eulerAngles;
        }
        // The fan spans 120 degrees, starting 60 degrees left of the flattened aim. For example,
        // 16 bullets step 7.5 degrees each, from -60 to +52.5.
        var div = 120f / (numRadialBullets+0f);
        rotation.y -= 60f;
        Quaternion.Euler(rotation);
        for (int i = 0; i < numRadialBullets; ++i) {
            float numberAngle = div * i;
            // Each bullet is a fresh instance parented to the boss's parent, with no pooling.
            GameObject go = Instantiate(attackRadialBullet, attack0SpawnPos.position, Quaternion.Euler(rotation.x, rotation.y + numberAngle, rotation.z), transform.parent);
            go.GetComponent<Bullet>().IgnoreCollidersFrom(character);
        }
        
    }

    public Transform attack0SpawnPos;
    public Transform billboardTransform;
    internal override void AttackTurnFinished() {
        InitSeek();
       if (currentTarget) {
          // The seek point is offset from the target along the billboard's forward and right axes,
          // using u.Range with the bounds 2..12 and -6..6.
          seekPos = currentTarget.transform.position + billboardTransform.forward * u.Range(2, 12) + billboardTransform.right * u.Range(-6, 6);
       }
       character.SetAttack();
        
    }

    internal override void UpdateDeadOne() {
        base.UpdateDeadOne();
        if (psCharging) {
            psCharging.Stop();
        }
        if (psChargingRadial) {
            psChargingRadial.Stop();
        }
    }

    int attackState = 0;
    

    /// <summary>
    /// Pelderen Utils.Random(0,2) picks state 0 or 1, and the boss bar is shown on every hostile
    /// turn.
    /// </summary>
    internal override void InitHostileState() {
        base.InitHostileState();
        character.JustAddStaggerTime(0.45f);
        attackState = pelderen.Utils.Random(0,2);
        attackTime = 4f;
        if (attackState == 0) {
            // The first radial volley is set 1.5 s out.
            attack0FireInterval = 1.5f;
        }
        else if (attackState == 1) {
            InitAttack1();
        }
        InGameHud.instance.ShowBossBar(character, true);
    }

    void InitAttack1() {
       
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
        // A negative reaction timer starts the next attack turn, which re-rolls the attack state.
        if (reactionTimer < 0f) {
            InitHostileState();
        }
    }
}
