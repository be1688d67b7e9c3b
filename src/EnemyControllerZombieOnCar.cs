/*
 * Drives a zombie that leaps onto the player's car and drills it. The integer state sequences the
 * behaviour: base zombie control until hostile, a 2 s wait, a scripted arc onto the car's landing
 * area, then drilling. Drilling pins the zombie to the car and damages MainPlayer on a timer. Its
 * overrides of AttackTurnFinished, UpdateAttack and TouchedGroundAfterJump are empty, so the base
 * zombie's attack and landing flow cannot pull it off the car.
 */
using UnityEngine;
using pelderen;

public class EnemyControllerZombieOnCar : EnemyControllerZombie
{
	public ParticleSystem efeitoSerrandoCarro;
	public GameObject somSerrandoCarro;
	/// <summary>
	/// -666 runs the base zombie, -1 waits out bootTime, 0 animates the leap and 1 drills on the
	/// car.
	/// </summary>
	private int state = -666;
	private bool ded;
	private float drillTime;
	private Vector3 localJumpOffset;
	private float jumpRatio;
	private Vector3 jumpStartPos;

	public override void StartController()
	{
		base.StartController();
		character.LockCharacterMovement(lockIt: true);
	}

	internal override void UpdateDeadOne()
	{
		if (!ded)
		{
			ded = true;
			somSerrandoCarro.SetActive(value: false);
		}
	}

	internal override void InitHostileState()
	{
		ChangeState(-1);
		bootTime = 2f;
	}

	public override void UpdateControl()
	{
		if (state == -666)
		{
			base.UpdateControl();
			return;
		}
		if (state == -1)
		{
			bootTime -= Time.deltaTime;
			if (bootTime <= 0f && character.IsAvailableForHunt() && (bool)currentTarget)
			{
				JumpToTarget();
				ChangeState(0);
			}
		}
		else if (state == 0)
		{
			Vector3 finalJumpPos = GetFinalJumpPos();
			// The leap advances at 12 units of path per second, so with the car 6 units away it
			// takes 0.5 s before the time-scale factor is applied.
			float num = Time.deltaTime / (jumpStartPos - finalJumpPos).magnitude * 12f;
			jumpRatio += num * MadMulletCopTM.instance.GetSurrealTimeScale();
			if (jumpRatio > 1f)
			{
				jumpRatio = 1f;
				DoAttack();
			}
			Vector3 position = Vector3.Lerp(jumpStartPos, finalJumpPos, jumpRatio);
			// Adds an arc that peaks 2 units up halfway through the leap.
			position.y += Mathf.Sin(jumpRatio * Mathf.PI) * 2f;
			character.SetPosition(position);
		}
		else if (state == 1)
		{
			// The landing point is recomputed every frame, so the zombie rides the moving car.
			character.SetPosition(GetFinalJumpPos());
			efeitoSerrandoCarro.Play();
			somSerrandoCarro.gameObject.SetActive(value: true);
			PlayerCar.instance.FlagZombieOnCar();
			drillTime -= Time.deltaTime;
			// drillTime starts at 0, so damage lands at once and then every 0.25 s: 0.125 each
			// time, or 0.5 per second.
			if (drillTime < 0f)
			{
				drillTime = 0.25f;
				MainPlayer.instance.DoDamage(0.125f, base.transform.position, CharacterZero.DamageType.Standard, base.transform.position - MainPlayer.instance.transform.position, character);
			}
		}
		wasGrounded = character.IsGrounded();
	}

	private void ChangeState(int v)
	{
		state = v;
	}

	internal override void DoAttack()
	{
		ChangeState(1);
		efeitoSerrandoCarro.Play();
		somSerrandoCarro.gameObject.SetActive(value: true);
		if (!character.IsAlive() || character.isFrozen)
		{
			return;
		}
		character.walkSpeed = 0f;
		character.SetDesiredWalkDirection(Vector3.zero);
		character.Attack(currentTarget);
		if ((bool)currentTarget)
		{
			character.AimAt(currentTarget.GetCenterPos());
			character.Attack(currentTarget, triggerDown: true);
		}
		character.JustAddStaggerTime(0.45f);
		character.PlayJumpTouchGround();
		character.LockCharacterMovement(lockIt: true);
	}

	internal override void AttackTurnFinished()
	{
	}

	internal override void UpdateAttack()
	{
	}

	internal override void TouchedGroundAfterJump()
	{
	}

	private Vector3 GetFinalJumpPos()
	{
		return PlayerCar.instance.enemyLandingAreaReference.position + localJumpOffset + Vector3.up;
	}

	internal override void JumpToTarget()
	{
		// A random offset of up to half a unit along the landing area's forward axis keeps zombies
		// from all landing on the same point.
		localJumpOffset = PlayerCar.instance.enemyLandingAreaReference.forward * Utils.Random(-0.5f, 0.5f);
		Vector3 position = base.transform.position + Vector3.up * 1.125f;
		character.SetPosition(position);
		character.LockCharacterMovement(lockIt: false);
		Vector3 position2 = currentTarget.transform.position;
		Vector3 b = currentTarget.transform.position - base.transform.position;
		DoAJump();
		character.SetDesiredWalkDirection(b.normalized * 2f);
		jumpStartPos = base.transform.position;
		jumpRatio = 0f;
		// Detached from its parent so the former parent's motion no longer moves it during the
		// leap.
		base.transform.parent = null;
	}
}
