/*
 * Drone boss whose health is tracked through DroneBossParts. Each hit goes to the parts, and their
 * returned ratio sets healthCurrent; damage passes to the base boss logic only once that ratio
 * falls to BossLifeBar.MinBossHealthOnFinishHim. The boss has its own hover, spawns an explosion
 * and fires an event when the finish jump lands, and on the fatality kick it launches, blows up
 * and leaves the dead eye object behind.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterDroneBoss : CharacterBossBase
{
	public DroneBossParts droneBossParts;

	public GameObject finalJumpExplosion;

	public GameObject finalExecutionExplosion;

	private bool clearendToGo;

	public Transform bossEyeDead;

	public UnityEvent eventOnFinalJump;

	public override void StartChar()
	{
		base.StartChar();
		// The parts are seeded with the health values set by the base setup.
		droneBossParts.Init(healthCurrent, healthMax);
	}

	internal override void EnterOnFinishHimMode()
	{
		base.EnterOnFinishHimMode();
		// The enemy controller is told only after the base finish-him setup has run.
		GetComponent<EnemyControllerDroneBoss>().FlagFatalityMode();
	}

	internal override void PlayAlertedReaction()
	{
		AudioManager.instance.PlayAudio(alertSound, base.transform);
	}

	public override void ReceivedFatalityKick(Vector3 position, Vector3 dir, float ratio = 1f)
	{
		base.ReceivedFatalityKick(position, dir, ratio);
		Vector3 velocity = billboardRef.transform.forward * 8f;
		velocity.y = 1.5f;
		SetForceVector(velocity);
		// Marks the body so that a later dead-body collision also blows it up.
		clearendToGo = true;
		BlowupAfterShock();
	}

	public override void DeadbodyCollisionEnter(Vector3 collisionPoint, Vector3 collisionDirection, Collider collider, bool skipGroundcheck = false)
	{
		if (clearendToGo)
		{
			Debug.Log("BLOW fatality kick");
			BlowupAfterShock();
		}
	}

	public void BlowupAfterShock()
	{
		// The eye is reparented to the boss's parent before the boss is destroyed, so it remains
		// in the scene and is shown.
		bossEyeDead.transform.parent = base.transform.parent;
		bossEyeDead.gameObject.SetActive(true);
		UnityEngine.Object.Destroy(base.gameObject);
		if ((bool)finalExecutionExplosion)
		{
			UnityEngine.Object.Instantiate(finalExecutionExplosion, GetCenterPos(), base.transform.rotation);
			UnityEngine.Object.Destroy(base.gameObject);
		}
		GameDataHelper.FlagAchievCount(38);
	}

	public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
	{
		if (isInvincible)
		{
			return false;
		}
		Debug.Log("Redam " + damageValue + " type " + damageType);
		float partsHealthRatio = droneBossParts.DoDamage(damageValue, contactPoint);
		healthCurrent = healthMax * partsHealthRatio;
		// If the parts report 0.5, healthCurrent becomes half of max. Base DoDamage runs only at
		// or below the finish threshold; otherwise freeze hits spawn 7 ice particles and the
		// damage event is flagged.
		if (partsHealthRatio <= BossLifeBar.MinBossHealthOnFinishHim)
		{
			return base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
		}
		if (damageType == DamageType.Freeze)
		{
			for (int num2 = 0; num2 < 7; num2++)
			{
				PoolManager.CreateElementalAt(contactPoint + pelderen.Utils.RandomVec3(0.2f), PoolManager.ElementType.Ice);
			}
		}
		FlagBossDamage();
		return true;
	}

	public override void UpdateCharFixed()
	{
		base.UpdateCharFixed();
		if (flyHeight != 0f)
		{
			UpdateFlyFixed();
		}
	}

	internal override void EndFinalJump()
	{
		UnityEngine.Object.Instantiate(finalJumpExplosion, base.transform.position, base.transform.rotation, base.transform.parent);
		if (eventOnFinalJump != null)
		{
			eventOnFinalJump.Invoke();
		}
		base.EndFinalJump();
	}

	private void UpdateFlyFixed()
	{
		if (!IsAlive())
		{
			return;
		}
		if (isFrozen)
		{
			RaycastHit hitInfo;
			if (Physics.Raycast(base.transform.position, Vector3.down, out hitInfo, flyHeight, LayerData.instance.defaultMask) && hitInfo.distance < 0.55f)
			{
				BlowUpAsFrozen();
			}
		}
		else
		{
			RaycastHit hitInfo2;
			float dis = flyHeight;
			// Once the fatality window is open the hover range halves, so the boss settles lower.
			if (IsAvailableForFatality())
			{
				dis *= 0.5f;
			}
			// Acts when vertical speed is at most 0.1 and ground lies within range. Lift goes from
			// 1 at contact to 0 at the range edge, so the boost at contact is three times the edge
			// boost. Any pending force vector is cleared.
			if (rigidbody.velocity.y <= 0.1f && Physics.Raycast(base.transform.position, Vector3.down, out hitInfo2, dis, LayerData.instance.flyActorGround))
			{
				Vector3 velocity = rigidbody.velocity;
				float lift = 1f;
				lift -= hitInfo2.distance / dis;
				lift = Mathf.Clamp01(lift);
				velocity.y += (1f + lift * 2f) * Time.fixedDeltaTime * 100f;
				rigidbody.velocity = velocity;
				SetForceVector(Vector3.zero);
			}
		}
	}
}
