/*
 * Drives an armed enemy that carries one weapon, built on CharacterBasic. Its hooks translate AI
 * commands, damage, kicks, jumps and the many death kinds into AnimatorHelper triggers, spawned
 * effects and collider changes. StartChar must run first: it may destroy the enemy for the current
 * difficulty, registers it with PlayerDataHelper, and hooks the weapon's fire event to the shoot
 * animation. It also caches the EnemyController and CapsuleCollider that dodging and ground checks
 * read later. Death paths share small flags (deadByOpenChest, shockInstantiated,
 * smokeInstantiated) so that follow-up calls pick matching animations and spawn each effect once.
 */
using System;
using UnityEngine;

public class CharacterArmedShooter : CharacterBasic
{
	/// <summary>
	/// Returns at once until checkNeeded is set and NotOnHardmode allows it, so it can run again on
	/// a later call. Once both gates pass, the check is spent, and an enemy over the difficulty
	/// limit calls CountEnemy(false) when countAsEnemy is set and is then destroyed.
	/// </summary>
	private void CheckViability()
	{
		if (!this.checkNeeded)
		{
			return;
		}
		if (!NotOnHardmode.IsAvailableToDifficultDecisions())
		{
			return;
		}
		// Cleared only after both early returns, so a call rejected by NotOnHardmode leaves the
		// check armed.
		this.checkNeeded = false;
		if (MadMulletCopTM.IsMaxAllowedDifficulty(this.maxAllowedDifficulty))
		{
			if (this.countAsEnemy)
			{
				PlayerDataHelper.instance.CountEnemy(false);
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public override void AwakeChar()
	{
		base.AwakeChar();
	}

	public override void StartChar()
	{
		this.grantsMultiKill = true;
		// The difficulty test runs before any counting, base start or weapon hookup, so a removed
		// enemy never registers.
		if (MadMulletCopTM.IsMaxAllowedDifficulty(this.maxAllowedDifficulty))
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		// grantsMultiKill is set true just above, so this branch is always taken and every started
		// enemy is counted.
		if (this.grantsMultiKill)
		{
			PlayerDataHelper.instance.CountEnemy(true);
			this.countedAsEnemy = true;
		}
		base.StartChar();
		if (this.currentWeapon)
		{
			WeaponBase weaponBase = this.currentWeapon;
			// Every shot from the weapon now runs PlayAttackAnimation. Nothing in this class
			// removes the handler.
			weaponBase.OnFireEvent = (Action)Delegate.Combine(weaponBase.OnFireEvent, new Action(this.PlayAttackAnimation));
		}
		// Cached after base.StartChar, and MayDodgeBullets and IsGroundedCheck read these fields
		// later.
		this.controller = base.GetComponent<EnemyController>();
		this.collider = base.GetComponent<CapsuleCollider>();
		if (this.currentWeapon)
		{
			this.currentWeapon.GotEquippedBy(this);
		}
	}

	internal override void Attack(CharacterBasic currentTarget, bool triggerDown)
	{
		// The target argument is ignored; only the trigger state reaches the weapon.
		if (this.currentWeapon)
		{
			this.currentWeapon.SetTriggerDown(triggerDown);
		}
	}

	internal override void AimAt(Vector3 aimPos)
	{
		base.AimAt(aimPos);
		if (this.currentWeapon)
		{
			this.currentWeapon.transform.LookAt(aimPos);
		}
	}

	internal override bool MayDodgeBullets()
	{
		// A dodge needs a positive avoid chance, no earlier jump by the controller and a living
		// character. The controller comes from StartChar.
		return this.controller.avoidPlayerAimChance > 0f && !this.controller.jumpedBefore && this.IsAlive();
	}

	internal override void DoBulletDodge()
	{
		base.DoBulletDodge();
		if (this.MayDodgeBullets())
		{
			this.controller.DoABarrelRoll();
		}
	}

	public override void UpdateChar()
	{
		base.UpdateChar();
		if (this.animator)
		{
			// Feeds a fresh random value every frame, before the alive check, so dead bodies still
			// get it.
			this.animator.SetFloat("Random", u.RandomN());
		}
		if (!this.IsAlive())
		{
			return;
		}
		// Detects landing: isJumpingFlag is set by SetJump and cleared once the character is
		// grounded and no longer moving upward.
		if (this.isJumpingFlag && this.IsGrounded(false))
		{
			if (this.GetForceVector().y > 0f)
			{
				// Still rising while touching ground, so the landing waits for a later frame.
				return;
			}
			this.SetTouchGroundStagger();
			if (this.isFrozen)
			{
				// A frozen character takes 5 damage on landing instead of playing the touch-ground
				// animation.
				this.DoDamage(5f, base.transform.position, CharacterZero.DamageType.Standard, Vector3.up);
			}
			else if (this.animator && this.IsAlive() && !this.isFrozen)
			{
				this.animator.Play("Jump Touch Ground");
			}
			this.isJumpingFlag = false;
		}
	}

	public override void UpdateWalkAnimation()
	{
		// Walking starts only above half a unit of desired direction, on ground, out of stagger
		// and not mid-jump.
		if (this.IsAlive() && this.desiredWalkDirection.magnitude > 0.5f && this.IsGrounded(false) && !this.IsOnStagger() && !this.isJumpingFlag)
		{
			this.SetWalk();
		}
	}

	public void PlayAttackAnimation()
	{
		// While dirtyAvoidRepetition is set the shoot trigger is skipped. Otherwise the flag is
		// passed on as false.
		if (this.dirtyAvoidRepetition)
		{
			return;
		}
		if (this.animator)
		{
			this.animator.SetTrigger("SetShoot", this.dirtyAvoidRepetition);
		}
	}

	internal override void SetJump()
	{
		if (this.animator)
		{
			this.animator.Play("Jump Start");
			this.animator.TriggerAnimation("SetJump", false);
		}
		// Read by UpdateChar and UpdateWalkAnimation until the landing clears it.
		this.isJumpingFlag = true;
	}

	public override bool DoDamage(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
	{
		return base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
	}

	internal override bool IsGroundedCheck(bool debug = false)
	{
		Vector3 origin = base.transform.position;
		Vector3 direction = Vector3.down;
		// Used only without a CharacterController, measured from the capsule center. With a
		// controller of height 2 and skin width 0.08, the distance is 1 + 0.16 = 1.16.
		float groundCheckDistance = 1.225f;
		if (this.characterController)
		{
			origin = base.transform.position + this.characterController.center;
			groundCheckDistance = this.characterController.height * 0.5f;
			groundCheckDistance += this.characterController.skinWidth * 2f;
		}
		else
		{
			origin = base.transform.position + this.collider.center;
		}
		RaycastHit raycastHit;
		// Debug only: logs and draws the hit. The ground raycast below still runs either way.
		if (debug && Physics.Raycast(origin, direction, out raycastHit, groundCheckDistance, (int)LayerData.instance.defaultMask))
		{
			UnityEngine.Debug.Log(string.Concat(new string[]
			{
				"debug grounded true ",
				raycastHit.distance.ToString(),
				" hit on ",
				raycastHit.collider.name,
				" uses char controller ",
				this.characterController?.ToString()
			}));
			UnityEngine.Debug.DrawLine(origin, raycastHit.point, Color.red);
			UnityEngine.Debug.DrawLine(raycastHit.point, raycastHit.point + Vector3.right, Color.blue);
			UnityEngine.Debug.DrawLine(origin, origin + Vector3.down * 0.5f, Color.green);
		}
		bool grounded = Physics.Raycast(origin, direction, out raycastHit, groundCheckDistance, (int)LayerData.instance.defaultMask);
		if (grounded)
		{
			// Remembers what was hit and lets the base class treat dead things under the
			// character.
			this.lastIsGroundedCollider = raycastHit.collider;
			base.IsGroundedCheckForDeadThings(raycastHit);
		}
		else if (this.characterController)
		{
			// With a controller, a missed ray falls back to its stored grounded flag. Without one,
			// a miss means airborne.
			grounded = this.characterControllerIsGrounded;
		}
		return grounded;
	}

	internal override void GetKilled(CharacterZero.DeathType killcode = CharacterZero.DeathType.standard)
	{
		// The controller and weapon are told first, then the weapon is hidden before the base kill
		// runs.
		if (this.controller)
		{
			this.controller.FlagEnemyKilledForSomeReason(killcode);
		}
		if (this.currentWeapon)
		{
			this.currentWeapon.OwnerWasKilled();
			this.currentWeapon.gameObject.SetActive(false);
		}
		base.GetKilled(killcode);
		// Called by name after 0.1 s, so renaming LateDeathColliderResize silently breaks it. The
		// body also moves to the DeadBody layer.
		base.Invoke("LateDeathColliderResize", 0.1f);
		base.gameObject.layer = LayerMask.NameToLayer("DeadBody");
		UnityEngine.Debug.Log("Killed " + base.name);
	}

	public void LateDeathColliderResize()
		{
		// Shrinks the corpse's collider. Height 2 becomes 0.6, radius 0.5 becomes 0.375, and the
		// center's y is set to -0.5. It uses the CharacterController when present, else the
		// CapsuleCollider.
		CharacterController charController = base.GetComponent<CharacterController>();
		if (charController)
		{
				this.ChangeCharHeight(1f);
			charController.height *= 0.3f;
			charController.radius *= 0.75f;
			Vector3 center = charController.center;
			center.y = -0.5f;
			charController.center = center;
		}
		else
		{
			CapsuleCollider capsule = base.GetComponent<CapsuleCollider>();
			if (capsule)
			{
				capsule.height *= 0.3f;
				capsule.radius *= 0.75f;
				Vector3 capsuleCenter = capsule.center;
				capsuleCenter.y = -0.5f;
				capsule.center = capsuleCenter;
			}
		}
	}

	internal override void SetAttack()
	{
		if (this.animator)
		{
			this.animator.SetTrigger("SetShoot", true);
		}
	}

	internal override void ForceAttack()
	{
		// Fires the weapon directly instead of going through SetTriggerDown as Attack does.
		this.currentWeapon.DoShoot(false);
	}

	internal override void SetIddle()
	{
		if (this.animator)
		{
			this.animator.SetTrigger("SetIddle", true);
		}
	}

	internal override void SetWalk()
	{
		if (this.animator)
		{
			this.animator.SetTrigger("SetWalk", true);
		}
	}

	public override bool HitByPlayerKick(Vector3 position, Vector3 dir, float ratio = 1f, CharacterZero.DamageType damageType = CharacterZero.DamageType.Standard)
	{
		float kickStrength = 1f;
		// With StrongKicks, kick damage, push direction and the ratio passed to the base are all
		// doubled.
		if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.StrongKicks))
		{
			kickStrength = 2f;
			InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.StrongKicks, 1f, false);
		}
		if (this.playerKickKillsInstantly)
		{
			UnityEngine.Debug.Log("insta kick kill " + damageType.ToString());
			ScoreSystem.GrantScore(ScoreSystem.ScoreType.KickSomeAss, base.transform.position + dir.normalized * 5f, false);
			// Deals the current health plus 10, e.g. 30 health takes 40, so the kick always
			// exceeds what remains.
			this.DoDamage(this.healthCurrent + 10f, position, CharacterZero.DamageType.Push, dir * kickStrength);
			return true;
		}
		// A normal kick deals 0.5125, or 1.025 with StrongKicks.
		this.DoDamage(0.5125f * kickStrength, position, CharacterZero.DamageType.Push, dir * kickStrength);
		// The blocking animation plays only when KickStunPenalty returns false.
		if (this.animator && !this.KickStunPenalty())
		{
			this.animator.Play("Blocking");
		}
		return base.HitByPlayerKick(position, dir, ratio * kickStrength, damageType);
	}

	internal override void SetStaggered()
	{
		if (!this.IsAlive())
		{
			return;
		}
		// Also checks the health value, so a character still flagged alive at zero health skips
		// the hit animation.
		if (this.healthCurrent <= 0f)
		{
			return;
		}
		if (this.playOnHitAnimation && this.animator)
		{
			this.animator.Play("On Hit");
		}
	}

	internal override void SetReact()
	{
		if (this.animator)
		{
			this.animator.SetTrigger("SetReact", true);
		}
	}

	internal override void SetDie()
	{
		if (this.animator)
		{
			this.animator.SetTrigger("SetDie", true);
		}
	}

	internal override void SetDieHeatshot(int headshotCode = 0)
	{
		// The headshot sound plays at the head when headRef is set, else at the body center.
		if (this.headRef)
		{
			AudioManager.instance.PlayAudio("event:/SFX/SFX_Gameplay/sfx_gp_effects/sfx_gp_headshot", this.headRef.position);
		}
		else
		{
			AudioManager.instance.PlayAudio("event:/SFX/SFX_Gameplay/sfx_gp_effects/sfx_gp_headshot", base.GetCenterPos());
		}
		// Code 1 and code 2 pick their own triggers. Any other code, including the default 0,
		// plays the plain headshot death.
		if (headshotCode == 1)
		{
				if (this.animator)
				{
					this.animator.SetTrigger("SetDieHeadshotZero", true);
				}
		}
		else if (headshotCode == 2)
		{
			if (this.animator)
			{
				this.animator.SetTrigger("SetDieHeadshotByBottle", true);
			}
		}
		else if (this.animator)
		{
			this.animator.SetTrigger("SetDieHeadshot", true);
		}
	}

	public override void ResetAniTrigger()
	{
		base.ResetAniTrigger();
		if (this.animator)
		{
			this.animator.ResetTrigger();
		}
	}

	internal override void SetDieShotgunAlt()
	{
		base.SetDieShotgunAlt();
		if (this.animator)
		{
			this.animator.SetTrigger("SetDieShotgun", true);
		}
	}

	public override void SetDieSwordChop(bool leftcut = false)
	{
		if (this.hitByPlayer)
		{
			GameDataHelper.FlagAchievCount(21);
		}
		// The flag is inverted, so a false argument mirrors the spawned half body. The base call
		// always gets false.
		leftcut = !leftcut;
		base.SetDieSwordChop(false);
		if (this.animator)
		{
			this.animator.SetTrigger("SetDieSword", true);
		}
		if (this.swordChopHalfbody)
		{
			GameObject gameObject;
			// Without a billboardRef the half body spawns at headRef. With one, it spawns one unit
			// above it.
			if (!this.billboardRef)
			{
				gameObject = UnityEngine.Object.Instantiate<GameObject>(this.swordChopHalfbody, this.headRef.position, this.headRef.rotation, base.transform.parent);
			}
			else
			{
				gameObject = UnityEngine.Object.Instantiate<GameObject>(this.swordChopHalfbody, this.billboardRef.position + Vector3.up, this.billboardRef.rotation, base.transform.parent);
			}
			if (leftcut)
			{
				// Mirrors both the spawned piece and this character on x so they match.
				Vector3 localScale = gameObject.transform.localScale;
				localScale.x *= -1f;
				gameObject.transform.localScale = localScale;
				Vector3 localScale2 = base.transform.localScale;
				localScale2.x *= -1f;
				base.transform.localScale = localScale2;
			}
			gameObject.SetActive(true);
		}
	}

	public override void SetDieChestBlow()
	{
		// Mirrored about half the time. Reuses the sword-chop base death and trigger.
		bool mirrored = pelderen.Utils.Random(0f, 1f) > 0.5f;
		mirrored = !mirrored;
		base.SetDieSwordChop(false);
		if (this.animator)
		{
			this.animator.SetTrigger("SetDieSword", true);
		}
		if (this.chestBlow)
		{
			GameObject gameObject;
			if (!this.billboardRef)
			{
				gameObject = UnityEngine.Object.Instantiate<GameObject>(this.chestBlow, this.headRef.position, this.headRef.rotation, base.transform.parent);
			}
			else
			{
				gameObject = UnityEngine.Object.Instantiate<GameObject>(this.chestBlow, this.billboardRef.position, this.billboardRef.rotation, base.transform.parent);
			}
			if (mirrored)
			{
				Vector3 localScale = gameObject.transform.localScale;
				localScale.x *= -1f;
				gameObject.transform.localScale = localScale;
				Vector3 localScale2 = base.transform.localScale;
				localScale2.x *= -1f;
				base.transform.localScale = localScale2;
			}
		}
	}

	public override void SetAniTrigger(string trigger)
	{
		if (this.animator)
		{
			this.animator.SetTrigger(trigger, true);
		}
	}

	/// <summary>
	/// Unlike the single-argument overload, which always passes true, this passes the caller's
	/// avoidRepetition flag.
	/// </summary>
	public void SetAniTrigger(string trigger, bool avoidRepetition)
	{
		if (this.animator)
		{
			this.animator.SetTrigger(trigger, avoidRepetition);
		}
	}

	internal override void SetDieNutshot()
	{
		if (this.animator)
		{
			this.animator.SetTrigger("SetDieNutshot", true);
		}
	}

	internal override void SetTouchGroundAfterJump()
	{
		base.SetTouchGroundAfterJump();
	}

	internal override void PlayJumpTouchGround()
	{
		if (!this.IsAlive())
		{
			return;
		}
		if (this.isFrozen)
		{
			return;
		}
		base.PlayJumpTouchGround();
		// Adds a touch-ground stagger only when the current stagger is under 0.3.
		if (this.GetCurrentStaggerTime() < 0.3f)
		{
			this.SetTouchGroundStagger();
		}
		if (this.animator)
		{
			this.animator.Play("Jump Touch Ground");
		}
		this.isJumpingFlag = false;
	}

	internal override void SetDieFlying(bool openChest = false)
	{
		// Stored so a later wall or ground hit picks the chest variants. The base always gets
		// false.
		this.deadByOpenChest = openChest;
		base.SetDieFlying(false);
		if (this.animator)
		{
			if (openChest)
			{
				this.animator.SetTrigger("SetDieFallChest", true);
			}
			else
			{
				this.animator.SetTrigger("SetDieFall", true);
			}
		}
	}

	internal override void SetDieSpin()
	{
		base.SetDieSpin();
		if (this.animator)
		{
			if (GameDataHelper.i.useEnemySpinningAnimation)
			{
				this.animator.SetTrigger("SetSpin", true);
			}
			else
			{
				this.animator.SetTrigger("SetDieFallGround", true);
			}
		}
	}

	internal override void SetDieFlyingWallhit()
	{
		if (this.animator)
		{
			if (this.deadByOpenChest)
			{
				this.animator.SetTrigger("SetDieFallWallChest", true);
			}
			else
			{
				this.animator.SetTrigger("SetDieFallWall", true);
			}
		}
	}

	internal override void SetDieFlyingGroundhit()
	{
		if (this.deadByOpenChest)
		{
			if (this.animator)
			{
				this.animator.SetTrigger("SetDieFallGroundChest", true);
			}
		}
		else if (this.animator)
		{
			this.animator.SetTrigger("SetDieFallGround", true);
		}
	}

	internal override void PlayShockDeath()
	{
		// Guards the shock effect so repeated calls spawn it once.
		if (this.shockInstantiated)
		{
			return;
		}
		base.PlayShockDeath();
		if (this.animator)
		{
			this.animator.SetTrigger("SetDieEletricStay", true);
		}
		GlobalLightFlicker.Flick();
		// Loaded from Resources by path and parented to the animator so it follows the body.
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(Resources.Load("effects/shock9i") as GameObject);
		gameObject.transform.position = base.transform.position;
		if (this.animator)
		{
			gameObject.transform.parent = this.animator.transform;
		}
		this.shockInstantiated = true;
		this.shockEffect = gameObject;
	}

	internal override void PlayShockDeathFinal()
	{
		if (this.animator)
		{
			this.animator.SetTrigger("SetDieEletric", true);
		}
		base.PlayShockDeathFinal();
		// The final trigger and base call run every time, but the delayed smoke and cleanup are
		// scheduled only once.
		if (this.smokeInstantiated)
		{
			return;
		}
		this.smokeInstantiated = true;
		// Smoke appears at 1.5 s, when the shock effect is destroyed, and EndPostShockEffect
		// destroys it again at 2.5 s if still present.
		base.Invoke("ShowPostShockSmoke", 1.5f);
		base.Invoke("EndPostShockEffect", 2.5f);
	}

	public void ShowPostShockSmoke()
	{
		if (this.shockEffect)
		{
			UnityEngine.Object.Destroy(this.shockEffect);
		}
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(Resources.Load("effects/smoke6a") as GameObject);
		// Placed 0.75 below the character's origin and 0.25 forward along the animator's facing.
		gameObject.transform.position = base.transform.position + Vector3.up * -0.75f + this.animator.transform.forward * 0.25f;
		if (this.animator)
		{
			gameObject.transform.parent = this.animator.transform;
		}
	}

	public void EndPostShockEffect()
	{
		if (this.shockEffect)
		{
			UnityEngine.Object.Destroy(this.shockEffect);
		}
	}

	public override void FreezeMeeee()
	{
		base.FreezeMeeee();
		if (this.rigidbody)
		{
			// An instant upward velocity change of 150 on freezing.
			this.rigidbody.AddForce(base.transform.up * 150f, ForceMode.VelocityChange);
		}
		if (this.animator)
		{
			this.animator.SetTrigger("SetFreeze", true);
		}
	}

	internal override void FlagFatalityMade()
	{
		base.FlagFatalityMade();
		// Null entries are skipped. GrabbedOnFinish hides the same objects before its base call.
		for (int i = 0; i < this.disableOnFinish.Length; i++)
		{
			GameObject gameObject = this.disableOnFinish[i];
			if (gameObject)
			{
				gameObject.SetActive(false);
			}
		}
	}

	public override void GrabbedOnFinish()
	{
		for (int i = 0; i < this.disableOnFinish.Length; i++)
		{
			GameObject gameObject = this.disableOnFinish[i];
			if (gameObject)
			{
				gameObject.SetActive(false);
			}
		}
		base.GrabbedOnFinish();
	}

	/// <summary>
	/// Every animation call in this class checks this for null first.
	/// </summary>
	public AnimatorHelper animator;

	public WeaponBase currentWeapon;

	internal EnemyController controller;

	public float flyHeight;

	public bool countAsEnemy = true;

	/// <summary>
	/// Enemies at or over this difficulty limit, as judged by MadMulletCopTM, are destroyed at
	/// start or in CheckViability.
	/// </summary>
	public MadMulletCopTM.GameDifficulty maxAllowedDifficulty = MadMulletCopTM.GameDifficulty.OhMyGoshi;

	/// <summary>
	/// Lets CheckViability pass its gates only once.
	/// </summary>
	private bool checkNeeded = true;

	private CapsuleCollider collider;

	public GameObject swordChopHalfbody;

	public GameObject chestBlow;

	public bool playOnHitAnimation = true;

	private bool countedAsEnemy;

	/// <summary>
	/// Set from outside the class. While true, weapon-fired shoot animations are suppressed.
	/// </summary>
	internal bool dirtyAvoidRepetition;

	public bool playerKickKillsInstantly;

	private bool deadByOpenChest;

	private GameObject shockEffect;

	private bool shockInstantiated;

	private bool smokeInstantiated;

	/// <summary>
	/// Objects hidden on a fatality or when grabbed on finish.
	/// </summary>
	public GameObject[] disableOnFinish;
}
