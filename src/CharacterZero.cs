/*
 * Base component for damageable characters. Unity's Awake, Start and LateUpdate are forwarded to
 * virtual hooks that subclasses override. It holds health, an alive flag, invincibility and
 * ricochet settings. DoDamage subtracts health and calls GetKilled only on the hit that first
 * takes health from above zero to zero or below. GetKilled raises the wasKilled delegate.
 * GetEasyRatio combines the health ratio with the difficulty index into a value that subclasses
 * use to scale attacks.
 */
using UnityEngine;

//first generation character class

[SelectionBase]
public class CharacterZero : MonoBehaviour
{
    public delegate void WasKilled();
    internal float healthMax;
    public float healthCurrent = 1f;
    public bool isInstaKilledOnFreeze = true;
    public bool isFreezeAble= true;
   
    public bool isKickableBySlide;
    public bool grantsMultiKill;
    [SerializeField]    public MaterialType materialType = MaterialType.metal;

    bool isRicocheteable;
    RicocheteableObject ricoObj;
    public bool isDamageableByPlayerOnly;
    public WasKilled wasKilled;
    public bool isInvincible;

    public bool isDamageBonusResistant;
    bool isAlive=true;
    internal bool onWater;
    internal bool isMainPlayer;
    public bool bulletPasses;

    internal void EnterOnWater(bool v, WaterBody waterBody)
    {
        onWater = v;
    }

    internal void SetRicochet(RicocheteableObject ricoObj)
    {
        this.ricoObj = ricoObj;
        isRicocheteable = true;
    }

    /// <summary>
    /// Needs SetRicochet to have been called. Before that, the flag is false and the check stops
    /// before touching ricoObj.
    /// </summary>
    public bool IsRicochetAble()
    {
        return (isRicocheteable && ricoObj.IsRicochet() );
    }

    internal virtual bool IsAlive()
    {
        return isAlive;
    }
    internal void SetDead()
    {
        isAlive = false;
    }
    internal void SetAlive()
    {
        isAlive = true;
    }

    public virtual Vector3 GetCenterPos() {
        return transform.position;
    }

    private void Start()
    {
        StartChar();
    }
    private void Awake()
    {
        AwakeChar();
    }
    private void LateUpdate()
    {
        LateUpdateChar();
    }

    public virtual void LateUpdateChar()
    {

    }

    public virtual void AwakeChar()
    {

    }
    public virtual void StartChar() 
    {
    }

    /// <summary>
    /// A character is in finish mode once its health is at or below the boss life bar's minimum
    /// finish-him health.
    /// </summary>
    public virtual bool OnFinishMode() { 
        return healthCurrent <= BossLifeBar.MinBossHealthOnFinishHim;
    }

    public void SetInvencibility(bool setInvencible)
    {
        Debug.Log("++++++++++setting " + name + " invencible: " + setInvencible);
        this.isInvincible = setInvencible;
    }

    public virtual bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection)
    {
        return DoDamage(damageValue, contactPoint, damageType, hitDirection, null);

    }
    /// <summary>
    /// An invincible character takes nothing and returns false. wasAlive is read before
    /// subtracting, so later hits on an already depleted character lower health further without
    /// calling GetKilled again. This method never changes the isAlive flag.
    /// </summary>
    public virtual bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero damager)
    {
        if (isInvincible)
        {
            return false;
        }
        bool wasAlive = healthCurrent > 0;
        healthCurrent -= damageValue;
        if (healthCurrent <= 0 && wasAlive)
        {
            GetKilled(DeathType.standard);
        }

        return true;
    }

    public virtual bool SpecialRDBCase() {
        return false;
    }

    public virtual bool SpecialRDBHitConfirm(Vector3 position, Vector3 forward)
    {     

        return false;
    }

    internal virtual void GetKilled(DeathType killcode = DeathType.standard)
    {
        if (wasKilled != null)
        {
            wasKilled();
        }
    }

    public enum DamageType
    {
        Standard,
        Fire,
        Explosion,
        Laser,
        Push,
        Shotgun,
        Sword,
        Kick,
        Freeze,
        FatalityKick,
        SwordLeft,
        BottleHeadshot,
        SwordHorizontal,
        AssaultRifle,
        ShotgunExplosion,
        Shock,
        Acid,
        Fall,
        ShockLight,
        StandardNoHeadshot,
        Melee,

    }
    public enum DeathType
    {
        standard, flying, headshot, nutshot, chestFlying, FreezeBroken, shotgunAlt,
        swordCut, swordCutLeft, headshotByBottle, swordHorizontalHeadshot, swordHorizontalChest,
        chestBlow, noData, shock, grinder
    }

    public enum MaterialType
    {
        metal, standard, flesh
    }

    public virtual bool BulletPasses() { return bulletPasses; }
    public virtual Vector3 GetAutoaimTargetpos(Vector3 position, Vector3 forward) { return transform.position; }
   
    /// <summary>
    /// Half the health ratio, plus up to 0.5 more when the difficulty index minus 2 is below 3. At
    /// full health with an index of 2, the difference is 0 and the result is 0.5 + 0.5 = 1. At an
    /// index of 5 or more, only the health half counts.
    /// </summary>
    public float GetEasyRatio() {
        float hpRatio = (healthCurrent / healthMax)*0.5f;
        float otherRatio = 0;
        float maxEasy = 2;
        float desperateThresh = 5;
        float dif = (MadMulletCopTM.GetDifficultIndex(Mathf.RoundToInt(maxEasy)) +0) - maxEasy;

        float needToEase = (desperateThresh - maxEasy);

        if (dif < needToEase)
        {
            otherRatio = (1f - dif / needToEase) * 0.5f;
        }
        return hpRatio + otherRatio; }

    public virtual void AddExplodeOnBgHitProperty()
    {

    }
}
