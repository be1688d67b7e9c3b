/*
 * An invincible, kinematic fan whose animation slows to 0.3 speed for three seconds after any
 * damage call. Further hits restart the three seconds, and LateUpdateChar restores speed 1 once
 * the time runs out.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class GrinderBigFan : CharacterZero
{
    bool slowedDown = false;
    float slowdownTime = 0;

    void Awake()
    {
        GetComponent<Rigidbody>().isKinematic = true;
        isInvincible = true;
    }

    /// <summary>
    /// Reports the hit as accepted but takes no damage.
    /// </summary>
    public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
    {
        if (!slowedDown)
        {
            GetComponent<Animator>().SetFloat("speed", 0.3f);
        }

        slowdownTime = 3.0f;
        slowedDown = true;
        return true;
    }

    public override void LateUpdateChar()
    {
        base.LateUpdateChar();

        if (slowedDown)
        {
            slowdownTime -= Time.deltaTime;
            if (slowdownTime < 0)
            {
                slowedDown = false;
                GetComponent<Animator>().SetFloat("speed", 1f);
            }
        }
    }
}
