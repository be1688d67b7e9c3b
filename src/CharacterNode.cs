/*
 * Routes damage on this node to its tentacle at five times the value, dropping the attacker.
 */
using UnityEngine;

public class CharacterNode : CharacterZero
{
    public HydrabossTentacle tentacle;

    public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero damager)
    {
        return tentacle.DoDamage(damageValue * 5f, contactPoint, damageType, hitDirection);
    }
}
