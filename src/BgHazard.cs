/*
 * A background hazard that kills characters fed into it and hurts the player on contact. GetBody
 * grants meat-grinder score, blows the character apart, swaps the fan sprite to the bloody or
 * censored variant, destroys the character and calls the overridable BodyHitThisObject hook.
 * PlayerCollisionEnter picks a damage amount, applies it and starts a cooldown that Update counts
 * down.
 */
using UnityEngine;

public class BgHazard : MonoBehaviour
{
    public SpriteRenderer fanSprite;
    public Sprite bloodyFans, bloodyFansPurpleVer;
    public bool playerInstaKillLike;
    public HazardDamageKind damageToPlayerKind = HazardDamageKind.notAssigned;
    public enum HazardDamageKind
    {
        notAssigned, BigFan
    }

    /// <summary>
    /// A contact damage of -1 means no fixed damage, so contact only hurts when the value is
    /// positive or a kind is assigned. A cooldown of 0 turns off the cooldown gate.
    /// </summary>
    public float damageToPlayerContact = -1f, damageCooldown = 0f;
    public bool pushPlayerByForce = true;
    float dmgCooldownTime;
    
    internal virtual void GetBody(CharacterBasic character)
    {
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.MeatGrinder, character.GetCenterPos());
        character.BlowFullyNow();
        if(fanSprite)
        {
            if(BloodSwitcher.CensorOn())
            {
                fanSprite.sprite = bloodyFansPurpleVer;
            }
            else
            {
                fanSprite.sprite = bloodyFans;
            }
        }

        if(character)
        {
            // Unity defers Destroy to the end of the frame, so the hook below still gets a usable
            // character.
            Destroy(character.gameObject);
            BodyHitThisObject(character);
        }
        AudioManager.instance.PlayFanDeath(transform);
    }

    public virtual void BodyHitThisObject(CharacterBasic character)
    {
        
    }

    void Update()
    {
        if(damageCooldown > 0)
        {
            dmgCooldownTime -= Time.deltaTime;
        }
    }

    internal void PlayerCollisionEnter(MainPlayer mainPlayer)
    {
        // While a cooldown is set, contacts are ignored until dmgCooldownTime has counted down to
        // zero.
        if(damageCooldown > 0 && dmgCooldownTime > 0f) return;
        if(damageToPlayerContact > 0 || damageToPlayerKind != HazardDamageKind.notAssigned)
        {
            if(pushPlayerByForce)
                mainPlayer.HitBYForce(transform.position);
            // Later rules overwrite earlier ones: the kind lookup, then insta-kill, then BigFan. A
            // BigFan with playerInstaKillLike set still deals 1. The result is stored in the field
            // and kept for later contacts.
            if(damageToPlayerKind != HazardDamageKind.notAssigned)
            {
                damageToPlayerContact = GameDataHelper.GetDamageKindFor(this.damageToPlayerKind);
            }
            if(playerInstaKillLike)
            {
                damageToPlayerContact = MainPlayer.GetInstakillDamage();
            }
            if(damageToPlayerKind == HazardDamageKind.BigFan)
            {
                damageToPlayerContact = 1f;
            }
            mainPlayer.DoDamage(damageToPlayerContact, transform.position, CharacterZero.DamageType.Standard, transform.position - mainPlayer.transform.position);
            // The first BigFan hit sets a 1 second cooldown, and the field keeps that value, so
            // Update counts it down from then on.
            if(damageToPlayerKind == HazardDamageKind.BigFan) damageCooldown = 1f;
            dmgCooldownTime = damageCooldown;
        }
    }
}
