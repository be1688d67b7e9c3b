/*
 * A character part that hands every hit to the main player and flags an impact on the player car
 * when one exists. It then runs the base damage handling with the damage set to zero and returns
 * that result.
 */
using UnityEngine;

public class PassDamageToPlayer : CharacterZero
{

    public override bool DoDamage(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection)
    {
        if (MainPlayer.instance)
        {
            Debug.Log("!!!!! re-routing damage to player " + damageValue);
            MainPlayer.instance.DoDamage(damageValue, contactPoint, damageType, hitDirection);

        }

        if (PlayerCar.instance)
        {
            PlayerCar.instance.FlagImpact();
        }
        damageValue = 0;
        return base.DoDamage(damageValue, contactPoint, damageType, hitDirection);
    }
}
