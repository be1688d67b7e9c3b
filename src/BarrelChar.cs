/*
 * A kick on this barrel plays a sound, applies the base kick response with ratio 8 and marks the
 * barrel as kicked. After that, any collision swaps it for the instantiateWhenDead prefab. Damage
 * that brings health to zero does the same, and so does a staggered barrel hitting another
 * character.
 */
using UnityEngine;
using pelderen;
using FMODUnity;
using pan;

public class BarrelChar : CharacterBasic
{
	public GameObject instantiateWhenDead;

    public EventReference kickSound;

	bool kicked = false;

	/// <summary>
	/// Ignores the caller's ratio and damage type, and always passes 8 and Standard.
	/// </summary>
	public override bool HitByPlayerKick(Vector3 position, Vector3 dir, float ratio = 1, CharacterZero.DamageType damageType = CharacterZero.DamageType.Standard)
	{
		return base.HitByPlayerKick(position, dir, 8, CharacterZero.DamageType.Standard);
	}

	public override void StartChar()
	{
		base.StartChar();

		GetComponent<Kickable>().wasKickedCall += WasKicked;
	}

    int WasKicked(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection)
    {
        FMODUnity.RuntimeManager.PlayOneShotAttached(kickSound, gameObject);

		HitByPlayerKick(contactPoint, hitDirection);
		kicked = true;
		return 1;
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (kicked)
		{
			WasKilled();
		}
		else
		if (IsOnStagger() && collision.gameObject.GetComponent<CharacterBasic > ())
        {
			WasKilled();
		}
	}

	public override bool DoDamage(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
	{
		if (IsAlive())
		{
			healthCurrent -= damageValue;
			if (healthCurrent <= 0)
			{
				WasKilled();
				return true;
			}
		}
		return true;
	}

	void WasKilled()
	{
		// The replacement is spawned turned so that its forward points along the barrel's up.
		Quaternion rot = Quaternion.LookRotation(transform.up, transform.forward);
		GameObject go = Instantiate(instantiateWhenDead, transform.position, rot, transform.parent);
		Destroy(gameObject);
	}

}
