/*
 * Shooter enemy whose idle and react states do nothing, and whose death can be replaced by a
 * flying death or a fall off the car. After the car fall, the body keeps rolling until the
 * player's car hits it, which spawns an explosion and removes it.
 */
using UnityEngine;

public class CharacterHiddenShooter : CharacterArmedShooter {
	public GameObject roadkillExplosion;
	public bool explodeIfDead;
	public int deathOverrideCode;
	bool waskilledflag;
	public bool givesLifeBonus;
	bool rollingDead;

	internal override void SetIddle() {
	}

	internal override void SetReact() {
	}

	public override void SetKilled(DamageType damageType, Vector3 contactPoint, Vector3 hitDirection, float damageValue, bool wasAlive) {
		// The guard makes the kill handling, the life bonus and the 8-second removal happen only
		// once. Codes other than 0, 1 and 2 only unlock movement.
		if (waskilledflag) {
			return;
		}
		if (givesLifeBonus) {
			MainPlayer.FlagEnemyKilled(1f);
		}
		waskilledflag = true;
		if (deathOverrideCode == 0) {
			base.SetKilled(damageType, contactPoint, hitDirection, damageValue, wasAlive);
		} else {
			LockCharacterMovement(false);
			if (deathOverrideCode == 1) {
				SetDieFlyingForce(hitDirection, DeathType.chestFlying);
			} else if (deathOverrideCode == 2) {
				SetDieFallCar(hitDirection);
			}
		}
		
		Destroy(gameObject,8f);
	}

	public override void UpdateChar() {
		base.UpdateChar();
		if (rollingDead) {
			// A small steady push toward the car's left side keeps the fallen body rolling.
			SetRawInputVector(-PlayerCar.instance.transform.right*0.0125f);
		}
		
	}

	internal void SetDieFallCar(Vector3 hitDirection) {
		// The body is thrown opposite the hit at 16 units with 1.5 of lift, raised 0.25, and
		// detached from its parent.
		Vector3 fallForce = hitDirection.normalized * -16f;
		fallForce.y += 1.5f;
		SetForceVector(fallForce);
		SetPosition(transform.position + Vector3.up * 0.25f, false);
		GetKilled(DeathType.flying);
		animator.SetTrigger("SetFallCar", true);
		transform.parent = null;
		rollingDead = true;
	}

	internal override void GetKilled(DeathType killcode = DeathType.standard) {
		if (explodeIfDead) {
			SetDieSpin();
		}
		base.GetKilled(killcode);
	}

	internal override void SetDieSpin() {
		base.SetDieSpin();
	}

	internal override void CollisionEnter(Vector3 hitpoint, Vector3 direction, Collider collider) {
		// While rolling, only a hit from the player car's rigidbody counts; other collisions are
		// ignored and skip the base handling.
		if (rollingDead)
		{
			if (collider.attachedRigidbody && collider.attachedRigidbody.gameObject == PlayerCar.instance.gameObject)
			{
				GameObject exp = Instantiate(roadkillExplosion, hitpoint, transform.rotation, transform.parent);
				Destroy(exp, 6);
				RigidbodyExplosionMaster rem = exp.GetComponent<RigidbodyExplosionMaster>();
				if (rem)
				{
					rem.GetPush(WindSystem.Wind() * 0.15f);
				}
				PlayerCar.instance.RoadkillOnRollingEnemy();
				Destroy(gameObject);
			}
		} else {
			base.CollisionEnter(hitpoint,direction,collider);
        }
    }
}
