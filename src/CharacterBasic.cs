/*
 * Drives a game character's movement, damage and death. Update clears the ground-check cache and
 * calls UpdateChar, which ticks the kick-stun and stagger timers. For characters without a
 * Rigidbody, UpdateChar moves the CharacterController by summing walk direction, forceVector,
 * forceExtraVector and raw input; characters with a Rigidbody are moved in FixedUpdate by setting
 * its velocity. Damage enters through DoDamage, which scales it for bosses, jumping targets,
 * criticals, headshots and nutshots, then either blows up an old corpse or hands lethal hits to
 * SetKilled, which picks a DeathType and score and calls GetKilled. GetKilled marks the character
 * dead and routes to virtual hooks (SetDie, SetDieFlying and others) that are empty here. Per-hit
 * flags such as the headshot markers and totalDamagePerFrame are cleared in LateUpdateChar, so
 * SetKilled only sees what DoDamage recorded since then.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;

public class CharacterBasic : CharacterZero
{
    /// <summary>
    /// Cached result of the last IsGroundedCheck. IsGrounded returns it instead of casting again
    /// while _shouldCheckGround is false.
    /// </summary>
    private bool _isGrounded = false;
    /// <summary>
    /// Update sets this back to true, so the ground raycast runs at most once between Update calls
    /// and later IsGrounded calls reuse _isGrounded.
    /// </summary>
    private bool _shouldCheckGround = true;
    /// <summary>
    /// Multiplies desiredWalkDirection in both movement paths.
    /// </summary>
    public float walkSpeed = 5f;
    public float gravityRatio = 1f;
    public float moveRatio = 1f;
    /// <summary>
    /// Set through SetGravityRatio. It multiplies with gravityRatio only in the CharacterController
    /// gravity step.
    /// </summary>
    private float innerGravityRatio = 1f;
    /// <summary>
    /// AwakeChar sets this to false when no Rigidbody is found. That choice decides whether
    /// FixedUpdate or UpdateCharacterControllerMovement moves the character.
    /// </summary>
    private bool usesRigidbody = true;
    /// <summary>
    /// Strength of the slide push. It resets to 1 when a slide starts, grows while the character
    /// stays on a slide, and is clamped to [1, 12 * basicSpeed] in IsGroundedCheck.
    /// </summary>
    private float slideCharge = 1f;
    public bool imuneToToxicMasculinity;
    /// <summary>
    /// Vertical forceVector given by CharacterController jumps. Rigidbody jumps use a vertical
    /// velocity of 10 * ratio instead.
    /// </summary>
    public float jumpForce = 0.9f;
    /// <summary>
    /// Zeroed on death and ignored while staggered or dead. SetDesiredWalkDirection will not change
    /// it once the character is dead.
    /// </summary>
    internal Vector3 desiredWalkDirection = Vector3.zero;
    /// <summary>
    /// Accumulated external velocity: knockback, gravity, slide push and kick-stun drift. The
    /// CharacterController path adds gravity to its y while airborne; on the ground it zeroes y and
    /// decays the rest.
    /// </summary>
    internal Vector3 forceVector = Vector3.zero;
    /// <summary>
    /// Extra push added to each CharacterController move, shrinking by a factor of 1 - 4 *
    /// deltaTime per move.
    /// </summary>
    private Vector3 forceExtraVector = Vector3.zero;
    /// <summary>
    /// Added straight to the move, unscaled by walkSpeed. A component against forceVector also
    /// brakes it.
    /// </summary>
    private Vector3 rawInputVector = Vector3.zero;
    internal bool isSlideSpinnable = true;

    /// <summary>
    /// Seconds the body stays pinned at shockStayPos after a shock death: 1 from PlayShockDeath,
    /// 0.1 from PlayInstantShockDeath.
    /// </summary>
    private float shockStayTime = 1f;

    /// <summary>
    /// Electric floors that registered this character. EnableCharacterController(false) tells each
    /// one to drop the character and then empties the list.
    /// </summary>
    private System.Collections.Generic.List<HazardEletricFloor> hazardsList =
        new System.Collections.Generic.List<HazardEletricFloor>();

    internal Rigidbody rigidbody;
    internal CharacterController characterController;
    public bool isFrozen;
    internal bool lockMovement;
    public Transform billboardRef;

    /// <summary>
    /// Stored by AddTempDamageTime with damageShockTimer set to 1.
    /// </summary>
    private float lastShockDamage = 1f;
    private float lastAcidDamage = 1f;
    /// <summary>
    /// Multiplies walk speed and then the whole CharacterController move. Walking is therefore
    /// scaled by mudRatio twice and forces once.
    /// </summary>
    public float mudRatio = 1f;

    public int weaponDropIndex = 0;
    internal bool staticCharacter = false;
    internal bool characterControllerIsGrounded;
    /// <summary>
    /// Scales the launch in SetDieFlyingForce. KillByPlayerVentKick stores its strengthRatio here.
    /// </summary>
    internal float dirtySlimyKickForce = 1f;
    public bool isBoss;
    public EventReference alertSound;
    public int numMetalParticlesOnHeadshot = 6;
    /// <summary>
    /// When true, any hit on a jumping character is set to current health + 1; otherwise it is
    /// tripled.
    /// </summary>
    public bool oneShotKillIfJumping = true;
    public bool staggerTimeOnHit = true;
    /// <summary>
    /// Position at the previous LateUpdateChar, used to derive deltaMovement.
    /// </summary>
    private Vector3 lastPos;
    internal bool isOnSlide;
    internal Vector3 slideNormal;
    private bool shockDeathState;
    private Vector3 shockStayPos;
    internal bool laserBonusCandidate;

    /// <summary>
    /// Acid and shock timers are set to 1 by AddTempDamageTime. Acid damage there is applied only
    /// when damageAcidTimer is not positive.
    /// </summary>
    private float damageShockTimer = 0f;
    private float damageShockTimerRun = 0f;
    private float damageAcidTimer = 0f;
    private float damageAcidTimerRun = 0f;
    /// <summary>
    /// Displacement since the previous LateUpdateChar.
    /// </summary>
    internal Vector3 deltaMovement;
    /// <summary>
    /// Position sampled by Update while the body is die-spinning, to detect when it stops.
    /// </summary>
    private Vector3 lastPosReg;
    /// <summary>
    /// Seconds spent dead. DoDamage only blows up a corpse after more than 1.75 seconds.
    /// </summary>
    private float deadTime = 0f;

    /// <summary>
    /// The original controller height and centre are captured once, so repeated ChangeCharHeight
    /// calls scale from them and not from each other.
    /// </summary>
    private bool charHeightSet = false;
    private float charHeight;
    private Vector3 charCenter;

    private Vector3 hitNormal;
    private Vector3 moveDir;
    /// <summary>
    /// Remaining kick-stun seconds. While positive, UpdateChar drives forceVector's horizontal part
    /// from kickStunDir, and IsOnStagger is true.
    /// </summary>
    private float kickStunTime;
    private Vector3 kickStunDir;
    internal bool fatalityMade;
    /// <summary>
    /// Set to 0.25 after a dead-body impact. While positive and before finalCollision,
    /// CollisionEnter still checks for hazards.
    /// </summary>
    private float flyingDeadtimer;
    /// <summary>
    /// Set once a hazard has taken the body, ending further hazard checks in CollisionEnter.
    /// </summary>
    private bool finalCollision;
    /// <summary>
    /// Capsule centre cached by GetCenterPos on its first call.
    /// </summary>
    private Vector3 centerOffset = Vector3.zero;
    internal bool SetFullBodyBlowOnDeadCollision;
    /// <summary>
    /// Set by AddExplodeOnBgHitProperty. Dead-body impacts on anything other than a hazard or slide
    /// then explode with the grenade prefab.
    /// </summary>
    private bool instaExplodeOnDeadbodyColEnter;
    /// <summary>
    /// Remaining stagger seconds, set per hit and by landing, counted down in UpdateChar.
    /// </summary>
    private float staggerInterval;
    /// <summary>
    /// Read by DoDamage, HitByPlayerKick and SetKilled for jump bonuses. The CharacterController
    /// path clears it on landing.
    /// </summary>
    internal bool isJumpingFlag;

    internal virtual void PleaseDie()
    {
        // Deals just over the larger of current and max health as Shock damage, which is enough to kill.
        DoDamage(Mathf.Max(healthCurrent, healthMax) + 1f, transform.position, DamageType.Shock, transform.forward);
    }

    internal virtual void ForceAttack()
    {
    }

    internal void ResetSlideCharge()
    {
        slideCharge = 1f;
    }

    /// <summary>
    /// Disabling the controller also unregisters this character from every hazard floor.
    /// SetPosition disables and re-enables it, so teleporting drops those registrations too.
    /// </summary>
    internal virtual void EnableCharacterController(bool enableIt)
    {
        characterController.enabled = enableIt;
        if (!enableIt)
        {
            // Entries may be destroyed objects, so each one is null-checked before calling back.
            foreach (var a in hazardsList)
            {
                if (a != null)
                {
                    a.RemoveCharacterFromList(this);
                }
            }

            hazardsList.Clear();
        }
    }

    /// <summary>
    /// Head position used for headshot tests, explosion spawn points and GetRight. billboardRef
    /// stands in when this is missing.
    /// </summary>
    public Transform headRef;
    /// <summary>
    /// Reference point for nutshot tests in DoDamage.
    /// </summary>
    public Transform nutRef;
    public GameObject headshotEffect;
    public GameObject fullExplosionEffect;
    public GameObject decapitationEffect;
    public GameObject chestExplosionEffect;
    /// <summary>
    /// The three shot flags are set by DoDamage, read by SetKilled to pick a death, and cleared in
    /// LateUpdateChar.
    /// </summary>
    private bool washeadshotRegisteredOnLoop = false;
    private bool wasnutshotRegisteredOnLoop = false;
    private bool wasChestshotRegisteredOnLoop = false;
    /// <summary>
    /// Makes the nutshot achievement counters fire only on this character's first nutshot.
    /// </summary>
    private bool nutshotRegisteredOnce = false;
    /// <summary>
    /// Once true, GrantStandardKillScore grants nothing, so a character gives the standard kill
    /// score at most once.
    /// </summary>
    private bool skipStandardKillbonus = false;
    internal Vector3 lastHitDirection;
    /// <summary>
    /// An explosion death needs at least 3.5 damage summed since the last LateUpdateChar. For
    /// example, two 2-point explosion hits in one frame total 4 and qualify.
    /// </summary>
    private const float DAMAGE_PER_FRAME_TO_BLOW = 3.5f;
    private float totalDamagePerFrame;
    internal bool isDrone;
    /// <summary>
    /// When true, lethal hits other than FatalityKick do not kill. They send the character into
    /// finish-him mode instead.
    /// </summary>
    public bool killedByFatalityOnly = false;
    internal bool hitByPlayer;
    internal bool killedByPlayer;
    /// <summary>
    /// Ensures the corpse-explosion branch of DoDamage runs only once.
    /// </summary>
    private bool explodLock;
    private bool dumbFinishModeFlag;

    /// <summary>
    /// Kills with the grinder death code before spawning effects, so the kill happens even when the
    /// explosion prefab is missing.
    /// </summary>
    internal void BlowFullyNow()
    {
        GetKilled(DeathType.grinder);
        if (!fullExplosionEffect)
        {
            Debug.Log("Possible nullref problem: " + name + " does not have a full explosion effect prefab link? why?");
            return;
        }

        Instantiate(fullExplosionEffect, GetCenterPos(), transform.rotation, transform.parent);
    }

    /// <summary>
    /// The kill and Shocker score happen only while alive. The pin only starts if no shock death is
    /// already running, so repeat calls do not restart its timer. The pin is consumed by
    /// UpdateCharacterControllerMovement or FixedUpdate, which then call PlayShockDeathFinal.
    /// </summary>
    internal virtual void PlayShockDeath()
    {
        if (IsAlive())
        {
            desiredWalkDirection = Vector3.zero;
            GetKilled(DeathType.shock);
            ScoreSystem.GrantScore(ScoreSystem.ScoreType.Shocker, GetCenterPos(), false);
        }

        if (!shockDeathState)
        {
            AudioManager.instance.PlayShockDeath(transform, isDrone);
            shockDeathState = true;
            shockStayPos = transform.position;
            shockStayTime = 1f;
        }
    }

    internal void FlagLaserBonusCandidate()
    {
        laserBonusCandidate = true;
    }

    /// <summary>
    /// A CharacterController, when present, is toggled and the method returns. In that case the
    /// Rigidbody kinematic switch below is not reached; it only runs for characters without one.
    /// </summary>
    internal void EnableCharacter(bool v)
    {
        this.billboardRef.gameObject.SetActive(v);
        lockMovement = !v;
        var c = GetComponent<CharacterController>();
        if (c)
        {
            c.enabled = v;
            return;
        }
        else
        {
            var c2 = GetComponent<Collider>();
            if (c2)
            {
                c2.enabled = v;
            }
        }

        if (rigidbody)
        {
            rigidbody.isKinematic = !v;
        }
    }

    /// <summary>
    /// Called by an electric floor so this character can unregister from it in
    /// EnableCharacterController.
    /// </summary>
    internal void AddHazardDamager(HazardEletricFloor hazardEletricFloor)
    {
        hazardsList.Add(hazardEletricFloor);
    }

    internal void RemoveHazardDamager(HazardEletricFloor hazardEletricFloor)
    {
        hazardsList.Remove(hazardEletricFloor);
    }

    /// <summary>
    /// Same as PlayShockDeath but with no shock audio and a 0.1 second pin.
    /// </summary>
    public void PlayInstantShockDeath()
    {
        if (IsAlive())
        {
            desiredWalkDirection = Vector3.zero;
            GetKilled(DeathType.shock);
            ScoreSystem.GrantScore(ScoreSystem.ScoreType.Shocker, GetCenterPos(), false);
        }

        if (!shockDeathState)
        {
            shockDeathState = true;
            shockStayPos = transform.position;
            shockStayTime = 0.1f;
        }
    }

    /// <summary>
    /// Acid deals damage at once only when its timer has run out, then rearms the timer to 1. Shock
    /// only records the timer and damage value.
    /// </summary>
    internal void AddTempDamageTime(DamageType damageType, float damage)
    {
        switch (damageType)
        {
            case DamageType.Acid:
                if (damageAcidTimer <= 0f)
                {
                    DoDamage(damage, transform.position, damageType, Vector3.up);
                }

                damageAcidTimer = 1f;
                this.lastAcidDamage = damage;
                break;
            case DamageType.Shock:
                damageShockTimer = 1f;
                lastShockDamage = damage;
                break;
        }
    }

    /// <summary>
    /// Called when the shock pin time runs out. It is empty here.
    /// </summary>
    internal virtual void PlayShockDeathFinal()
    {
    }

    private void Update()
    {
        // Lets the first IsGrounded call after this point raycast again instead of returning the
        // cached value.
        _shouldCheckGround = true;
        UpdateChar();
        IsAlive();
        // A die-spinning body explodes once it moves less than 0.02 units between Update calls.
        // Otherwise the new position is recorded for the next comparison.
        if (isDieSpinning)
        {
            var delta = transform.position - lastPosReg;
            if (isDieSpinning && delta.magnitude < 0.02f)
            {
                ExplodeFull();
            }
            else
            {
                lastPosReg = transform.position;
            }
        }
    }

    /// <summary>
    /// The explosion spawns at the head, falling back to the billboard, and is destroyed after 5
    /// seconds. The character object is destroyed whether or not the prefab exists.
    /// </summary>
    public void ExplodeFull()
    {
        if (fullExplosionEffect)
        {
            var posRef = headRef;
            if (!posRef)
            {
                posRef = billboardRef  ;
            }
            var bbl = Instantiate(fullExplosionEffect, posRef.transform.position, posRef.transform.rotation, transform.parent);
            var allExp = bbl.GetComponentsInChildren<RigidbodyExplosion>();
            Destroy(bbl, 5f);
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// The centre drops by half the lost height so the capsule bottom stays put. For example,
    /// height 2 and centre y 1 with ratio 0.5 give height 1 and centre y 0.5, keeping the bottom at
    /// 0.
    /// </summary>
    public void ChangeCharHeight(float ratio = 1f)
    {
        if (!charHeightSet)
        {
            charHeight = characterController.height;
            charCenter = characterController.center;
            charHeightSet = true;
        }

        characterController.height = charHeight * ratio;
        var diffy = (charHeight - characterController.height) * 0.5f;
        characterController.center = charCenter - (Vector3.up * diffy);
    }

    /// <summary>
    /// Stores the height and centre set, so a later ChangeCharHeight scales from them.
    /// </summary>
    internal void SetCharHeight(float height, float centerY)
    {
        characterController.height = charHeight = height;
        characterController.center = charCenter = new Vector3(0f, centerY, 0f);
        charHeightSet = true;
    }

    public void LockCharacterMovement(bool lockIt)
    {
        lockMovement = lockIt;
    }

    /// <summary>
    /// force runs movement even while lockMovement is set.
    /// </summary>
    internal virtual void UpdateCharacterControllerMovement(bool force = false)
    {
        if (lockMovement && !force)
        {
            return;
        }

        // During a shock pin the position is held and the timer counted down. On the call where it
        // reaches zero, PlayShockDeathFinal runs. Either way movement is skipped for that call.
        if (this.shockDeathState && shockStayTime > 0f)
        {
            shockStayTime -= Time.fixedDeltaTime;
            this.transform.position = this.shockStayPos;
            if (shockStayTime <= 0f)
            {
                PlayShockDeathFinal();
            }

            return;
        }

        var moveInp = desiredWalkDirection;

        if (IsOnStagger() || !IsAlive())
        {
            moveInp = Vector3.zero;
        }

        // Water slows horizontal movement to 65 percent and leaves vertical movement unchanged.
        Vector3 waterRatio = Vector3.one;
        if (onWater)
        {
            waterRatio *= 0.65f;
            waterRatio.y = 1f;
        }

        // On a slide the character is snapped onto the surface below before moving.
        if (isOnSlide)
        {
            SetGrounded();
        }

        moveDir = moveInp * walkSpeed * mudRatio;
        // Raw input against forceVector brakes it. With forceVector (10,0,0), input (-1,0,0), dot
        // -1 and deltaTime 0.02, x becomes 10 - 0.04 = 9.96. Once the force no longer opposes the
        // input, or it is already tiny, it is zeroed.
        var dot = Vector3.Dot(rawInputVector.normalized, forceVector.normalized);
        if (dot < 0f)
        {
            if (forceVector.magnitude > 0.01f)
            {
                forceVector -= rawInputVector * Time.deltaTime * 2f * dot;
                if (Vector3.Dot(rawInputVector.normalized, forceVector.normalized) >= 0f)
                {
                    forceVector = Vector3.zero;
                }
            }
            else
            {
                forceVector = Vector3.zero;
            }
        }

        moveDir += forceVector;
        moveDir += forceExtraVector;
        // At deltaTime 0.02 the extra push keeps 92 percent of its value per move.
        forceExtraVector *= 1f - (Time.deltaTime * 4f);
        moveDir += rawInputVector;
        moveDir.x *= waterRatio.x;
        moveDir.y *= waterRatio.y;
        moveDir.z *= waterRatio.z;
        if (characterController.enabled)
        {
            characterController.Move(moveDir * Time.deltaTime * mudRatio);
        }

        // Stored for IsGroundedCheck, which falls back to it when its raycast misses.
        characterControllerIsGrounded = characterController.isGrounded;

        bool isGrounded = IsGrounded();

        if (isMainPlayer)
        {
            // The main player's fall sound plays while airborne and moving down faster than 10
            // units per second.
            bool fall = !isGrounded && moveDir.y < -10f;
            PlayerSoundHelper.instance.PlayPlayerFalling(fall);
        }

        // Airborne gravity accumulates in forceVector.y, scaled by gravityRatio and
        // innerGravityRatio. In water, downward speed also loses 2.5 percent per call.
        if (!isGrounded)
        {
            var y = forceVector.y;
            y += Physics.gravity.y * Time.deltaTime * gravityRatio * innerGravityRatio;
            if (onWater)
            {
                if (y < 0f)
                {
                    y *= 0.975f;
                }
            }

            forceVector.y = y;
        }
        else
        {
            // The landing hook fires after a jump or a fall faster than 12 downward, but not on
            // slides.
            if (!isOnSlide)
            {
                if (isJumpingFlag || forceVector.y < -12f)
                {
                    SetTouchGroundAfterJump();
                }
            }

            isJumpingFlag = false;
            DecreaseForceVector(2f);
        }
    }

    /// <summary>
    /// Drops vertical force and decays the rest. At ratio 2 and deltaTime 0.02 the horizontal force
    /// keeps 96 percent.
    /// </summary>
    private void DecreaseForceVector(float ratio = 2f)
    {
        forceVector.y = 0f;
        var mult = 1f - (Time.deltaTime * ratio);
        forceVector *= mult;
    }

    internal void SetGravityRatio(float gravityRatio)
    {
        innerGravityRatio = gravityRatio;
    }

    internal virtual void PlayAlertedReaction()
    {
        if (GameDataHelper.i.EnemyPlayAlertSound) AudioManager.instance.PlayAudio(alertSound, transform);
    }

    /// <summary>
    /// The main player gets a camera landing effect. Other characters get the PlayJumpTouchGround
    /// hook.
    /// </summary>
    internal virtual void SetTouchGroundAfterJump()
    {
        if (isMainPlayer)
        {
            PlayerCameraControl.instance.SetTouchGround();
        }
        else
        {
            PlayJumpTouchGround();
        }
    }

    internal Collider GetCollider()
    {
        return GetComponent<Collider>();
    }

    internal virtual void KillMadeOn(CharacterZero attackable)
    {
    }

    internal Vector3 GetRight()
    {
        if (headRef)
        {
            return headRef.right;
        }

        return billboardRef.right;
    }

    /// <summary>
    /// Clearing these flags and the damage sum here limits what SetKilled and the boss damage cap
    /// see to hits since this call.
    /// </summary>
    public override void LateUpdateChar()
    {
        deltaMovement = transform.position - lastPos;
        lastPos = transform.position;
        washeadshotRegisteredOnLoop = false;
        wasnutshotRegisteredOnLoop = false;
        wasChestshotRegisteredOnLoop = false;
        totalDamagePerFrame = 0f;
    }

    public virtual bool IsAvailableForHunt()
    {
        return IsAlive();
    }

    public virtual bool IsAvailableForFatality()
    {
        return IsAvailableForHunt();
    }

    /// <summary>
    /// Rigidbody movement: walk velocity plus forceVector, keeping the body's own vertical velocity
    /// so physics gravity still applies. Raw input is scaled by fixedDeltaTime on this path.
    /// </summary>
    private void FixedUpdate()
    {
        if (!usesRigidbody)
        {
            return;
        }

        UpdateCharFixed();

        if (this.shockDeathState && shockStayTime > 0f)
        {
            shockStayTime -= Time.fixedDeltaTime;
            this.transform.position = this.shockStayPos;
            if (shockStayTime <= 0f)
            {
                PlayShockDeathFinal();
            }

            return;
        }

        var speedVec = desiredWalkDirection;

        if (IsOnStagger() || !IsAlive())
        {
            speedVec = Vector3.zero;
        }

        var initvel = rigidbody.velocity;

        var vel = speedVec * walkSpeed;
        vel.y = initvel.y;
        Debug.DrawLine(transform.position, transform.position + (100f * vel), Color.black);

        vel += forceVector;
        vel += rawInputVector * Time.fixedDeltaTime;
        rigidbody.velocity = vel;
        // Airborne force gains three times gravity per physics step. Grounded force keeps 91.25
        // percent per step, for example 10 becomes 9.125.
        if (forceVector.magnitude > 0f)
        {
            if (!IsGrounded())
            {
                forceVector.y += (Time.fixedDeltaTime * Physics.gravity.y * 3f);
            }
            else
            {
                forceVector *= 0.9125f;
            }
        }
    }

    public virtual void UpdateCharFixed()
    {
    }

    /// <summary>
    /// The CharacterController is only looked up when there is no Rigidbody. Rigidbody characters
    /// leave characterController unassigned here.
    /// </summary>
    public override void AwakeChar()
    {
        base.AwakeChar();
        this.rigidbody = GetComponent<Rigidbody>();
        if (!this.rigidbody)
        {
            usesRigidbody = false;
            this.characterController = GetComponent<CharacterController>();
        }
    }

    /// <summary>
    /// Maximum health is taken from the starting health. Bosses then rescale current health by the
    /// boss-killer ratio, and a character starting at zero or less is marked dead.
    /// </summary>
    public override void StartChar()
    {
        base.StartChar();
        healthMax = healthCurrent;
        if (isBoss)
        {
            healthCurrent = healthMax * PlayerDataHelper.instance.GetBossKillerRatio();
        }

        if (healthCurrent <= 0f)
        {
            SetDead();
        }

        this.lastPos = transform.position;
    }

    internal bool UnderKickStun()
    {
        return kickStunTime > 0f;
    }

    /// <summary>
    /// In endless kick-only mode this is always false, so every kick restarts the stun. Otherwise
    /// an ongoing stun blocks a refresh.
    /// </summary>
    internal bool KickStunPenalty()
    {
        if (MadMulletCopTM.IsEndessKickOnly())
        {
            return false;
        }
        else
        {
            return UnderKickStun();
        }
    }

    /// <summary>
    /// The stun direction has length 2 * extraForceRatio and lasts 1 + 0.25 * extraForceRatio
    /// seconds; ratio 2 gives 1.5 seconds. A jumping non-boss is killed outright, and the method
    /// always returns true.
    /// </summary>
    public virtual bool HitByPlayerKick(Vector3 position, Vector3 dir, float extraForceRatio = 1f,
        DamageType damageType = DamageType.Standard)
    {
        kickStunDir = dir.normalized * 2f * extraForceRatio;
        if (!KickStunPenalty())
        {
            kickStunTime = 1f + (extraForceRatio * 0.25f);
        }

        if (isJumpingFlag && !isBoss)
        {
            KillByPlayerVentKick(position, dir, 1f);
        }

        return true;
    }

    internal virtual void AttackTurnFinished()
    {
    }

    public virtual void UpdateChar()
    {
        // The kick drift speed falls linearly with the remaining stun, 6 units per second of stun
        // left: 1 second left gives 6, 0.5 gives 3. It overrides forceVector's horizontal part.
        if (kickStunTime > 0f)
        {
            kickStunTime -= Time.deltaTime;
            kickStunDir = kickStunDir.normalized * kickStunTime * 6f;
            forceVector.x = kickStunDir.x;
            forceVector.z = kickStunDir.z;
        }

        if (staggerInterval > 0f)
        {
            staggerInterval -= Time.deltaTime;
        }

        // Only controller-driven characters move here; Rigidbody characters move in FixedUpdate.
        if (!usesRigidbody && characterController)
        {
            UpdateCharacterControllerMovement();
        }

        UpdateWalkAnimation();
        if (!IsAlive() && flyingDeadtimer > 0f)
        {
            flyingDeadtimer -= Time.deltaTime;
        }

        if (!IsAlive())
        {
            deadTime += Time.deltaTime;
        }

        UpdateToxic();
    }

    internal virtual void SetAttackAgain()
    {
    }

    /// <summary>
    /// SetWalk runs for a live, unfrozen character whenever kickStunTime is not positive. While it
    /// is positive, IsOnStagger is true and the first clause cannot hold.
    /// </summary>
    public virtual void UpdateWalkAnimation()
    {
        if (IsAlive() && !isFrozen)
        {
            if ((desiredWalkDirection.magnitude > 0.5f && IsGrounded() && !IsOnStagger())
                || kickStunTime <= 0f)
            {
                SetWalk();
            }
        }
    }

    /// <summary>
    /// For the main player, landing on an enemy below 45 percent of the controller height under its
    /// centre while falling bounces it up and forward. With position y 0, centre y 1 and height 2,
    /// contacts below y 0.1 count.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        CollisionEnter(hit.point, hit.moveDirection, hit.collider);
        if (isMainPlayer)
        {
            hitNormal = hit.normal;
            bool stompable = false;

            bool layerEnemy = LayerData.IsOnLayermask(LayerData.instance.enemy, hit.gameObject.layer);
            if (layerEnemy)
            {
                var checkY = transform.position.y + characterController.center.y - characterController.height * 0.45f;
                if (hit.point.y < checkY)
                {
                    if (forceVector.y < 0f)
                    {
                        SetForceVector((Vector3.up * 2f + transform.forward) * 10f);
                        if (isMainPlayer)
                        {
                            // The stomp deals damage only when GrantExtraJumpFromMario returns
                            // false.
                            stompable = !MainPlayer.instance.GrantExtraJumpFromMario();
                        }
                    }
                }

                if (stompable)
                {
                    // The enemy is looked up on the hit collider first, then on its attached
                    // Rigidbody's object.
                    var bEnemy = hit.collider.GetComponent<CharacterBasic>();
                    if (!bEnemy && hit.collider.attachedRigidbody)
                    {
                        bEnemy = hit.collider.attachedRigidbody.GetComponent<CharacterBasic>();
                    }

                    if (bEnemy)
                    {
                        bEnemy.DoDamage(1f, GetCenterPos(), DamageType.Standard, Vector3.down, this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The direction passed on points from the first contact to the other object's position.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        CollisionEnter(collision.GetContact(0).point,
            collision.transform.position - collision.GetContact(0).point,
            collision.collider);
    }

    internal void OnCollisionEnterByRaycast(RaycastHit hit)
    {
        CollisionEnter(hit.point, hit.normal, hit.collider);
    }

    /// <summary>
    /// Flying dead bodies go to dead-body handling. While kick-stunned or in the brief flying-dead
    /// window, bosses ignore contacts, hazards take the body, and a live kicked character dies
    /// against a Kickable flagged killsStunEnemy or triggers an ExplodeIfDead prop.
    /// </summary>
    internal virtual void CollisionEnter(Vector3 hitpoint, Vector3 direction, Collider collider)
    {
        if (killedAndFlying)
        {
            DeadbodyCollisionEnter(hitpoint, direction, collider, false);
            return;
        }

        if ((!finalCollision && flyingDeadtimer > 0f) || (!finalCollision && kickStunTime > 0f))
        {
            if (isBoss)
            {
                return;
            }
            BgHazard hazard = TestForHazard(collider);
            if (hazard)
            {
                hazard.GetBody(this);
                finalCollision = true;
                return;
            }

            if (IsAlive() && kickStunTime > 0f)
            {
                var isKickOnWall = DeadbodyCollisionWithStuff(hitpoint, direction, collider);
                if (isKickOnWall && isKickOnWall.killsStunEnemy)
                {
                    Debug.Log("ding dong a bruxa morreu com " + isKickOnWall);
                    ScoreSystem.GrantScore(ScoreSystem.ScoreType.Default, hitpoint, false);
                    GetKilled();
                    return;
                }
                
                var exp = collider.gameObject.GetComponent<ExplodeIfDead>();
                if (exp && exp.explodeOnKickedEnemyContact)
                {
                    exp.EnemyCollidedWhileBeingKicked();
                    return;
                }
            }
        }
        else if (!IsAlive())
        {
            // The result is discarded. The call refreshes isOnSlide, slideNormal and
            // lastIsGroundedCollider when no ground check has run since the last Update.
            IsGrounded();
        }
    }

    /// <summary>
    /// Projects a point along the aim ray at the target's centre distance, takes the closest point
    /// on the controller, then nudges it 0.125 toward the centre. Characters without a controller
    /// return their centre.
    /// </summary>
    public override Vector3 GetAutoaimTargetpos(Vector3 position, Vector3 forward)
    {
        if (characterController)
        {
            Vector3 dir = GetCenterPos() - position;
            Vector3 proj = position + forward.normalized * dir.magnitude;

            Vector3 c = characterController.ClosestPoint(proj);

            dir = GetCenterPos() - c;

            c += dir.normalized * 0.125f;

            return c;
        }

        return GetCenterPos();
    }

    internal virtual void FlagFatalityMade()
    {
        fatalityMade = true;
    }

    private BgHazard TestForHazard(Collider collider)
    {
        return collider.gameObject.GetComponent<BgHazard>();
    }

    /// <summary>
    /// Lets a ground raycast report an impact for a flying dead body, skipping the ground check in
    /// DeadbodyCollisionEnter.
    /// </summary>
    internal void IsGroundedCheckForDeadThings(RaycastHit hit)
    {
        if (killedAndFlying)
        {
            DeadbodyCollisionEnter(hit.point, hit.normal, hit.collider, true);
        }
    }

    public void DeadbodyCollisionEnter(Collision collision)
    {
        DeadbodyCollisionEnter(collision.GetContact(0).point,
            collision.collider.transform.position - collision.GetContact(0).point,
            collision.collider);
    }

    public override void AddExplodeOnBgHitProperty()
    {
        this.instaExplodeOnDeadbodyColEnter = true;
    }

    private bool killedAndFlying;
    public UnityEvent[] onKilledEvents;
    internal bool dirtySkipBaseKill;

    /// <summary>
    /// Any Kickable hit is kicked first. The reaction is then chosen in order: hazard, slide (spin
    /// or explode), ground or Kickable contact, or wall. The slide-explode path returns early and
    /// skips the grenade upgrade and the timer reset at the end.
    /// </summary>
    public virtual void DeadbodyCollisionEnter(Vector3 collisionPoint, Vector3 collisionDirection, Collider collider,
        bool skipGroundcheck = false)
    {
        var dsw = DeadbodyCollisionWithStuff(collisionPoint, collisionDirection, collider);

        var hazard = TestForHazard(collider);
        if (hazard)
        {
            hazard.GetBody(this);
        }
        else if (isSlideSpinnable && IsColliderSlide(collider))
        {
            if (GameDataHelper.i.useEnemySpinningAnimation)
            {
                SetDieSpin();
            }
            else
            {
                ExplodeFull();
                return;
            }
        }
        else if (skipGroundcheck || IsGrounded() || dsw)
        {
            if (instaExplodeOnDeadbodyColEnter)
            {
                EnemyExplodeAfterBatHit();
            }
            else if (SetFullBodyBlowOnDeadCollision)
            {
                ExplodeFull();
            }
            else
            {
                SetDieFlyingGroundhit();
            }
        }
        else
        {
            if (instaExplodeOnDeadbodyColEnter)
            {
                EnemyExplodeAfterBatHit();
            }
            else if (SetFullBodyBlowOnDeadCollision)
            {
                ExplodeFull();
            }
            else
            {
                SetDieFlyingWallhit();
                if (materialType == MaterialType.flesh)
                {
                    var nor = collisionDirection;
                    // Wall blood is drawn from the contact point toward the contact point plus the
                    // collision direction and one unit up.
                    StandardsMan.SpawnWallblood(collisionPoint, collisionPoint + nor + Vector3.up,
                        collider.transform.parent);
                }
            }
        }

        // With the GrenadeEnemies upgrade, every dead-body impact that reaches this point spawns
        // an explosion at the body's centre.
        if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.GrenadeEnemies))
        {
            Instantiate(PlayerDataHelper.instance.GetGrenadeEnemyExplosionPrefab(), GetCenterPos(), transform.rotation);
            if (MainPlayer.instance)
            {
                MainPlayer.instance.FlagGrenadeEnemies();
            }
        }

        // Clearing killedAndFlying means only the first impact of a flight runs this method.
        // flyingDeadtimer opens a 0.25 second hazard window in CollisionEnter.
        this.flyingDeadtimer = 0.25f;
        this.killedAndFlying = false;
    }

    private void EnemyExplodeAfterBatHit()
    {
        Instantiate(PlayerDataHelper.instance.GetGrenadeEnemyExplosionPrefab(), GetCenterPos(),
            transform.rotation);
        ExplodeFull();
    }

    /// <summary>
    /// Prefers the head over the billboard. GetBillboardRef uses the opposite order and logs an
    /// error when both are missing.
    /// </summary>
    public Transform GetHeadref()
    {
        if (headRef)
        {
            return headRef;
        }

        if (billboardRef)
        {
            return billboardRef;
        }

        return null;
    }

    internal Transform GetBillboardRef()
    {
        if (billboardRef)
        {
            return billboardRef;
        }
        else if (headRef)
        {
            return headRef;
        }
        else
        {
            Debug.LogError("no billboard ref at " + name);
            return null;
        }
    }

    /// <summary>
    /// The Kickable is taken from the Rigidbody owner when there is one, otherwise from the
    /// collider's own object. Dash-only Kickables are skipped when skipDashables is set. Any found
    /// Kickable receives 66 Standard damage, and it is returned so callers can test its flags.
    /// </summary>
    public Kickable DeadbodyCollisionWithStuff(Vector3 collisionPoint, Vector3 collisionDirection, Collider collider,
        bool skipDashables = false)
    {
        Kickable kicko;
        if (collider.attachedRigidbody != null)
        {
            kicko = collider.attachedRigidbody.gameObject.GetComponent<Kickable>();
        }
        else
        {
            kicko = collider.gameObject.GetComponent<Kickable>();
        }

        if (skipDashables && kicko != null && kicko.kickableByDashOnly)
        {
            return null;
        }

        if (kicko != null)
        {
            kicko.ReceiveKick(66f, transform.position, DamageType.Standard, collisionDirection);
        }

        return kicko;
    }

    internal void SkipStandardBonus()
    {
        this.skipStandardKillbonus = true;
    }

    public bool SkippingStdBonus()
    {
        return skipStandardKillbonus;
    }

    /// <summary>
    /// Grants the Airborne score, suppresses the standard kill bonus, and deals health + 10 as
    /// Push. The lethal hit therefore takes the flying-death branch of SetKilled with strengthRatio
    /// as launch strength.
    /// </summary>
    internal virtual void KillByPlayerVentKick(Vector3 playerPos, Vector3 playerDir, float strengthRatio = 1f)
    {
        this.dirtySlimyKickForce = strengthRatio;
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.Airborne, PlayerCameraControl.GetScorePos(), false);
        this.skipStandardKillbonus = true;
        DoDamage(healthCurrent + 10f, playerPos,
            DamageType.Push, playerDir);
    }

    void ShowFreezeDamageBreak(Vector3 contactPoint)
    {
        for (int i = 0; i < 6; i++)
        {
            PoolManager.CreateElementalAt(contactPoint, PoolManager.ElementType.Ice);
        }
    }

    /// <summary>
    /// Boss cap: a hit between 30 and 100 percent of max health becomes 33.5 percent. A smaller hit
    /// is zeroed once more than 33.5 percent was dealt since the last LateUpdateChar, and hits of
    /// at least max health pass unchanged. With healthMax 100, a 50 hit becomes 33.5, and a 20 hit
    /// after 40 already dealt becomes 0.
    /// </summary>
    public override bool DoDamage(float damageValue, Vector3 contactPoint,
        DamageType damageType, Vector3 hitDirection, CharacterZero attacker = null)
    {
        if (isBoss)
        {
            float percentDamage = damageValue / healthMax;
            var bossMaxDamagePerFrame = healthMax * 0.335f;
            if (percentDamage > 0.3f && percentDamage < 1f)
            {
                damageValue = healthMax * 0.335f;
            }
            else if (percentDamage < 1f && totalDamagePerFrame > bossMaxDamagePerFrame)
            {
                damageValue = 0f;
            }
        }

        bool flagScored = false;
        if (attacker && attacker.isMainPlayer)
        {
            hitByPlayer = true;
            flagScored = true;
        }

        // FatalityKick is made lethal by adding current health.
        if (damageType == DamageType.FatalityKick)
        {
            if (damageValue < healthCurrent)
            {
                damageValue += healthCurrent;
            }
        }
        
        if (GameDataHelper.i.quadDamage)
        {
            Debug.Log("applied quad damage");
            damageValue *= 4f;
        }

        // Invincible characters return false before any flags, sounds or health change.
        if (isInvincible)
        {
            return false;
        }

        var wasAlive = IsAlive();
        if (wasAlive)
        {
            AudioManager.instance.PlayEnemyHit(transform, isDrone);
            if (damageType == DamageType.Freeze)
            {
                ShowFreezeDamageBreak(contactPoint);
            }
        }

        lastHitDirection = hitDirection;
        // One-shot jumping kills replace the value with health + 1, discarding the scaling applied
        // above.
        if (isJumpingFlag)
        {
            if (oneShotKillIfJumping)
            {
                damageValue = healthCurrent + 1f;
            }
            else
            {
                damageValue *= 3f;
            }
        }

        if (PlayerDataHelper.instance.GetCriticalChance())
        {
            damageValue *= GameDataHelper.i.criticalDamageMultiplier;
            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.Critical);
        }

        // A headshot needs the contact within 0.55 of the head and a hit direction aligned with
        // the contact-to-head direction (dot above 0.6, or 0.95 for StandardNoHeadshot). Push,
        // FatalityKick and Acid never count.
        if (headRef && damageType != DamageType.Push && damageType != DamageType.FatalityKick &&
            damageType != DamageType.Acid)
        {
            var v = (headRef.position - contactPoint).normalized;
            var dot = Vector3.Dot(v, hitDirection);
            var dist = Vector3.Distance(headRef.position, contactPoint);
            float highDotReq = 0.6f;
            bool isHeadshotComplain = false;
            bool shouldSuccessfulContact = false;
            // Only StandardNoHeadshot hits on a live target can become dodge candidates. A
            // qualifying hit is one when the pelderen.Utils.Random draw is below 0.5.
            if (damageType == DamageType.StandardNoHeadshot)
            {
                highDotReq = 0.95f;
                if (wasAlive)
                {
                    shouldSuccessfulContact = true;
                }
            }

            var possibleHeadshotValue = dist < 0.55f && dot > highDotReq;
            if (possibleHeadshotValue && shouldSuccessfulContact)
            {
                if (pelderen.Utils.Random(0f, 1f) < 0.5f)
                {
                    isHeadshotComplain = true;
                }
            }

            // A dodge replaces the hit entirely: no damage, no stagger, and false is returned.
            if (isHeadshotComplain && this.MayDodgeBullets())
            {
                possibleHeadshotValue = false;
                DoBulletDodge();
                return false;
            }

            // BottleHeadshot counts as a headshot regardless of geometry, but only when headRef is
            // set.
            if (possibleHeadshotValue || damageType == DamageType.BottleHeadshot)
            {
                washeadshotRegisteredOnLoop = true;
                damageValue *= GameDataHelper.i.headshotDamageMultiplier;
            }
        }

        if (nutRef && damageType != DamageType.FatalityKick && damageType != DamageType.Acid)
        {
            var v = (nutRef.position - contactPoint).normalized;
            var dot = Vector3.Dot(v, hitDirection);
            // A nutshot needs the contact within 0.65 of nutRef and dot above 0.92, and it triples
            // the damage.
            var possibleNutShotValue = Vector3.Distance(nutRef.position, contactPoint) < 0.65f && dot > 0.92f;
            Debug.DrawLine(nutRef.transform.position, contactPoint, Color.red);
            if (!(damageType == DamageType.Push) && possibleNutShotValue)
            {
                wasnutshotRegisteredOnLoop = true;
                damageValue *= 3f;
                if (!nutshotRegisteredOnce)
                {
                    nutshotRegisteredOnce = true;
                    GameDataHelper.FlagAchievCount(22);
                    GameDataHelper.FlagAchievCount(41);
                }
            }
        }

        // Each hit that gets this far sets a 0.325 second stagger when staggerTimeOnHit is set.
        if (staggerTimeOnHit)
        {
            staggerInterval = 0.325f;
        }

        if (!isInstaKilledOnFreeze)
        {
            // Freezable targets are frozen instead of damaged, and the method returns before
            // health changes.
            if (damageType == DamageType.Freeze && isFreezeAble)
            {
                FreezeMeeee();
                return true;
            }

            if (damageType == DamageType.Freeze)
            {
                ShowFreezeDamageBreak(contactPoint);
            }
        }

        healthCurrent -= damageValue;
        totalDamagePerFrame += damageValue;
        // A corpse that has been dead for more than 1.75 seconds blows apart when either the
        // GoreLovers upgrade is owned and health drops below half of max, or
        // blowDeadCorpsesByStandardHit is set and health drops below 0.1.
        if ((!wasAlive && healthCurrent < healthMax * 0.5f &&
             PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.GoreLovers) &&
             deadTime > 1.75f) ||
            (!wasAlive && healthCurrent < 0.1f && GameDataHelper.i.blowDeadCorpsesByStandardHit && deadTime > 1.75f))
        {
            if (explodLock)
            {
                return true;
            }
            explodLock = true;
            if (fullExplosionEffect)
            {
                var bbl = Instantiate(fullExplosionEffect, GetHeadref().position, GetHeadref().rotation, transform.parent);
                var allExp = bbl.GetComponentsInChildren<RigidbodyExplosion>();
                Destroy(bbl, 5f);
            }

            // Destroy takes effect at the end of the frame, so GetCenterPos still reads a valid
            // transform just after it.
            Destroy(this.gameObject);
            Vector3 newPos = GetCenterPos();
            ScoreSystem.GrantScore(ScoreSystem.ScoreType.GoreLovers, newPos, false);
            return true;
        }

        // Hits on an already dead body also reach SetKilled, which does nothing when wasAlive is
        // false.
        if (healthCurrent <= 0f)
        {
            if (flagScored)
            {
                killedByPlayer = true;
            }

            SetKilled(damageType, contactPoint, hitDirection, damageValue, wasAlive);
            return true;
        }
        else
        {
            // A surviving hit plays the stagger only while staggerInterval is positive.
            if (staggerInterval > 0f)
            {
                SetStaggered();
            }
        }

        return true;
    }

    internal virtual void DoBulletDodge()
    {
    }

    internal virtual bool MayDodgeBullets()
    {
        return IsAlive();
    }

    /// <summary>
    /// Only acts when the target was alive. killedByFatalityOnly targets hit by anything but
    /// FatalityKick go into finish-him mode. Otherwise a death type is chosen: freeze, frozen
    /// shatter, full explosion, chest blow, shotgun alt, sword variants, flying, headshot, nutshot
    /// or standard. Each choice grants its score.
    /// </summary>
    public virtual void SetKilled(DamageType damageType, Vector3 contactPoint, Vector3 hitDirection,
        float damageValue, bool wasAlive)
    {
        bool scored = false;
        if (wasAlive)
        {
            if (!killedByFatalityOnly || damageType == DamageType.FatalityKick)
            {
                if (damageType == DamageType.Freeze && isFreezeAble)
                {
                    FreezeMeeee();
                    return;
                }

                if (damageType == DamageType.Freeze)
                {
                    ShowFreezeDamageBreak(contactPoint);
                }

                // A character that is already frozen shatters instead of playing any other death.
                if (isFrozen)
                {
                    GetKilled(DeathType.FreezeBroken);
                    return;
                }

                DeathType outputChosenDeath = DeathType.standard;
                bool desiredExplode = false;
                bool flyingForce = false;
                // A rifle body shot of more than 8 damage explodes when the random draw is above
                // 0.5. A rifle hit with a direction longer than 16 flies when the draw is above
                // 0.25.
                if (damageType == DamageType.AssaultRifle && !washeadshotRegisteredOnLoop &&
                    !wasnutshotRegisteredOnLoop && damageValue > 8f)
                {
                    desiredExplode = pelderen.Utils.Random(0f, 1f) > 0.5f;
                }

                if (damageType == DamageType.AssaultRifle && !washeadshotRegisteredOnLoop &&
                    !wasnutshotRegisteredOnLoop && hitDirection.magnitude > 16f)
                {
                    flyingForce = pelderen.Utils.Random(0f, 1f) > 0.25f;
                }

                // A full explosion needs an explosion-type hit that brought the per-frame total to
                // at least 3.5 with a prefab present, or the rifle roll above.
                if ((fullExplosionEffect && ((damageType == DamageType.Explosion) ||
                                             (damageType == DamageType.ShotgunExplosion)) &&
                     totalDamagePerFrame >= DAMAGE_PER_FRAME_TO_BLOW) || desiredExplode)
                {
                    Vector3 newPos = GetCenterPos();
                    if (fullExplosionEffect)
                    {
                        if (headRef)
                        {
                            newPos = headRef.transform.position;
                        }

                        var bbl = Instantiate(fullExplosionEffect, newPos, billboardRef.transform.rotation,
                            transform.parent);
                        var allExp = bbl.GetComponentsInChildren<RigidbodyExplosion>();
                        // Each RigidbodyExplosion in the effect is pushed along the hit direction,
                        // scaled by the damage value.
                        foreach (RigidbodyExplosion expl in allExp)
                        {
                            expl.ExplodeFrom(hitDirection.normalized * damageValue);
                        }

                        Destroy(bbl, 5f);
                    }

                    Destroy(this.gameObject);

                    if (damageType == DamageType.ShotgunExplosion)
                    {
                        Vector3 blePos = GetCenterPos();
                        if (headRef)
                        {
                            blePos = headRef.transform.position;
                        }

                        if (!scored)
                        {
                            ScoreSystem.GrantScore(ScoreSystem.ScoreType.BoomStick, blePos, false);
                        }
                    }
                    else
                    {
                        if (!scored)
                        {
                            if (laserBonusCandidate)
                            {
                                ScoreSystem.GrantScore(ScoreSystem.ScoreType.RestInPieceLaserBonus, GetCenterPos(),
                                    false);
                            }
                            else
                            {
                                ScoreSystem.GrantScore(ScoreSystem.ScoreType.RestInPieces, GetCenterPos(), false);
                            }
                        }
                    }

                    // noData matches no branch in GetKilled, so no death hook plays on the
                    // destroyed object. GetKilled still sends death audio, score and the kill
                    // events.
                    GetKilled(DeathType.noData);
                    SetDead();
                    return;
                }

                if ((damageType == DamageType.AssaultRifle || damageType == DamageType.Shotgun) &&
                    this.wasChestshotRegisteredOnLoop && pelderen.Utils.Random(0f, 1f) >= 0.5f)
                {
                    outputChosenDeath = DeathType.chestBlow;
                    if (!scored)
                    {
                        ScoreSystem.GrantScore(ScoreSystem.ScoreType.Default, contactPoint, false);
                    }
                }
                else if (damageType == DamageType.Shotgun && u.Range(0f, 1f) > 0.5f)
                {
                    outputChosenDeath = DeathType.shotgunAlt;
                    if (!scored)
                    {
                        GrantStandardKillScore(GetCenterPos());
                    }
                }
                else if (damageType == DamageType.Sword)
                {
                    outputChosenDeath = DeathType.swordCut;
                    if (!scored)
                    {
                        ScoreSystem.GrantScore(ScoreSystem.ScoreType.Sayonara, PlayerCameraControl.GetScorePos(),
                            false);
                    }
                }
                else if (damageType == DamageType.SwordLeft && !washeadshotRegisteredOnLoop)
                {
                    outputChosenDeath = DeathType.swordCutLeft;
                    if (!scored)
                    {
                        ScoreSystem.GrantScore(ScoreSystem.ScoreType.Sayonara, PlayerCameraControl.GetScorePos(),
                            false);
                    }
                }
                else if (damageType == DamageType.SwordHorizontal)
                {
                    if (washeadshotRegisteredOnLoop)
                    {
                        outputChosenDeath = DeathType.swordHorizontalHeadshot;
                    }
                    else
                    {
                        outputChosenDeath = DeathType.swordHorizontalChest;
                        var expPos = transform.rotation;
                        if (headRef)
                        {
                            expPos = headRef.transform.rotation;
                        }
                        else
                        {
                            expPos = billboardRef.rotation;
                        }

                        if (chestExplosionEffect)
                        {
                            Instantiate(chestExplosionEffect, transform.position, expPos, this.transform.parent);
                        }

                        Vector3 desiredMove = hitDirection.normalized * 12f;
                        desiredMove.y = 1.5f;
                        SetForceVector(desiredMove);
                        SetPosition(transform.position + Vector3.up * 0.25f);
                    }

                    if (!scored)
                    {
                        ScoreSystem.GrantScore(ScoreSystem.ScoreType.Sayonara, PlayerCameraControl.GetScorePos(),
                            false);
                    }
                }
                else
                {
                    // Flying deaths cover the rifle fling roll, non-headshot explosion, push or
                    // shotgun hits, jumping targets and fatality kicks. Shotgun hits and jumping
                    // targets hit by anything other than Push get chestFlying.
                    if (flyingForce
                        || (!washeadshotRegisteredOnLoop && ((damageType == DamageType.Explosion) ||
                                                             (damageType == DamageType.ShotgunExplosion) ||
                                                             (damageType == DamageType.Push) ||
                                                             (damageType == DamageType.Shotgun)))
                        || isJumpingFlag
                        || damageType == DamageType.FatalityKick)
                    {
                        outputChosenDeath = DeathType.flying;
                        if (damageType == DamageType.Shotgun || (isJumpingFlag && damageType != DamageType.Push))
                        {
                            outputChosenDeath = DeathType.chestFlying;
                        }

                        if (damageType != DamageType.FatalityKick && !skipStandardKillbonus && !scored)
                        {
                            // The standard score for flying deaths is placed above the body and 4
                            // units along the camera's forward.
                            GrantStandardKillScore(GetCenterPos() + Vector3.up * 0.35f +
                                                   PlayerCameraControl.instance.transform.forward * 4f);
                        }

                        // SetDieFlyingForce calls GetKilled itself, hence the early return.
                        SetDieFlyingForce(hitDirection, outputChosenDeath);
                        return;
                    }

                    // washeadshotRegisteredOnLoop is only set inside DoDamage's headRef check, so
                    // headRef is present in this branch.
                    if (washeadshotRegisteredOnLoop)
                    {
                        outputChosenDeath = DeathType.headshot;

                        for (int i = 0; i < numMetalParticlesOnHeadshot; i++)
                        {
                            var randPos = u.RandomVec3(0.2f);
                            var pRef = headRef.transform.position + randPos;
                            PoolManager.CreateElementalAt(pRef, PoolManager.ElementType.Steel);
                        }

                        if (headshotEffect)
                        {
                            var headshotObject = Instantiate(headshotEffect,
                                headRef.transform.position, headRef.transform.rotation, this.transform.parent);
                            Destroy(headshotObject, 5f);
                        }

                        if (damageType == DamageType.BottleHeadshot)
                        {
                            if (!scored)
                            {
                                ScoreSystem.GrantScore(ScoreSystem.ScoreType.BottleKill, GetCenterPos(), false);
                            }

                            outputChosenDeath = DeathType.headshotByBottle;
                        }
                        else
                        {
                            if (!scored)
                            {
                                ScoreSystem.GrantScore(ScoreSystem.ScoreType.Headshot, GetCenterPos(), false);
                            }
                        }
                    }
                    else if (wasnutshotRegisteredOnLoop)
                    {
                        outputChosenDeath = DeathType.nutshot;
                        if (!scored)
                        {
                            ScoreSystem.GrantScore(ScoreSystem.ScoreType.NutCrusher, GetCenterPos(), false);
                        }
                    }
                    else if (damageType == DamageType.Sword)
                    {
                        if (!scored)
                        {
                            ScoreSystem.GrantScore(ScoreSystem.ScoreType.Sayonara, PlayerCameraControl.GetScorePos(),
                                false);
                        }
                    }
                    else
                    {
                        if (!scored)
                        {
                            GrantStandardKillScore(GetCenterPos());
                        }
                    }
                }

                GetKilled(outputChosenDeath);
            }
            else
            {
                if (wasAlive)
                {
                    EnterOnFinishHimMode();
                }
            }
        }
    }

    /// <summary>
    /// Horizontal launch is 32 times the kick force. With force exactly 1, y is replaced by 1.5:
    /// direction (1,0,0) gives (32,1.5,0). Any other force adds 1.5 to the scaled y. The body is
    /// lifted 0.25 before dying.
    /// </summary>
    internal void SetDieFlyingForce(Vector3 hitDirection, DeathType killcode)
    {
        Vector3 desiredMove = hitDirection.normalized * 32f * dirtySlimyKickForce;
        if (dirtySlimyKickForce == 1f)
        {
            desiredMove.y = 1.5f * dirtySlimyKickForce;
        }
        else
        {
            desiredMove.y += 1.5f;
        }

        SetForceVector(desiredMove);
        SetPosition(transform.position + Vector3.up * 0.25f);
        GetKilled(killcode);
    }

    /// <summary>
    /// Revives the character at BossLifeBar.MinBossHealthOnFinishHim health and sets the flag that
    /// makes OnFinishMode true.
    /// </summary>
    internal virtual void EnterOnFinishHimMode()
    {
        SetAlive();
        healthCurrent = BossLifeBar.MinBossHealthOnFinishHim;
        this.dumbFinishModeFlag = true;
    }

    internal void EnableDumbFinishModeFlag()
    {
        this.dumbFinishModeFlag = true;
    }

    public override bool OnFinishMode()
    {
        return base.OnFinishMode() || dumbFinishModeFlag;
    }

    /// <summary>
    /// Deals half of max health, or 10 for bosses. Drones take 1 when max health is at least 4 (a
    /// drone with max 3 takes 1.5). Drones start a 1 second timer that rearms the damage; other
    /// characters take it only once.
    /// </summary>
    internal void ApplyToxicMasculinityDamage()
    {
        if (!imuneToToxicMasculinity && !tookToxicMasculinityDamage)
        {
            var dmg = healthMax * 0.5f;
            if (isBoss)
            {
                dmg = 10f;
            }

            tookToxicMasculinityDamage = true;
            if (isDrone)
            {
                if (healthMax >= 4f)
                {
                    dmg = 1f;
                }

                toxicTimer = 1f;
            }

            DoDamage(dmg, GetCenterPos(), DamageType.Acid, Vector3.up);
        }
    }

    bool tookToxicMasculinityDamage;
    float toxicTimer;
    private Kickable kickableC;
    public System.Action CharacterTouchedGround;
    internal Collider lastIsGroundedCollider;
    private bool centerRefBoot;
    private bool isDieSpinning;

    /// <summary>
    /// Lets a drone take the toxic damage again once its 1 second timer runs out.
    /// </summary>
    private void UpdateToxic()
    {
        if (toxicTimer > 0f)
        {
            toxicTimer -= Time.deltaTime;
            if (toxicTimer <= 0f)
            {
                tookToxicMasculinityDamage = false;
            }
        }
    }

    /// <summary>
    /// Drones score DroneKilled and others Default. The skip flag set afterwards keeps later calls
    /// from scoring again.
    /// </summary>
    public virtual void GrantStandardKillScore(Vector3 pos)
    {
        if (SkippingStdBonus())
        {
            return;
        }

        if (isDrone)
        {
            ScoreSystem.GrantScore(ScoreSystem.ScoreType.DroneKilled, pos, false);
        }
        else
        {
            ScoreSystem.GrantScore(ScoreSystem.ScoreType.Default, pos, false);
        }

        SkipStandardBonus();
    }

    /// <summary>
    /// Disables any EnemyController and stops all movement. The Kickable is added once and wired to
    /// ReceiveKick; later freezes reuse and re-enable it.
    /// </summary>
    public virtual void FreezeMeeee()
    {
        if (isFrozen)
        {
            return;
        }

        if (!IsAlive())
        {
            return;
        }

        var e = GetComponent<EnemyController>();
        if (e)
        {
            e.enabled = false;
        }

        ScoreSystem.GrantScore(ScoreSystem.ScoreType.Frostpunk, GetCenterPos(), false);
        isFrozen = true;
        desiredWalkDirection = Vector3.zero;
        SetForceVector(Vector3.zero);
        if (!kickableC)
        {
            kickableC = gameObject.AddComponent<Kickable>();
            kickableC.wasKickedCall += ReceiveKick;
        }

        kickableC.enabled = true;
        kickableC.kickableByDashOnly = false;
        kickableC.isFrozen = true;
    }

    /// <summary>
    /// A kick on a frozen target deals a third of max health. With healthMax 9 it deals about 3;
    /// the target survives, thaws, bursts ice, takes a kick stun and disables the Kickable. A
    /// lethal kick instead reaches SetKilled while still frozen and shatters. Always returns 1.
    /// </summary>
    public virtual int ReceiveKick(float damageValue, Vector3 contactPoint, DamageType damageType,
        Vector3 hitDirection)
    {
        if (!isInstaKilledOnFreeze && isFrozen)
        {
            damageValue = healthMax * 0.3333f;
        }

        DoDamage(damageValue, contactPoint, damageType, hitDirection);

        if (!isInstaKilledOnFreeze && isFrozen && IsAlive())
        {
            var e = GetComponent<EnemyController>();
            if (e)
            {
                e.enabled = true;
            }

            isFrozen = false;
            BlowUpAsFrozenNotDead();
            HitByPlayerKick(contactPoint, hitDirection);
            kickableC.enabled = false;
        }

        return 1;
    }

    /// <summary>
    /// Landing stagger lasts 0.45 seconds, and CharacterTouchedGround subscribers are notified.
    /// </summary>
    public void SetTouchGroundStagger()
    {
        staggerInterval = 0.45f;
        if (CharacterTouchedGround != null)
        {
            CharacterTouchedGround();
        }
    }

    public void JustAddStaggerTime(float staggTime = 0.45f)
    {
        this.staggerInterval = staggTime;
    }

    public bool IsGrounded(bool debug = false)
    {
        if (!_shouldCheckGround)
        {
            return _isGrounded;
        }

        _shouldCheckGround = false;
        return _isGrounded = IsGroundedCheck(debug);
    }

    /// <summary>
    /// The ray starts at the controller centre and reaches half its height plus 0.125 plus the skin
    /// width; height 2 and skin 0.08 give 1.205. Without a controller it starts at the transform
    /// and reaches 1.1.
    /// </summary>
    internal virtual bool IsGroundedCheck(bool debug = false)
    {
        Vector3 pos = transform.position;
        float radius = 1.1f;
        if (characterController)
        {
            pos = transform.position + characterController.center;
            radius = characterController.height * 0.5f;
            radius += 0.125f + characterController.skinWidth;
        }

        RaycastHit hit;
        if (debug)
        {
            if (Physics.Raycast(pos, Vector3.down, out hit, radius, LayerData.instance.defaultMask))
            {
                Debug.DrawLine(transform.position, hit.point, Color.red, 5f);
            }
            else
            {
                Debug.DrawLine(pos, pos + Vector3.down * radius, Color.magenta, 5f);
            }
        }
        Debug.DrawLine(pos, pos + Vector3.down * radius, Color.green);

        var hasHit = Physics.Raycast(pos, Vector3.down, out hit, radius, LayerData.instance.defaultMask);
        if (hasHit)
        {
            lastIsGroundedCollider = hit.collider;
            bool wasPreviouslyOnSlide = isOnSlide;
            isOnSlide = IsColliderSlide(hit.collider);
            slideNormal = hit.normal;
            // On a slide, forceVector becomes the horizontal part of the surface normal, the
            // downhill direction. It is tilted down and scaled by slideCharge below.
            if (isOnSlide)
            {
                forceVector = slideNormal;
                forceVector.y = 0f;
                forceVector.Normalize();
                if (!wasPreviouslyOnSlide)
                {
                    ResetSlideCharge();
                }
                else
                {
                    // Charge growth rate and cap rise with the fastSlideBoostRatio setting and
                    // with input along the slope. With boost ratio 0 and input fully downhill,
                    // basicSpeed is 2.5, the cap is 30, and charge grows 3.75 per second, four
                    // times that with the FastSlide upgrade.
                    var basicSpeed = 2f;
                    basicSpeed += GameDataHelper.i.fastSlideBoostRatio * 0.35f;
                    float boostMultiplier = 1f;
                    if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.FastSlide))
                    {
                        boostMultiplier = 4f;
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.FastSlide);
                    }

                    var dot = Vector3.Dot(forceVector, rawInputVector.normalized);
                    if (dot < 0f)
                    {
                        dot = 0f;
                    }

                    basicSpeed += dot * 0.5f;
                    var maxSlideSpeed = 12f * basicSpeed;

                    var addedIncreaseRatio = 3f * (basicSpeed * 0.5f);
                    slideCharge += Time.deltaTime * addedIncreaseRatio * boostMultiplier;
                    slideCharge = Mathf.Clamp(slideCharge, 1f, maxSlideSpeed);
                }

                forceVector = (forceVector + Vector3.down).normalized;
                forceVector *= slideCharge;
                Debug.DrawLine(hit.point, hit.point + hit.normal * 2f, Color.yellow, 1f);
            }
        }

        // When the ray misses, a controller character falls back to the grounded state recorded
        // after its last Move.
        if (!hasHit && characterController)
        {
            return characterControllerIsGrounded;
        }

        return hasHit;
    }

    public bool IsColliderSlide(Collider c)
    {
        return c.tag == "funslide";
    }

    /// <summary>
    /// Casts one unit further than the ground check and places the transform half the controller
    /// height above the hit point.
    /// </summary>
    internal virtual void SetGrounded()
    {
        Vector3 pos = transform.position;
        float radius = 1.1f;
        if (characterController)
        {
            pos = transform.position + characterController.center;
            radius = characterController.height * 0.5f;
            radius += 0.05f + characterController.skinWidth;
        }

        radius += 1f;
        RaycastHit hit;
        if (Physics.Raycast(pos, Vector3.down, out hit, radius, LayerData.instance.defaultMask))
        {
            Vector3 desiredPos =
                hit.point + Vector3.up * characterController.height * 0.5f;
            SetPosition(desiredPos);
        }
    }

    /// <summary>
    /// Revives at full health.
    /// </summary>
    public void Ressurrect()
    {
        SetAlive();
        healthCurrent = healthMax;
    }

    public void DebugBreakLazy()
    {
        Debug.Log("BREAK");
        Debug.Break();
    }

    /// <summary>
    /// Only a live character is processed: kill events run, it is marked dead, death audio plays,
    /// and BaseKill is scored unless dirtySkipBaseKill is set. The kill code then selects the death
    /// hook; codes without a branch, such as grinder, shock and noData, get none.
    /// </summary>
    internal override void GetKilled(DeathType killcode = DeathType.standard)
    {
        Debug.Log("enemy "+this+" is killed " + killcode);
        if (IsAlive())
        {
            foreach (var a in onKilledEvents)
            {
                a.Invoke();
            }
            SetDead();
            desiredWalkDirection = Vector3.zero;
            AudioManager.instance.PlayEnemyDeath(transform, isDrone);
            if (!dirtySkipBaseKill)
            {
                ScoreSystem.GrantScore(ScoreSystem.ScoreType.BaseKill, PlayerCameraControl.GetScorePos(), false);
            }

            if (grantsMultiKill)
            {
                MainPlayer.instance.KillMadeOn(this);
            }

            if (killcode == DeathType.standard)
            {
                SetDie();
            }
            else if (killcode == DeathType.flying || killcode == DeathType.chestFlying)
            {
                SetDieFlying(killcode == DeathType.chestFlying);
            }
            else if (killcode == DeathType.headshot)
            {
                SetDieHeatshot(0);
            }
            else if (killcode == DeathType.headshotByBottle)
            {
                SetDieHeatshot(2);
            }
            else if (killcode == DeathType.nutshot)
            {
                SetDieNutshot();
            }
            else if (killcode == DeathType.FreezeBroken)
            {
                BlowUpAsFrozen();
            }
            else if (killcode == DeathType.shotgunAlt)
            {
                SetDieShotgunAlt();
            }
            else if (killcode == DeathType.swordCut || killcode == DeathType.swordCutLeft)
            {
                SetDieSwordChop(killcode == DeathType.swordCutLeft);
            }
            else if (killcode == DeathType.swordHorizontalHeadshot)
            {
                Instantiate(this.decapitationEffect, GetHeadref().position, GetHeadref().rotation,
                    this.transform.parent);
                SetDieHeatshot(1);
            }
            else if (killcode == DeathType.swordHorizontalChest)
            {
                SetDieFlying(true);
            }
            else if (killcode == DeathType.chestBlow)
            {
                SetDieChestBlow();
            }
        }
    }

    /// <summary>
    /// Grants the KickSomeIce score ahead of the camera, spawns the explosion at the head, and for
    /// controller characters scatters 150 ice-blood particles over the controller.
    /// </summary>
    public virtual void BlowUpAsFrozen()
    {
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.KickSomeIce,
            GetCenterPos() + PlayerCameraControl.instance.transform.forward * 2f, false);
        Debug.Log("blow up as frozen");
        Destroy(this.gameObject);
        var eff = Instantiate(fullExplosionEffect, GetHeadref().position, GetHeadref().rotation,
            this.transform.parent);
        Destroy(eff, 5f);

        if (characterController)
        {
            for (int i = 0; i < 150; i++)
            {
                PoolManager.CreateElementalAtRandomCCPos(this.characterController, PoolManager.ElementType.IceBlood);
            }
        }
    }

    /// <summary>
    /// Ice burst used when a frozen character is kicked but survives.
    /// </summary>
    public virtual void BlowUpAsFrozenNotDead()
    {
        if (characterController)
        {
            for (int i = 0; i < 150; i++)
            {
                PoolManager.CreateElementalAtRandomCCPos(this.characterController, PoolManager.ElementType.Ice);
            }
        }
    }

    /// <summary>
    /// The capsule centre is read only on the first call. Later changes to the capsule are not
    /// seen, and characters without a capsule use their transform position.
    /// </summary>
    public override Vector3 GetCenterPos()
    {
        if (!centerRefBoot)
        {
            var cap = GetComponent<CapsuleCollider>();
            if (cap)
            {
                centerOffset = cap.center;
            }

            centerRefBoot = true;
        }

        return transform.position + this.centerOffset;
    }

    /// <summary>
    /// Rigidbody characters report their velocity; controller characters report forceVector.
    /// </summary>
    public Vector3 GetForceVector()
    {
        if (usesRigidbody)
        {
            return rigidbody.velocity;
        }
        else
        {
            return forceVector;
        }
    }

    /// <summary>
    /// Controller jumps set forceVector.y and, when grounded, lift the body 0.25. That is more than
    /// the ground ray's 0.125 margin, so the next ground check can miss and gravity applies instead
    /// of the grounded reset of forceVector.y.
    /// </summary>
    internal void Jump(float ratio = 1f)
    {
        var grounded = IsGrounded();
        if (usesRigidbody)
        {
            var vel = rigidbody.velocity;
            vel.y = 10f * ratio;
            rigidbody.velocity = vel;
        }
        else
        {
            forceVector.y = jumpForce * ratio;
            if (grounded)
            {
                var pos = transform.position;
                pos.y += 0.25f;
                SetPosition(pos);
            }
        }

        SetJump();
    }

    /// <summary>
    /// Nudges the body forward and up, then replaces the whole forceVector with a forward push of 2
    /// and an upward push of 0.75 * jumpForce * ratio.
    /// </summary>
    internal void JumpToForward(float ratio = 1f)
    {
        if (usesRigidbody)
        {
            var vel = rigidbody.velocity;
            vel.y = 10f * ratio;
            rigidbody.velocity = vel;
        }

        var pos = transform.position;
        pos += transform.forward * 0.12f;
        pos.y += 0.125f;
        SetPosition(pos);
        SetJump();
        var vForce = transform.forward * 2f;
        vForce.y = jumpForce * ratio * 0.75f;
        SetForceVector(vForce);
    }

    /// <summary>
    /// With decreaseForceVector, the horizontal force is halved and the vertical force kept. An
    /// enabled CharacterController is switched off around the teleport so the new position is not
    /// overridden.
    /// </summary>
    internal void SetPosition(Vector3 newPos, bool decreaseForceVector = false)
    {
        if (decreaseForceVector)
        {
            var keepY = forceVector.y;
            forceVector *= 0.5f;
            forceVector.y = keepY;
            SetForceVector(forceVector);
        }

        if (characterController)
        {
            var wasCharControllerEnabled = this.characterController.enabled;
            if (wasCharControllerEnabled)
            {
                EnableCharacterController(false);
            }

            transform.position = newPos;
            if (wasCharControllerEnabled)
            {
                EnableCharacterController(true);
            }
        }
        else
        {
            transform.position = newPos;
        }
    }

    public void SetRawInputVector(Vector3 newRawInput)
    {
        rawInputVector = newRawInput;
    }

    public void AddForceVector(Vector3 newForce)
    {
        forceVector += newForce;
    }

    public void SetForceVector(Vector3 newForce)
    {
        forceVector = newForce;
    }

    public void SetExtraForceVector(Vector3 newForce)
    {
        forceExtraVector = newForce;
    }

    public void AddExtraForceVector(Vector3 newForce)
    {
        forceExtraVector += newForce;
    }

    internal void SetDesiredWalkDirection(Vector3 newDir)
    {
        if (!IsAlive())
        {
            return;
        }

        desiredWalkDirection = newDir;
    }

    /// <summary>
    /// Clears all force and input vectors, resets slide charge to 1 and removes the mud slowdown.
    /// </summary>
    internal virtual void ResetMomentum()
    {
        SetExtraForceVector(Vector3.zero);
        SetForceVector(Vector3.zero);
        SetRawInputVector(Vector3.zero);
        ResetSlideCharge();
        mudRatio = 1f;
    }

    internal virtual void AimAt(Vector3 aimPos)
    {
    }

    internal virtual void Attack(CharacterBasic currentTarget, bool triggerDown = false)
    {
    }

    public float GetCurrentStaggerTime()
    {
        return staggerInterval;
    }

    /// <summary>
    /// True during either a hit stagger or a kick stun.
    /// </summary>
    public virtual bool IsOnStagger()
    {
        return staggerInterval > 0f || kickStunTime > 0f;
    }

    /// <summary>
    /// The animation and behaviour hooks below are empty here and are called by the movement and
    /// death code above.
    /// </summary>
    internal virtual void SetAttack()
    {
    }

    internal virtual void SetIddle()
    {
    }

    internal virtual void SetWalk()
    {
    }

    internal virtual void SetJump()
    {
    }

    internal virtual void SetStaggered()
    {
    }

    internal virtual void ResetStagger()
    {
        staggerInterval = 0f;
        kickStunTime = 0f;
    }

    internal virtual void SetReact()
    {
    }

    internal virtual void SetDie()
    {
    }

    internal virtual void SetDieHeatshot(int headcode = 0)
    {
    }

    public virtual void SetAniTrigger(string trigger)
    {
    }

    public virtual void ResetAniTrigger()
    {
    }

    internal virtual void SetDieNutshot()
    {
    }

    internal virtual void SetDieShotgunAlt()
    {
    }

    public virtual void SetDieSwordChop(bool leftcut = false)
    {
    }

    public virtual void SetDieChestBlow()
    {
    }

    /// <summary>
    /// Marks the body as flying so its next collision goes to DeadbodyCollisionEnter.
    /// </summary>
    internal virtual void SetDieFlying(bool openChest = false)
    {
        this.killedAndFlying = true;
    }

    internal virtual void SetDieFlyingWallhit()
    {
    }

    internal virtual void SetDieFlyingGroundhit()
    {
    }

    /// <summary>
    /// Starts the spin check in Update, which explodes the body once it stops moving.
    /// </summary>
    internal virtual void SetDieSpin()
    {
        this.isDieSpinning = true;
    }

    internal virtual void PlayJumpTouchGround()
    {
    }

    internal virtual void DashFinishReceived()
    {
    }

    /// <summary>
    /// Hides the whole character object.
    /// </summary>
    public virtual void GrabbedOnFinish()
    {
        gameObject.SetActive(false);
    }
}
