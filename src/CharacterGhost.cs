/*
 * Drives a ghost enemy that switches between a ranged attack, close-range melee strikes and a
 * timed retreat. UpdateChar is the state loop: while isAttacking it keeps the shoot trigger set,
 * and it melees when the target is within 2 units. StopAttackAnimation ends the attack and opens
 * an exit window. When that window runs out, a tutorial ghost goes back to attacking and any other
 * ghost calls Disappear. Bullets that ricochet off the ghost stagger it through RicochetMade. The
 * ded flag is shared by the death, damage and disappear paths and makes the delayed Invoke
 * callbacks do nothing once the ghost is killed or kicked.
 */
using FMODUnity;
using UnityEngine;
using pelderen;

public class CharacterGhost : CharacterArmedShooter
{
    /// <summary>
    /// -1 means no attack has been chosen yet; ForceAttack then picks a random start and afterwards
    /// alternates between 0 and 1.
    /// </summary>
    private int nextAttackIndex = -1;
    private bool lastAttackInput;
    private Vector3 localWepPos;
    public ParticleSystem attackBladesEffect;
    public ParticleSystem[] attackBladesMeleeEffect;
    public WeaponBase meleeWeapon;
    /// <summary>
    /// Counts down from 1 second after each melee strike and pauses the exit-window countdown while
    /// it runs.
    /// </summary>
    private float meleeAttackTimer;

    private Vector3 weaponPos2Offset = Vector3.down * 0f;
    public bool isTutorialGhost;
    /// <summary>
    /// Capped by MeleeAttackCondition: once it exceeds 33, no more melee strikes happen, so at most
    /// 34 occur. Only a tutorial ghost resets it to 0.
    /// </summary>
    private int meleeAttacksMade;
    public bool doMeleeAttacks = true;
    public float staggTimeWhenDefendingBullets = 0.75f;
    private bool isAttacking;
    /// <summary>
    /// Seconds left before the ghost leaves after an attack. StopAttackAnimation sets it to 0.0275,
    /// 0.5 or 3 depending on the ghost type.
    /// </summary>
    private float timeWindowToExit;
    public Transform ricochetFlagger;

    public override void StartChar()
    {
        base.StartChar();
        // Stores the weapon's rest position so ForceAttack can put the weapon back to it or offset
        // from it.
        this.localWepPos = this.currentWeapon.transform.localPosition;
        // RicochetMade runs whenever a bullet bounces off this object's RicocheteableObject.
        GetComponent<RicocheteableObject>().RicochetMade += RicochetMade;
    }

    internal override void SetAttack()
    {
        base.SetAttack();
        attackBladesEffect.Play();
        isAttacking = true;
        // The ricochet flagger stays active for the whole attack. StopAttackAnimation turns it off
        // again, except for tutorial ghosts.
        ricochetFlagger.gameObject.SetActive(true);
    }

    public override void UpdateChar()
    {
        // The stagger timer counts down before the base update runs, so the base logic sees the
        // already-reduced value this frame.
        if (this.staggLv2 > 0f)
        {
            this.staggLv2 -= Time.deltaTime;
        }
        base.UpdateChar();
        if (!IsAlive())
        {
            return;
        }
        if (isAttacking)
        {
            // The shoot trigger is set again every frame while attacking, so the shoot animation
            // stays requested until StopAttackAnimation clears isAttacking.
            animator.SetTrigger("SetShoot", true);
            if (MeleeAttackCondition())
            {
                DoMeleeAttack();
            }
            return;
        }
        if (timeWindowToExit > 0)
        {
            // While a melee strike is still running, the exit window is frozen. For example, with
            // 0.5 s left and a strike at that moment, the ghost leaves about 1.5 s later.
            if (this.meleeAttackTimer > 0f)
            {
                this.meleeAttackTimer -= Time.deltaTime;
                return;
            }
            timeWindowToExit -= Time.deltaTime;
            if (timeWindowToExit <= 0f)
            {
                if (isTutorialGhost)
                {
                    // A tutorial ghost never disappears. It restarts its attack and gets its full
                    // melee allowance back.
                    GetComponent<EnemyControllerGhost>().ReturnToAttackState();
                    meleeAttacksMade = 0;
                }
                else
                {
                    Disappear();
                }
            }
            else if (MeleeAttackCondition())
            {
                DoMeleeAttack();
            }
        }
    }

    private void DoMeleeAttack()
    {
        // A melee strike during the ranged attack cuts that attack short.
        // StopAttackAnimation(true) skips the recover animation and starts the exit window, and
        // the controller leaves fire mode.
        if (isAttacking)
        {
            StopAttackAnimation(true);
            GetComponent<EnemyControllerGhost>().EndFireMode();
        }

        UnityEngine.Debug.Log("RÔLA attack " + name);
        meleeAttacksMade++;
        meleeAttackTimer = 1f;
        animator.SetBool("ShootAlt", true);
        foreach (ParticleSystem p in attackBladesMeleeEffect)
        {
            p.Play();
        }

        // The melee weapon is aimed at the target's center before firing, so DoShoot uses that
        // direction.
        meleeWeapon.transform.LookAt(controller.currentTarget.GetCenterPos());
        meleeWeapon.DoShoot(false);
        PlayAttackAnimation();
    }

    private bool MeleeAttackCondition()
    {
        if (!this.doMeleeAttacks)
        {
            return false;
        }
        if (meleeAttacksMade > 33)
        {
            return false;
        }
        // A strike needs the centers to be less than 2 units apart. Exactly 2 units does not
        // count.
        return Vector3.Distance(GetCenterPos(), controller.currentTarget.GetCenterPos()) < 2f;
    }

    internal override void ForceAttack()
    {
        if (nextAttackIndex < 0)
        {
            // The first call picks the starting index at random. Each later call steps it by one
            // and wraps it back to 0 once it goes above 1.
            nextAttackIndex = Utils.Random(0, 2);
        }
        else
        {
            nextAttackIndex++;
            if (nextAttackIndex > 1)
            {
                nextAttackIndex = 0;
            }
        }

        // Index 0 fires from the stored rest position. Any other index fires from the rest
        // position plus weaponPos2Offset.
        if (nextAttackIndex == 0)
        {
            currentWeapon.transform.localPosition = localWepPos;
        }
        else
        {
            currentWeapon.transform.localPosition = localWepPos + weaponPos2Offset;
        }

        base.ForceAttack();
    }

    public void LateEffectDisable()
    {
        attackBladesEffect.Stop();
    }

    internal override void AimAt(Vector3 aimPos)
    {
        // The same offset is added to the aim point, so aim and weapon position match when the
        // alternate position is used.
        if (nextAttackIndex == 1)
        {
            aimPos += weaponPos2Offset;
        }

        base.AimAt(aimPos);
        if (currentWeapon)
        {
            // The weapon is turned to face the adjusted point after the base aiming runs, so this
            // orientation is the one that remains.
            currentWeapon.transform.LookAt(aimPos);
        }
    }

    /// <summary>
    /// -1 means not yet captured; SetHitAble records the real layer on its first call.
    /// </summary>
    private int originalLayer = -1;
    internal float staggLv2;
    private bool f;
    public bool isPreBoss;
    private bool fuckedOff;
    private void RicochetMade()
    {
        if (ded)
        {
            return;
        }
        // Each ricochet resets the stagger timer to the full configured time (0.75 s by default);
        // it is not added on top. UpdateChar then counts it down.
        this.staggLv2 = this.staggTimeWhenDefendingBullets;
        PlayAttackAnimation();
        foreach (ParticleSystem ps in attackBladesMeleeEffect)
        {
            ps.Play();
        }

    }

    internal bool ded;

    public override bool DoDamage(float damageValue, Vector3 contactPoint,
        DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
    {
        // A pre-boss ghost takes no damage of any type and reports that no damage was done.
        if (isPreBoss)
        {
            return false;
        }
        bool isNotKick = !(damageType == DamageType.Kick || damageType == DamageType.FatalityKick ||
                        damageType == DamageType.Push);
        // Kick, FatalityKick and Push mark the ghost as dead before the base damage is applied.
        // This stops pending Disappear and DisappearAtOnce calls from acting on it.
        if (!isNotKick)
        {
            ded = true;
        }
        UnityEngine.Debug.Log("chuta " + isNotKick + " type " + damageType);
        // A tutorial ghost can only be hurt by a kick or push. Every other damage type is
        // rejected.
        if (isTutorialGhost && isNotKick)
        {
            return false;
        }

        SkipStandardBonus();
        return base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
    }

    internal void StopAttackAnimation(bool skipAni = false)
    {
        // After death or a kick nothing here runs, and isAttacking keeps its value.
        if (ded)
        {
            return;
        }
        LateEffectDisable();
        if (!skipAni)
        {
            SetAniTrigger("SetAltRecover", false);
        }

        isAttacking = false;
        // A pre-boss ghost gets a very short exit window, can no longer be hit by the player and
        // is left out of hunting right away. It does not reach the timers below.
        if (isPreBoss)
        {
            timeWindowToExit = 0.0275f;
            ricochetFlagger.gameObject.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("ActorEnemyNoPlayer");
            fuckedOff = true;
            return;
        }

        // A non-tutorial ghost stops flagging ricochets and moves to the layer the player cannot
        // hit. A tutorial ghost keeps both, so it stays hittable during its 3-second window.
        if (!isTutorialGhost)
        {
            ricochetFlagger.gameObject.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("ActorEnemyNoPlayer");
        }

        timeWindowToExit = 0.5f;
        if (isTutorialGhost)
        {
            timeWindowToExit = 3f;
        }
    }

    public void SetHitAble(bool set)
    {
        // The first call records the current layer, so later calls with true always restore that
        // first layer, whatever changed in between.
        if (originalLayer == -1)
        {
            originalLayer = gameObject.layer;
        }

        if (set)
        {
            gameObject.layer = originalLayer;
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("ActorEnemyNoPlayer");
        }
    }

    internal void Disappear()
    {
        if (ded)
        {
            return;
        }
        // Starts a 1-second exit: the crouch animation plays, at 0.5 s the ghost is removed from
        // hunting, and at 1 s it is destroyed. A ghost killed in between is not destroyed by these
        // calls.
        animator.ResetTrigger();
        SetAniTrigger("SetCrouch");
        Invoke("DisappearAtOnce", 1f);
        Invoke("SetKickInv", 0.5f);
        // Non-pre-boss ghosts become unhittable by the player at once; a pre-boss ghost keeps its
        // layer.
        if (!isPreBoss)
        {
            this.gameObject.layer = LayerMask.NameToLayer("ActorEnemyNoPlayer");
        }
    }

    public void SetKickInv()
    {
        fuckedOff = true;
    }

    public override bool IsAvailableForHunt()
    {
        // Once this flag is set by StopAttackAnimation or SetKickInv, hunting skips this ghost and
        // it is never cleared here.
        if (fuckedOff)
        {
            return false;
        }

        return base.IsAvailableForHunt();
    }

    public void DisappearAtOnce()
    {
        if (ded)
        {
            return;
        }

        Destroy(gameObject);
    }

    internal override void GetKilled(DeathType killcode = DeathType.standard)
    {
        // ded is set before the alive check, so a repeat call still blocks the disappear and
        // attack callbacks even when it returns early.
        ded = true;
        if (!IsAlive())
        {
            return;
        }
        UnityEngine.Debug.Log("BKILL : " + killcode);

        // The base kill always receives DeathType.standard; killcode only picks the visual ending
        // below.
        dirtySkipBaseKill = true;
        SkipStandardBonus();
        base.GetKilled(DeathType.standard);
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.RestInPieces, GetCenterPos(), false);

        LateEffectDisable();
        if (killcode == DeathType.FreezeBroken)
        {
            BlowUpAsFrozen();
        }
        else
        {
            // The body is thrown 8 units along the billboard's forward direction, with the
            // vertical component replaced by 1.5. It explodes 0.5 s later.
            var throwForce = billboardRef.transform.forward * 8;
            throwForce.y = 1.5f;
            SetForceVector(throwForce);
            Invoke("BlowupAfterShock", 0.5f);
        }
    }

    public void BlowupAfterShock()
    {
        AudioManager.instance.PlayEnemyDeath(transform, isDrone);
        // Unity's Destroy takes effect at the end of the frame, so GetCenterPos and transform are
        // still valid for the explosion below.
        Destroy(gameObject);
        if (explosionToSpawnOnDeath)
        {
            Instantiate(explosionToSpawnOnDeath, GetCenterPos(), transform.rotation);
        }

    }

    public GameObject explosionToSpawnOnDeath;
    public override void DeadbodyCollisionEnter(Vector3 collisionPoint, Vector3 collisionDirection, Collider collider, bool skipGroundcheck = false)
    {
        DeadbodyCollisionWithStuff(collisionPoint, collisionDirection, collider, skipGroundcheck);
        CharacterArmedShooter c = collider.gameObject.GetComponent<CharacterArmedShooter>();
        if (c)
        {
            // Any armed character the flying body hits takes its current health plus 10 as
            // explosion damage, enough to bring its health below zero.
            c.DoDamage(c.healthCurrent + 10f, transform.position, DamageType.Explosion, this.rigidbody.velocity, this);
        }
        AudioManager.instance.PlayEnemyDeath(transform, isDrone);
        Destroy(gameObject);
        if (explosionToSpawnOnDeath)
        {
            Instantiate(explosionToSpawnOnDeath, this.transform.position, this.transform.rotation);
        }
    }
}
