/*
 * Adds a breakable shield to a shooting enemy. While equipped, the shield absorbs most hits into
 * its own health and tints from white to red as it wears down. It opens on react and attack and
 * closes again on walk and at the end of an attack turn. A kick, a jump, a fatality kick, death or
 * depleted shield health drops it: the shield is detached, destroyed after 32 seconds, and made
 * into a pickup by LateShieldFall when the player has the Bulldozer upgrade. Freezing the enemy
 * also unequips the shield.
 */
using UnityEngine;

public class CharacterShieldGuy : CharacterArmedShooter
{
    public Animator shieldAnimator;
    public float shieldHealth = 60;
    /// <summary>
    /// Shield health captured at start. It is the divisor for the colour ratio in UpdateChar.
    /// </summary>
    float startShieldHealth;
    bool shieldIsEquipped = true;
    bool isShieldOpen;
    public Renderer shieldRenderer;
    public FMODUnity.EventReference audioShieldKick, audioShieldBulletHit, audioShieldKatanaHit;
    float shieldHitRat=1;
    /// <summary>
    /// Set when the shield drops and cleared by LateShieldFall, so the fall finishes only once,
    /// whether through the Invoke or through GetKilled.
    /// </summary>
    bool shieldDisableRequested;
    public Transform billboardSprite;
    public Transform footRef;


    public override void StartChar()
    {
        base.StartChar();
        EquipShield(true);

        startShieldHealth = shieldHealth;
    }

        /// <summary>
        /// Only an equipped-to-unequipped change detaches the shield. The shield animator's
        /// grandparent is moved to the character's parent so it stays in the scene, and
        /// LateShieldFall follows 0.1 seconds later.
        /// </summary>
        void EquipShield(bool equipIt)
    {
        if (IsAlive())
        {
            animator.SetBool("ShootAlt", equipIt);
        }
            
        if (shieldIsEquipped && equipIt == false)
        {
            shieldAnimator.SetTrigger("SetFall");
            shieldAnimator.SetTrigger("SetFall2");
            shieldAnimator.Update(0);
            shieldAnimator.transform.parent.parent = transform.parent;
            Destroy(shieldAnimator.gameObject, 32f);
            Invoke("LateShieldFall",0.1f);
            shieldDisableRequested = true;
        }
        shieldIsEquipped = equipIt;
    }

    /// <summary>
    /// Re-sends the fall triggers after the delay.
    /// </summary>
    public void LateShieldFall()
    {
        if (!shieldDisableRequested)
        {
            return;
        }
            shieldIsEquipped = false;
        shieldDisableRequested = false;
        shieldAnimator.SetTrigger("SetFall");
        shieldAnimator.SetTrigger("SetFall2");


        //check bulldozer
            if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.Bulldozer))
            {
                shieldAnimator.GetComponent<ShieldBulldozerActivator>().InitAsPickupable();
            }
    }
    public override void UpdateChar()
    {
        base.UpdateChar();

        if (shieldIsEquipped)
        {
            // Shield health of 30 out of 60 gives a ratio of 0.5 and a colour halfway between red
            // and white.
            shieldHitRat = shieldHealth / startShieldHealth;
            shieldRenderer.material.SetColor("_Color", Color.Lerp(Color.red, Color.white, shieldHitRat));
        }

    }

    internal override void SetReact()
    {
        base.SetReact();
        OpenShield();
    }

    internal override void SetWalk()
    {
        base.SetWalk();
        LateClosingOfShield();
    }
    internal override void AttackTurnFinished()
    {
        LateClosingOfShield();
    }

    internal override void Attack(CharacterBasic currentTarget, bool triggerDown)
    {
        base.Attack(currentTarget, triggerDown);
        OpenShield();
    }

    void OpenShield()
    {
        if (shieldIsEquipped && isShieldOpen == false && IsAlive() )
        {
            shieldAnimator.SetTrigger("SetOpen");
            isShieldOpen = true;
        }
    }

    /// <summary>
    /// Clears isShieldOpen at once, so repeated calls schedule only one close. LateCloseShield then
    /// checks again that the shield is still equipped and the enemy still alive.
    /// </summary>
    void LateClosingOfShield()
    {
        if (IsAlive() && shieldIsEquipped && isShieldOpen == true)
        {
            Invoke("LateCloseShield", 0.0125f);
            isShieldOpen = false;
        }
    }
    public void LateCloseShield()
    {
        if (shieldIsEquipped && IsAlive())
        {
            shieldAnimator.SetTrigger("SetClose");
            isShieldOpen = false;
        }
    }

    /// <summary>
    /// A dead enemy takes base damage directly. A fatality kick drops the shield and then falls
    /// through to the normal handling.
    /// </summary>
    public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
    {
        if (IsAlive() == false)
        {
            return base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
        }
        if (damageType == DamageType.FatalityKick && shieldIsEquipped)
        {
            EquipShield(false);
        }
        // Freeze damage always goes to base. If the enemy freezes, the shield plays its freeze
        // animation and is unequipped, but it is not detached.
        if (damageType == DamageType.Freeze)
        {
            base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
            if (isFrozen)
            {
                shieldAnimator.SetTrigger("SetFall2");
                shieldAnimator.SetTrigger("SetFreeze");
                shieldIsEquipped = false;
            }
            return true;
        }

        // The tag tells hit effects what was struck. It becomes metal only when the shield absorbs
        // the hit.
        transform.tag = "flesh";
        if (shieldIsEquipped)
        {
            // A closed shield blocks every hit. An open shield lets through hits whose direction
            // from the contact point aligns above 0.3 with the billboard's right axis.
            bool partialImmunity = true;
            if (isShieldOpen)
            {
                Vector3 fwd = transform.position - contactPoint;

                if (Vector3.Dot(fwd.normalized, billboardSprite.transform.right) > 0.3f)
                {
                     partialImmunity = false;
                }
            }
            //see foot ref... dificult to reach.
            bool severeDamage = false;
           // A hit counts as severe when it lands within 0.8 units of the foot reference or
           // travels within a tight cone toward it. Severe hits cost the shield double, so 10
           // damage removes 20.
           Vector3 genToContact= (footRef.transform.position - contactPoint).normalized;
            float footAimDot = Vector3.Dot(hitDirection.normalized, genToContact);
            severeDamage = ((footRef.position - contactPoint).magnitude < 0.8f || footAimDot > 0.8f);

            if (partialImmunity)
            {
                switch (damageType)
                {
                    case DamageType.Sword:
                    case DamageType.SwordHorizontal:
                    case DamageType.SwordLeft:
                        FMODUnity.RuntimeManager.PlayOneShotAttached(audioShieldKatanaHit, transform.gameObject);
                        break;
                    default:
                        FMODUnity.RuntimeManager.PlayOneShotAttached(audioShieldBulletHit, transform.gameObject);
                        break;
                }
                transform.tag = "metal";
                shieldHealth -= damageValue * (severeDamage?2f:1f);
                // Running out of shield health acts like a player kick: the shield drops and the
                // kick reaction plays. Absorbed damage never reaches the enemy's health.
                if (shieldHealth <= 0)
                {
                    HitByPlayerKick(transform.position + billboardSprite.transform.forward
                                , billboardSprite.transform.forward
                                ,1,DamageType.Standard);
                } else
                {
                    if (!isShieldOpen && IsAlive())
                    {
                        shieldAnimator.SetTrigger("SetHit");
                    }          
                }
                return true;
            }
        }

        return base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
    }
    internal override void SetJump()
    {
        base.SetJump();
        if (shieldIsEquipped)
        {
            EquipShield(false);
        }
    }
    /// <summary>
    /// After the base death, a still-equipped shield is dropped. A pending drop is detached to the
    /// scene root and its fall finished at once, rather than waiting for the delayed
    /// LateShieldFall.
    /// </summary>
    internal override void GetKilled(DeathType killcode = DeathType.standard)
    {
        base.GetKilled(killcode);
        if (shieldIsEquipped)
        {
            EquipShield(false);
        }
        if (shieldDisableRequested)
        {
            if (shieldAnimator)
            {
                shieldAnimator.SetTrigger("SetFall");
                shieldAnimator.SetTrigger("SetFall2");
                shieldAnimator.Update(0);
                shieldAnimator.transform.parent.parent = null;
                Destroy(shieldAnimator.gameObject, 32f);
                LateShieldFall();
            }
        }
    }
    internal override void PleaseDie()
    {
        if (shieldIsEquipped)
        {
            EquipShield(false);
        }
        base.PleaseDie();
    }

    /// <summary>
    /// The supplied ratio and damage type are replaced with 1 and Standard before the base handles
    /// the kick.
    /// </summary>
    public override bool HitByPlayerKick(Vector3 position, Vector3 dir, float ratio = 1, DamageType damageType = DamageType.Standard)
    {
        if (shieldIsEquipped)
        {
            FMODUnity.RuntimeManager.PlayOneShotAttached(audioShieldKick, transform.gameObject);
            EquipShield(false);              
            GameDataHelper.FlagAchievCount(28);
        }
        return base.HitByPlayerKick(position, dir, 1, DamageType.Standard);
    }

    public void PlayAttackAnimation()
    {
        if (shieldIsEquipped)
        {
            animator.SetTrigger("SetShoot", true);

        }
        else
        {
            animator.SetTrigger("SetShoot", true);
        }
    }


}
