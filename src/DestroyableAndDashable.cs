/*
 * A KickableDoor that is killed and removed once its kick or damage result runs. Damage itself
 * passes straight to the base class.
 */
using UnityEngine;

public class DestroyableAndDashable : KickableDoor
{
    public override bool DoDamage(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
    {
        return base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
    }
    public override void CallKickOrDamageResult()
    {
        // The base result runs first, then the standard death, and the GameObject is destroyed at
        // the end of the frame.
        base.CallKickOrDamageResult();
        GetKilled(CharacterZero.DeathType.standard);
        Destroy(this.gameObject);
    }
}
