/*
 * An armed boss ball. StartChar sets health to healthMax times the boss killer ratio. The attacker
 * overload plays meat-ball hit feedback, applies base damage, logs it and fires onDamageEvent.
 * GetKilled plays a sound, overkills every linked ball, runs the base death, destroys itself and
 * spawns an explosion. AttackNow aims a random weapon at the player's center and fires.
 * DisableTrigger passes null to Attack.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;

public class Boss4GoreBallHostile : CharacterArmedShooter
{
    public UnityEvent onDamageEvent;
    public MeatBall meatBallRef;
    public CharacterZero[] nearBalls;
    public EventReference soundOnDeath;
    public WeaponBase[] weapons;

    public override void AwakeChar()
    {
        base.AwakeChar();
    }

    public override void StartChar()
    {
        base.StartChar();
        // This runs after the base, so it replaces the base value. With healthMax 100 and a ratio
        // of 0.5, it starts at 50.
        healthCurrent = healthMax * PlayerDataHelper.instance.GetBossKillerRatio();
    }

    public override bool DoDamage(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection)
    {
        // The base hands on to the overload below, which plays the effects and fires the event once.
        return base.DoDamage(damageValue, contactPoint, damageType, hitDirection);
    }

    public override bool DoDamage(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
    {
        meatBallRef.PlayDamage(contactPoint, hitDirection);
        bool damaged = base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
        Debug.Log("dano " + damageValue + " health " + healthCurrent + " em " + this);
        // Fires even when the base reports no damage.
        onDamageEvent.Invoke();
        return damaged;
    }

    internal override void GetKilled(CharacterZero.DeathType killcode = CharacterZero.DeathType.standard)
    {
        AudioManager.instance.PlayAudio(soundOnDeath, transform.position);
        foreach (CharacterZero ball in nearBalls)
        {
            if (ball)
            {
                // One more than the ball's current health, so the hit exceeds what is left.
                ball.DoDamage(ball.healthCurrent + 1f, transform.position, CharacterZero.DamageType.Standard, Vector3.up);
            }
        }
        base.GetKilled(killcode);
        Destroy(gameObject);
        // Destroy is deferred to the end of the frame, so the transform is still valid for the
        // spawn.
        Instantiate(fullExplosionEffect, transform.position, transform.rotation, transform.parent);
    }

    internal void AttackNow()
    {
        CharacterBasic player = MainPlayer.instance;
        if (player)
        {
            // A null weapon slot means no shot this call.
            WeaponBase weapon = weapons[pelderen.Utils.Random(0, weapons.Length)];
            if (weapon)
            {
                weapon.transform.LookAt(player.GetCenterPos());
                weapon.DoShoot(false);
            }
        }
    }

    public void DisableTrigger()
    {
        Attack(null, false);
    }
}
