/*
 * Drives a melee zombie that waits out a boot delay after spotting its target, then either jumps
 * at it or seeks it. In pursuit it walks at the target, pulls itself down when airborne and close,
 * and sometimes triggers an alt attack (a jump, for jumpers) when the target is far and the jump
 * cooldown has passed. Landing, reported through the character's CharacterTouchedGround event,
 * ends the jump attack and attacks at once. DoAttack flashes attackLight and sets attackInterval.
 * When that runs out, AttackTurnFinished picks between the cool state, a repeat attack and
 * seeking.
 */
using UnityEngine;
using pelderen;

public class EnemyControllerZombie : EnemyController
{
	public Light attackLight;
	public float meleeAttackDistance = 1.5f;
	public float minimunDistanceToJumpAtTarget = 5f;
	public float minTimeBetweenJumps = 4f;
	public bool mayJumpOnSight = true;
	/// <summary>
	/// Negative until InitHostileState sets it; while it is positive, UpdateControl skips base
	/// control and waits.
	/// </summary>
	internal float bootTime = -1f;
	internal bool isJumper;
	/// <summary>
	/// Holds the grounded state from the end of the last UpdateControl, which DoAttack uses to spot
	/// an attack that began in mid-air.
	/// </summary>
	internal bool wasGrounded = true;
	public Transform billboardTransform;
	private Vector3 seekPos;
	private Vector3 jumpDirection = Vector3.one;
	private float baseSpeed;
	private bool onJumpAttack;
	private float timeSinceLastJump;
	private float attackLightTime;
	private float attackInterval;
	private bool lastAttackWasJump;
	public GameObject shockwaveAttack;

	public override void StartController()
	{
		base.StartController();
		isJumper = false;
		character.CharacterTouchedGround += TouchedGroundAfterJump;
		// Saved so the doubled jump speed can be undone on landing or on attack.
		baseSpeed = character.walkSpeed;
		// Without jump on sight, the weapon deals 0.75 of its damage; the cast assumes the
		// character is a CharacterArmedShooter.
		if (!mayJumpOnSight)
		{
			(character as CharacterArmedShooter).currentWeapon.SetDamageRatio(0.75f);
		}
	}

	private void ShowAttackLight()
	{
		attackLightTime = 0.07f;
		attackLight.enabled = true;
	}

	private void LateUpdate()
	{
		if (!character.IsAlive() || character.isFrozen)
		{
			return;
		}
		// The light stays on for 0.07 s after each attack, and the countdown pauses while the
		// character is dead or frozen.
		if (attackLightTime > 0f)
		{
			attackLightTime -= Time.deltaTime;
			if (attackLightTime <= 0f)
			{
				attackLight.enabled = false;
			}
		}
	}

	public override void UpdateControl()
	{
		if (bootTime > 0f)
		{
			bootTime -= Time.deltaTime;
			// Only the frame that crosses zero makes the choice. If the target is missing then,
			// later frames fall through to base control.
			if (bootTime <= 0f && character.IsAvailableForHunt() && (bool)currentTarget)
			{
				if (Utils.Random(0f, 1f) > 0.5f && mayJumpOnSight)
				{
					JumpToTarget();
				}
				else
				{
					InitSeek();
				}
			}
		}
		else
		{
			base.UpdateControl();
		}
		wasGrounded = character.IsGrounded();
	}

	internal virtual void JumpToTarget()
	{
		Vector3 position = currentTarget.transform.position;
		Vector3 b = currentTarget.transform.position - base.transform.position;
		DoAJump();
		character.SetDesiredWalkDirection(b.normalized * 2f);
	}

	internal override void InitHostileState()
	{
		if (!character.isBoss)
		{
			AudioManager.instance.PlayAudio(character.alertSound, base.transform);
		}
		base.InitHostileState();
		character.JustAddStaggerTime(0.45f);
		// The boot delay equals the stagger just added, so the jump-or-seek choice waits until the
		// stagger ends.
		bootTime = character.GetCurrentStaggerTime();
		InitSeek();
	}

	internal void AddBootTime(float bta)
	{
		bootTime += bta;
	}

	internal override void UpdatePursuit()
	{
		attackInterval -= Time.deltaTime;
		timeSinceLastJump += Time.deltaTime;
		character.Attack(currentTarget);
		Vector3 position = currentTarget.transform.position;
		Vector3 vector = currentTarget.transform.position - base.transform.position;
		bool grounded = character.IsGrounded();
		// During a jump attack the reach is four times melee range, which is 6 units with the
		// default of 1.5.
		if (vector.magnitude <= meleeAttackDistance || (onJumpAttack && vector.magnitude <= meleeAttackDistance * 4f))
		{
			if (grounded)
			{
				DoAttack();
			}
			else if (base.transform.position.y > currentTarget.transform.position.y - 1f)
			{
				float downForce = 2.5f;
				// The downward pull grows as the gap closes. At 3 units of 6, t is 0.5 and the
				// force is 2.5 + 25 = 27.5, scaled by frame time.
				float t = 1f - vector.magnitude / (meleeAttackDistance * 4f);
				downForce += Mathf.Lerp(0f, 50f, t);
				character.AddForceVector(Vector3.down * Time.deltaTime * downForce);
			}
			return;
		}
		// Close to the target in mid-jump, the direction taken at takeoff is kept instead of
		// re-aiming.
		if (!grounded && onJumpAttack && vector.magnitude < 4f)
		{
			vector = jumpDirection;
		}
		// Beyond 5 units and after 4 s without a jump, there is a 75% chance of the alt attack,
		// and the jump timer resets either way.
		if (vector.magnitude > minimunDistanceToJumpAtTarget && timeSinceLastJump > minTimeBetweenJumps)
		{
			if (u.Range(0f, 1f) < 0.75f)
			{
				character.SetDesiredWalkDirection(vector.normalized * 2f);
				DoAltAttack(grounded);
			}
			timeSinceLastJump = 0f;
		}
		character.SetDesiredWalkDirection(vector.normalized * 2f);
	}

	public virtual void DoAltAttack(bool isGrounded)
	{
		if (isGrounded && isJumper)
		{
			DoAJump();
		}
	}

	public bool IsOnJumpAttack()
	{
		return onJumpAttack;
	}

	internal virtual void DoAJump()
	{
		onJumpAttack = true;
		character.walkSpeed = baseSpeed * 2f;
		Jump();
		Debug.Log("JUMP!!!");
		jumpDirection = (currentTarget.transform.position - base.transform.position).normalized;
		// Clearing isJumper stops DoAltAttack from chaining jumps until something sets it again.
		isJumper = false;
	}

	internal virtual void TouchedGroundAfterJump()
	{
		// Hooked to CharacterTouchedGround in StartController, so every landing ends the jump
		// attack, restores speed and attacks.
		onJumpAttack = false;
		timeSinceLastJump = 0f;
		character.walkSpeed = baseSpeed;
		DoAttack();
	}

	internal virtual void DoAttack()
	{
		if (!character.IsAlive() || character.isFrozen)
		{
			return;
		}
		character.walkSpeed = baseSpeed;
		character.SetDesiredWalkDirection(Vector3.zero);
		SetAttackState();
		character.Attack(currentTarget);
		if ((bool)currentTarget)
		{
			character.AimAt(currentTarget.GetCenterPos());
			character.Attack(currentTarget, triggerDown: true);
		}
		// UpdateAttack counts this down and calls AttackTurnFinished after 0.625 s.
		attackInterval = 0.625f;
		character.JustAddStaggerTime(0.45f);
		ShowAttackLight();
		lastAttackWasJump = !wasGrounded;
		if (!wasGrounded)
		{
			// Invoke finds the method by name, so LateJumpTouch must keep that name.
			Invoke("LateJumpTouch", 0.05f);
		}
	}

	internal override void UpdateAttack()
	{
		attackInterval -= Time.deltaTime;
		if (attackInterval < 0f)
		{
			AttackTurnFinished();
		}
		if ((bool)currentTarget)
		{
			UpdateZombieAttacks();
		}
		else
		{
			InitCoolState();
		}
	}

	private void UpdateZombieAttacks()
	{
		_ = attackInterval;
	}

	internal override void AttackTurnFinished()
	{
		if (checkTargetDead())
		{
			InitCoolState();
		}
		else if (!CheckRepeatedAttack())
		{
			InitSeek();
		}
	}

	public virtual void LateJumpTouch()
	{
		if (character.IsAlive() && !character.isFrozen)
		{
			character.PlayJumpTouchGround();
			TouchedGroundAfterJump();
			if ((bool)shockwaveAttack)
			{
				GameObject gameObject = Object.Instantiate(shockwaveAttack, base.transform.position + Vector3.up * -0.5f, Quaternion.identity, base.transform.parent);
			}
		}
	}

	private bool checkTargetDead()
	{
		if (!currentTarget || !currentTarget.IsAvailableForHunt())
		{
			return true;
		}
		return false;
	}

	private bool CheckRepeatedAttack()
	{
		if ((currentTarget.transform.position - base.transform.position).magnitude <= meleeAttackDistance)
		{
			if (character.IsGrounded())
			{
				DoAttack();
			}
			else
			{
				// If the target is within reach while the zombie is still airborne, it is pushed
				// down and a repeat is reported, so the turn does not fall back to seeking.
				character.AddForceVector(Vector3.down * Time.deltaTime * 5f);
			}
			return true;
		}
		return false;
	}
}
