/*
 * Runs a boss that, on each hostile turn, randomly picks one of two attacks and sets a shared
 * countdown for it. State 0 fires one or more fans of pooled radial bullets. State 1 charges up
 * and either fires one charged bullet at the target (attack1Classic) or starts the photon-cannon
 * module. UpdateAttack ticks attackTime and routes to the active state's update. When a turn ends,
 * the boss walks to a seek point near the target until the reaction timer starts the next turn.
 * Attack updates and setup do nothing while the character reports the boss as unavailable.
 */
using FMODUnity;
using UnityEngine;
using pelderen;
using _000_Game;

public class EnemyControllerDroneBoss : EnemyController {
    /// <summary>
    /// Countdown to the next radial volley in state 0. SetCharge0Attack resets it to 1.125 before
    /// each volley, and UpdateAttackZero drains it at a difficulty-scaled rate.
    /// </summary>
    float attack0FireInterval;
    public float meleeAttackDistance = 1.2f;
    public float biteDamage = 1f;
    public int numRadialBullets = 16;
    public bool attack1Classic = true;
    /// <summary>
    /// Holds the cannon module's laserSpeed as first read, so the difficulty bonus in InitAttack1
    /// is always added to that base rather than stacking turn after turn. -1 means it has not been
    /// read yet.
    /// </summary>
    float a1d = -1f;
    public GameObject attackRadialBullet;
    public GameObject attackChargedBullet;
    public ParticleSystem psChargingRadial;
    public ParticleSystem psCharging;
    public ParticleSystem psDischarge;
    public EventReference soundCharge;
    public EventReference soundBeamHost;
    public EventReference soundBallsShock;

    /// <summary>
    /// Volleys left in the current state-0 turn. InitHostileState sets it from the easy ratio, and
    /// UpdateAttackZero counts it down.
    /// </summary>
    private int numCharges = 1;
    /// <summary>
    /// Seconds left in the current attack turn. Once it reaches zero, any state other than 0 ends
    /// the turn.
    /// </summary>
    float attackTime = 3f;
    CharacterDroneBoss charboss;
    public Sprite[] openEyeSprites;
    public Sprite[] closeEyeSprites;
    private bool chargeSoundPending;
    private bool dischargeMade;
    public AM_PhotonCannon attack1Module;
    public ZLSprite43 eyeSpriteAnimated;

    internal override void AwakeController() {
        base.AwakeController();
        // Pre-fills the pool with one radial bullet per fan slot, so FireAttackZero can draw a
        // whole volley from it.
        _000_Game.PoolManager.Instance.FillPool(attackRadialBullet.transform, numRadialBullets);
        charboss = character as CharacterDroneBoss;
    }
    public void FlagFatalityMode() {
        psChargingRadial.Stop();
        psCharging.Stop();
        psDischarge.Stop();
        if (attack1Module.IsFiring()) {
            attack1Module.HaltAttack();
        }
    }
    internal override void UpdateAttack() {
        if (!charboss.IsBossAvailable()) {
            return;
        }
        // State 0 keeps updating whether or not attackTime has run out. Its turn ends only inside
        // UpdateAttackZero, after the last charge has fired.
        attackTime -= Time.deltaTime;
        if (attackTime > 0f) {
            if (attackState == 0) {
                UpdateAttackZero();
                return;
            }
            if (attackState == 1) {
                UpdateAttack1();
            }
            return;
        }
        if (attackState == 0) {
            UpdateAttackZero();
            return;
        }
        // The non-classic attack has to stop the cannon and its charge effect explicitly when its
        // use time expires. The classic shot is a standalone bullet, so only the turn needs
        // ending.
        if (attackState == 1 && !attack1Classic) {
            attack1Module.HaltAttack();
            psCharging.Stop();
        }
        EndAttackTurn();
    }
    /// <summary>
    /// With a target still available, the boss moves on to seeking via AttackTurnFinished; without
    /// one, the controller falls back to its cool state.
    /// </summary>
    private void EndAttackTurn() {
        psChargingRadial.Stop();
        if (TargetIsAvailable()) {
            AttackTurnFinished();
            return;
        }
        InitCoolState();
    }
    void UpdateAttack1() {
        if (attack1Classic) {
            // InitAttack1 sets attackTime to 3, so the classic shot discharges about 0.5 s into
            // the charge. dischargeMade stops it from firing again on later frames of the same
            // turn.
            if (!dischargeMade && attackTime < 2.5f) {
                psCharging.Stop();
                dischargeMade = true;
                DischargeAttack1();
            }
        }
    }
    /// <summary>
    /// Runs only for a state-1 turn, from AttackTurnFinished. It closes the eye that InitAttack1
    /// opened.
    /// </summary>
    void EndAttack1() {
        eyeSpriteAnimated.PlayAnimationNow(closeEyeSprites);
    }
    void PlayChargingSound() {
        AudioManager.instance.PlayAudio(soundCharge, transform);
        chargeSoundPending = false;
    }
    void InitAttack1() {
        if (!charboss.IsBossAvailable()) {
            return;
        }
        PlayChargingSound();
        eyeSpriteAnimated.PlayAnimationNow(openEyeSprites);
        if (attack1Classic) {
            psCharging.Play();
            attackTime = 3f;
            dischargeMade = false;
        } else {
            psCharging.Play();
            attack1Module.InitAttack(currentTarget);
            if (a1d < 0) {
                a1d = attack1Module.laserSpeed;
            }
            // Lower easy ratios make the laser faster. For example, a base speed of 10 at ratio
            // 0.25 gives 10 + 0.75 = 10.75, while at ratio 1 the speed stays at 10.
            attack1Module.laserSpeed = a1d + (1f - character.GetEasyRatio()) * 1f;
            // The turn lasts as long as the module says it needs, so UpdateAttack halts the cannon
            // exactly when that time runs out.
            attackTime = attack1Module.GetTotalUseTime();
        }
    }
    void DischargeAttack1() {
        if (attack1Classic) {
            psDischarge.Play();
            // Parented to the boss's parent rather than the boss, so the bullet does not follow
            // the boss's own transform after it spawns.
            GameObject go = Instantiate(attackChargedBullet, attack0SpawnPos.position, attack0SpawnPos.rotation, transform.parent);
            if (currentTarget) {
                go.transform.LookAt(currentTarget.GetCenterPos());
            }
            go.GetComponent<Bullet>().IgnoreCollidersFrom(character);
            AudioManager.instance.PlayAudio(soundBeamHost, transform);
        }
    }

    void FireAttackZero() {
        if (!charboss.IsBossAvailable()) {
            return;
        }
        AudioManager.instance.PlayAudio(soundBallsShock, transform);
        Vector3 rotation = Vector3.zero;
        bool tweakForBillboard = false;
        int bulletCount = numRadialBullets;
        Quaternion spawnRot = transform.rotation;
        // Aims the spawn point at the target's centre, flattened to the spawn height, so the fan
        // spreads horizontally. Without a target, the fan is built around a zero rotation.
        if (currentTarget) {
            Vector3 atTarget = currentTarget.GetCenterPos();
            if (!tweakForBillboard) {
                atTarget.y = attack0SpawnPos.position.y;
            }
            attack0SpawnPos.transform.LookAt(atTarget);
            if (tweakForBillboard) {
                spawnRot = attack0SpawnPos.localRotation;
                rotation = Vector3.zero;
            }
            else {
                spawnRot = attack0SpawnPos.rotation;
                rotation = spawnRot.eulerAngles;
            }
        }
        // The fan spans 120 degrees: it starts 60 degrees left of the aim and steps
        // 120/bulletCount per bullet. For example, 16 bullets step 7.5 degrees each, covering -60
        // to +52.5 around the aim.
        var div = 120f / (bulletCount + 0f);
        if (tweakForBillboard) {
            div = 120f / (bulletCount + 0f);
            rotation.x -= 60f;
        }
        else {
            rotation.y -= 60f;
        }
        Quaternion.Euler(rotation);
        var bullets = new System.Collections.Generic.List<Bullet>();
        for (int i = 0; i < bulletCount; ++i) {
            float numberAngle = div * i;
            var fac =  Quaternion.identity;
            var go = _000_Game.PoolManager.Instance.GetInstance(attackRadialBullet.transform).gameObject;
            // Position and rotation are set before SetActive, so the pooled bullet is enabled
            // already in its final pose.
            go.transform.position = attack0SpawnPos.position;
            if (tweakForBillboard) {
                go.transform.parent = attack0SpawnPos;
                go.transform.localRotation = Quaternion.Euler(rotation.x + numberAngle, rotation.y, rotation.z);
                fac = go.transform.rotation;
            } else {
                go.transform.rotation = Quaternion.Euler(rotation.x, rotation.y + numberAngle, rotation.z);
            }
            go.transform.parent = transform.parent;
            Bullet b = go.GetComponent<Bullet>();
            // The same list instance goes to every bullet while it grows, so by the end of the
            // loop it holds the whole volley.
            bullets.Add(b);
            b.IgnoreCollidersFrom(character);
            go.SetActive(true);
            b.EnableSisterBullets(bullets);
        }
    }
    internal override void AttackTurnFinished() {
        if (attackState == 1) {
            EndAttack1();
        }
        InitSeek();
        if (currentTarget) {
            // The seek point is offset from the target along the billboard's forward and right
            // axes, using the values u.Range returns for the bounds 2..12 and -6..6.
            seekPos = currentTarget.transform.position + billboardTransform.forward * u.Range(2, 12) + billboardTransform.right * u.Range(-6, 6);
        }
        character.SetAttack();
    }
    public Transform attack0SpawnPos;
    public Transform billboardTransform;

    internal override void UpdateDeadOne() {
        base.UpdateDeadOne();
        psCharging.Stop();
        psChargingRadial.Stop();
    }
    /// <summary>
    /// 0 means radial volleys; 1 means the charged shot or the cannon.
    /// </summary>
    int attackState = 0;
    Vector3 seekPos;

    internal override void InitHostileState() {
        base.InitHostileState();
        // Pelderen Utils.Random(0,2) picks state 0 or 1.
        character.JustAddStaggerTime(0.45f);
        attackState = pelderen.Utils.Random(0,2);
        attackTime = 4f;
        if (attackState == 0) {
            numCharges = 1;
            SetCharge0Attack();
            // A lower easy ratio gives more volleys. For example, a ratio above 0.9 keeps 1
            // volley, 0.8 gives 2, 0.6 gives 3, 0.3 gives 4, and 0.25 or lower gives 5.
            float ratio = character.GetEasyRatio();
            if (ratio > 0.9f) {
            }
            else if (ratio > 0.75f) {
                numCharges = 2;
            }
            else if (ratio > 0.50f) {
                numCharges = 3;
            }
            else if (ratio > 0.25f) {
                numCharges = 4;
            }
            else {
                numCharges = 5;
            }
        }
        else if (attackState == 1) {
            InitAttack1();
        }
        InGameHud.instance.ShowBossBar(character, true);
    }
    /// <summary>
    /// chargeSoundPending lets the charging sound play only once for each volley.
    /// </summary>
    void SetCharge0Attack() {
        chargeSoundPending = true;
        attack0FireInterval = 1.125f;
        float ratio = character.GetEasyRatio();
        float chtime = attack0FireInterval + 0.25f;
        // This sets attackTime to 1.375, but a state-0 turn ends only when its charges run out,
        // not on this countdown.
        attackTime = chtime;
    }
    void UpdateAttackZero() {
        // Drain-rate multiplier that runs from 0.5 at easy ratio 1 to 1.25 at ratio 0. A 1.125
        // interval therefore lasts 2.25 s on the easiest setting and 0.9 s on the hardest.
        float ratio = 0.5f + (1f-character.GetEasyRatio())*0.75f;
        attack0FireInterval -= Time.deltaTime * ratio;
        if (attack0FireInterval < 0f) {
            attack0FireInterval += 1.125f;
            FireAttackZero();
            psChargingRadial.Stop();
            numCharges--;
            if (numCharges > 0) {
                SetCharge0Attack();
                return;
            }
            EndAttackTurn();
        }
        else if (attack0FireInterval < 0.5f) {
            psChargingRadial.Play();
            if (chargeSoundPending) {
                PlayChargingSound();
            }
        }
    }
    /// <summary>
    /// The boss walks toward seekPos and jumps when it is grounded and a block lies ahead. A
    /// negative reaction timer starts the next attack turn.
    /// </summary>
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
