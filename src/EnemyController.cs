/*
 * Drives one enemy's AI and keeps a static registry of live enemy controllers that player-side
 * code queries for targets. Each enemy moves between a cool state and a hostile state; the hostile
 * state alternates between standing to attack and pursuing, and a single reactionTimer, counted
 * down in UpdateControl, paces every step. Instances join enemyControllers in OnEnable and leave
 * it in OnDisable or on their first dead update. The static queries walk that list to pick targets
 * for fatalities, kicks, auto-aim, highlighting and flashbangs. Ambush enemies stay disabled until
 * the player enters a radius around their start point, then drop in from above.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pelderen;

public class EnemyController : BaseController
{
	/// <summary>
	/// Stores the start position because the character is disabled until the ambush fires, so the
	/// trigger distance is measured from this fixed point.
	/// </summary>
	private void SetAmbushPoint()
	{
		this.ambushPoint = base.transform.position;
	}

	/// <summary>
	/// Shows in the editor where an ambush enemy will appear: a line to the first surface within 64
	/// units straight up, matching the raycast in InitJumpAmbush, plus the trigger radius.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		if (!this.ambushJump)
		{
			return;
		}
		Vector3 position = base.transform.position;
		RaycastHit raycastHit;
		if (Physics.Raycast(base.transform.position, Vector3.up, out raycastHit, 64f))
		{
			Vector3 point = raycastHit.point;
			Gizmos.color = Color.magenta + Color.white * 0.5f;
			Gizmos.DrawLine(base.transform.position, raycastHit.point);
			Gizmos.DrawWireSphere(raycastHit.point, 0.7f);
		}
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(base.transform.position, this.ambushTriggerRadius);
	}

	private void OnEnable()
	{
		EnemyController.enemyControllers.Add(this);
	}

	/// <summary>
	/// firstDeadUpdate makes UpdateDeadOne run on the first dead frame only.
	/// </summary>
	internal override void UpdateDead()
	{
		base.UpdateDead();
		if (this.firstDeadUpdate)
		{
			this.UpdateDeadOne();
			this.firstDeadUpdate = false;
		}
	}

	/// <summary>
	/// Removes the enemy from the registry so the target queries stop returning the corpse, and
	/// turns off its outline.
	/// </summary>
	internal virtual void UpdateDeadOne()
	{
		this.ExitFromBlindStatus();
		if (EnemyController.enemyControllers.Contains(this))
		{
			EnemyController.enemyControllers.Remove(this);
		}
		if (this.outline)
		{
			this.outline.enabled = false;
		}
	}

	private void OnDisable()
	{
		this.ExitFromBlindStatus();
		if (EnemyController.enemyControllers.Contains(this))
		{
			EnemyController.enemyControllers.Remove(this);
		}
	}

	/// <summary>
	/// Runs the setup in order: type, slide setting, ambush, targeting, then attack range.
	/// </summary>
	public override void StartController()
	{
		base.StartController();
		// Picks the enemy type whose enum name appears in the object name; if several match, the
		// last one in enum order wins.
		foreach (object obj in Enum.GetValues(typeof(EnemyPositionTool.EnemyType)))
		{
			EnemyPositionTool.EnemyType enemyType = (EnemyPositionTool.EnemyType)obj;
			if (base.name.Contains(enemyType.ToString() ?? ""))
			{
				this.enemyType = enemyType;
			}
		}
		this.character.isSlideSpinnable = this.isSlideSpinnable;
		// An ambush enemy is hidden and idle. dontHostileifJumping keeps OnAmbushJump true while
		// it is still airborne after the drop.
		if (this.ambushJump)
		{
			this.SetAmbushPoint();
			this.InitCoolState();
			this.character.EnableCharacter(false);
			this.dontHostileifJumping = true;
		}
		if (this.forceExplicitTarget)
		{
			this.SetExplicitTarget(this.currentTarget);
		}
		else
		{
			this.InitCoolState();
		}
		// For example, an attackRange of 10 gives a safeAttackRange of 6.
		this.safeAttackRange = this.attackRange * 0.6f;
	}

	/// <summary>
	/// Turns the proximity outline on for enemies closer than 20 units to centerpos; with show
	/// false every enemy's proximity outline is cleared.
	/// </summary>
	public static void HighlightEnemies(Vector3 centerpos, bool show = true)
	{
		for (int i = 0; i < EnemyController.enemyControllers.Count; i++)
		{
			bool isNear = false;
			if (show)
			{
				isNear = (Vector3.Distance(centerpos, EnemyController.enemyControllers[i].transform.position) < 20f);
			}
			EnemyController.enemyControllers[i].Show(show & isNear);
		}
	}

	public bool IsAlive()
	{
		return this.character.IsAlive();
	}

	/// <summary>
	/// A dead enemy never gets a proximity outline, whatever v says.
	/// </summary>
	private void Show(bool v)
	{
		if (!this.character.IsAlive())
		{
			v = false;
		}
		this.outlineByProximity = v;
	}

	/// <summary>
	/// Starts a 0.35-second highlight that UpdateOutline counts down each frame.
	/// </summary>
	public void HighlightThis()
	{
		this.outlineByHighlight = 0.35f;
	}

	/// <summary>
	/// The outline shows while the enemy is alive and either near (HighlightEnemies) or
	/// highlighted; highlight selects outline color 2, otherwise 1.
	/// </summary>
	private void UpdateOutline()
	{
		if (!base.enabled)
		{
			return;
		}
		bool highlighted = this.outlineByHighlight > 0f;
		if (highlighted)
		{
			this.outlineByHighlight -= Time.deltaTime;
		}
		if (this.outline)
		{
			this.outline.color = (highlighted ? 2 : 1);
			this.outline.enabled = (this.character.IsAlive() && (this.outlineByProximity | highlighted));
		}
	}

	/// <summary>
	/// Returns the closest enemy that can take a fatality, is not excluded by
	/// avoidFatalityOverride, is kickable (or forceKickAll is set) and passes the 0.75 on-view
	/// test. Returns null when none qualify.
	/// </summary>
	public static EnemyController GetNearestEnemyOnViewForFatality(Vector3 pos, Vector3 lookDir, float maxLookRange, bool forceKickAll = false)
	{
		// Starting at maxLookRange + 1 admits enemies up to just under one unit past maxLookRange.
		float nearestDistance = maxLookRange + 1f;
		int nearestIndex = -1;
		for (int i = 0; i < EnemyController.enemyControllers.Count; i++)
		{
			if (!(EnemyController.enemyControllers[i] == null) && !EnemyController.enemyControllers[i].avoidFatalityOverride && EnemyController.enemyControllers[i].character.IsAvailableForFatality())
			{
				if (forceKickAll || EnemyController.enemyControllers[i].IsKickableByDashSlide())
				{
					float distance = Vector3.Distance(pos, EnemyController.enemyControllers[i].transform.position);
					if (distance < nearestDistance && PlayerCameraControl.TargetIsOnView(EnemyController.enemyControllers[i].transform.position, 0.75f))
					{
						nearestDistance = distance;
						nearestIndex = i;
					}
				}
			}
		}
		if (nearestIndex >= 0)
		{
			return EnemyController.enemyControllers[nearestIndex];
		}
		return null;
	}

	internal virtual void SetDiffRatio(float ratio)
	{
	}

	/// <summary>
	/// Returns every huntable, kickable enemy within maxLookRange + 1, with no on-view test. The
	/// result is a shared static list that is cleared on the next call, so callers must copy it to
	/// keep it.
	/// </summary>
	public static List<EnemyController> GetNearestEnemiesOnView(Vector3 pos, Vector3 lookDir, float maxLookRange, bool forceKickAll = false)
	{
		EnemyController.enemiesToReturn.Clear();
		float maxDistance = maxLookRange + 1f;
		for (int i = 0; i < EnemyController.enemyControllers.Count; i++)
		{
			if (!(EnemyController.enemyControllers[i] == null) && EnemyController.enemyControllers[i].character.IsAvailableForHunt())
			{
				if (forceKickAll || EnemyController.enemyControllers[i].IsKickableByDashSlide())
				{
					if (Vector3.Distance(pos, EnemyController.enemyControllers[i].transform.position) < maxDistance)
					{
						EnemyController.enemiesToReturn.Add(EnemyController.enemyControllers[i]);
					}
				}
			}
		}
		return EnemyController.enemiesToReturn;
	}

	public static EnemyController GetNearestEnemyOnView(Vector3 pos, Vector3 lookDir, float maxLookRange, bool forceKickAll = false)
	{
		float nearestDistance = maxLookRange + 1f;
		int nearestIndex = -1;
		for (int i = 0; i < EnemyController.enemyControllers.Count; i++)
		{
			if (!(EnemyController.enemyControllers[i] == null) && EnemyController.enemyControllers[i].character.IsAvailableForHunt())
			{
				if (forceKickAll || EnemyController.enemyControllers[i].IsKickableByDashSlide())
				{
					float distance = Vector3.Distance(pos, EnemyController.enemyControllers[i].transform.position);
					if (distance < nearestDistance && PlayerCameraControl.TargetIsOnView(EnemyController.enemyControllers[i].transform.position, 0.75f))
					{
						nearestDistance = distance;
						nearestIndex = i;
					}
				}
			}
		}
		if (nearestIndex >= 0)
		{
			return EnemyController.enemyControllers[nearestIndex];
		}
		return null;
	}

	/// <summary>
	/// Picks the enemy nearest the screen center within maxLookRange, skipping enemies still in an
	/// ambush drop. There are two modes. With regulateByDistance, the required center dot rises
	/// with distance and the nearest passing enemy wins. Without it, each passing enemy is scored
	/// on closeness and centering together.
	/// </summary>
	public static EnemyController GetNearestEnemyOnCenter(Vector3 pos, Vector3 lookDir, float maxLookRange, bool forceKickAll = false, float minDot = 0.95f, bool regulateByDistance = false)
	{
		float dotThreshold = minDot;
		int bestIndex = -1;
		float nearestDistance = 99999f;
		float distanceScale = 20f;
		float bestScore = 0f;
		for (int i = 0; i < EnemyController.enemyControllers.Count; i++)
		{
			// requiredDot resets to dotThreshold each iteration. In the scored mode dotThreshold
			// rises to each new best's centerDot, so a later enemy must be more centered than the
			// current best even to be scored.
			float requiredDot = dotThreshold;
			if (!(EnemyController.enemyControllers[i] == null) && EnemyController.enemyControllers[i].character.IsAvailableForHunt() && !EnemyController.enemyControllers[i].OnAmbushJump())
			{
				if (forceKickAll || EnemyController.enemyControllers[i].IsKickableByDashSlide())
				{
					float distance = Vector3.Distance(pos, EnemyController.enemyControllers[i].transform.position);
					// Distance is clamped to 2..20 and divided by 20. For example, 10 units gives
					// 0.5, and in regulated mode a required dot of lerp(0.98, 1, 0.5) = 0.99.
					float distanceRatio = Mathf.Clamp(distance, 2f, distanceScale);
					distanceRatio /= distanceScale;
					if (regulateByDistance)
					{
						requiredDot = Mathf.Lerp(0.98f, 1f, distanceRatio);
					}
					if (distance <= maxLookRange)
					{
						float centerDot = PlayerCameraControl.TargetIsOnCenterDot(EnemyController.enemyControllers[i].transform.position);
						if (centerDot > requiredDot)
						{
							if (regulateByDistance)
							{
								if (distance < nearestDistance)
								{
									nearestDistance = distance;
									bestIndex = i;
								}
							}
							else
							{
								// Worked example: maxLookRange 20, distance 5 gives closeness
								// 0.75; minDot 0.95 and centerDot 0.99 give centeredness 0.04 /
								// 0.05 = 0.8, so the score is 1.55.
								float clampedDistance = Mathf.Clamp(distance, 1f, maxLookRange);
								float closeness = 1f - clampedDistance / maxLookRange;
								// A minDot of 1 or more, or below 0, would make this span zero or
								// above one, so it falls back to 1.
								float dotSpan = 1f - minDot;
								if (dotSpan <= 0f || dotSpan > 1f)
								{
									dotSpan = 1f;
								}
								float centeredness = (centerDot - minDot) / dotSpan;
								float score = closeness + centeredness;
								// bestScore starts at 0, so a candidate needs a positive score to
								// be chosen.
								if (score > bestScore)
								{
									dotThreshold = centerDot;
									bestScore = score;
									bestIndex = i;
								}
							}
						}
					}
				}
			}
		}
		if (bestIndex >= 0)
		{
			return EnemyController.enemyControllers[bestIndex];
		}
		return null;
	}

	internal virtual void FlagEnemyKilledForSomeReason(CharacterZero.DeathType killcode = CharacterZero.DeathType.standard)
	{
	}

	/// <summary>
	/// Works like GetNearestEnemyOnCenter, but the enemy pass and the AutoaimTargetHelper pass
	/// share dotThreshold, bestIndex and nearestDistance. Because the helper targets run second, any
	/// helper target that passes becomes the pick. bestIsHelperTarget then records which list
	/// bestIndex indexes into.
	/// </summary>
	public static CharacterZero GetNearestEnemyOnCenterAutoAimVer(Vector3 pos, Vector3 lookDir, float maxLookRange, bool forceKickAll = false, float minDot = 0.95f, bool regulateByDistance = false)
	{
		float dotThreshold = minDot;
		int bestIndex = -1;
		float nearestDistance = 99999f;
		float distanceScale = 20f;
		// The regulated required dot runs from 0.965 at 2 units or closer up to 1.0 at 20 units or
		// farther. At 20+ units a target therefore needs a dot above 1.0.
		float regulatedMinDot = 0.965f;
		bool bestIsHelperTarget = false;
		for (int i = 0; i < EnemyController.enemyControllers.Count; i++)
		{
			float requiredDot = dotThreshold;
			if (!(EnemyController.enemyControllers[i] == null) && EnemyController.enemyControllers[i].character.IsAvailableForHunt())
			{
				if (forceKickAll || EnemyController.enemyControllers[i].IsKickableByDashSlide())
				{
					float distance = Vector3.Distance(pos, EnemyController.enemyControllers[i].transform.position);
					float distanceRatio = Mathf.Clamp(distance, 2f, distanceScale);
					distanceRatio /= distanceScale;
					if (regulateByDistance)
					{
						requiredDot = Mathf.Lerp(regulatedMinDot, 1f, distanceRatio);
					}
					if (distance <= maxLookRange)
					{
						float centerDot = PlayerCameraControl.TargetIsOnCenterDot(EnemyController.enemyControllers[i].transform.position);
						if (centerDot > requiredDot)
						{
							if (regulateByDistance)
							{
								if (distance < nearestDistance)
								{
									nearestDistance = distance;
									bestIndex = i;
								}
							}
							else
							{
								// In this version the latest enemy that passes becomes the pick.
								// Because the threshold rises to its dot, each later pick is more
								// centered than the one before.
								dotThreshold = centerDot;
								bestIndex = i;
							}
						}
					}
				}
			}
		}
		// dotThreshold carries over from the enemy pass. Without regulateByDistance, a helper
		// target must therefore beat the best enemy's center dot to win.
		for (int j = 0; j < AutoaimTargetHelper.targets.Count; j++)
		{
			float requiredDot = dotThreshold;
			// Helper targets are checked only for being alive, not for hunt availability or
			// kickability.
			if (!(AutoaimTargetHelper.targets[j] == null) && !(AutoaimTargetHelper.targets[j].character == null) && AutoaimTargetHelper.targets[j].character.IsAlive())
			{
				float distance = Vector3.Distance(pos, AutoaimTargetHelper.targets[j].transform.position);
				float distanceRatio = Mathf.Clamp(distance, 2f, distanceScale);
				distanceRatio /= distanceScale;
				if (regulateByDistance)
				{
					requiredDot = Mathf.Lerp(regulatedMinDot, 1f, distanceRatio);
				}
				if (distance <= maxLookRange)
				{
					float centerDot = PlayerCameraControl.TargetIsOnCenterDot(AutoaimTargetHelper.targets[j].transform.position);
					if (centerDot > requiredDot)
					{
						if (regulateByDistance)
						{
							if (distance < nearestDistance)
							{
								nearestDistance = distance;
								bestIndex = j;
								bestIsHelperTarget = true;
							}
						}
						else
						{
							dotThreshold = centerDot;
							bestIndex = j;
							bestIsHelperTarget = true;
						}
					}
				}
			}
		}
		if (bestIndex >= 0)
		{
			if (bestIsHelperTarget)
			{
				return AutoaimTargetHelper.targets[bestIndex].character;
			}
			return EnemyController.enemyControllers[bestIndex].character;
		}
		return null;
	}

	/// <summary>
	/// True when any huntable enemy stands within 1.25 units of pos.
	/// </summary>
	public static bool IsGhostingEnemy(Vector3 pos)
	{
		for (int i = 0; i < EnemyController.enemyControllers.Count; i++)
		{
			if (!(EnemyController.enemyControllers[i] == null) && EnemyController.enemyControllers[i].character.IsAvailableForHunt() && Vector3.Distance(pos, EnemyController.enemyControllers[i].transform.position) < 1.25f)
			{
				return true;
			}
		}
		return false;
	}

	private bool IsKickableByDashSlide()
	{
		return this.character.isKickableBySlide;
	}

	private void OnDrawGizmos()
	{
	}

	/// <summary>
	/// Per-frame AI. The order matters. A pending ambush only checks its trigger. A dead enemy
	/// stops walking. Stagger and blindness stop the reaction timer. Only then does the current
	/// state run.
	/// </summary>
	public override void UpdateControl()
	{
		if (!MainPlayer.instance || !MainPlayer.instance.transform)
		{
			return;
		}
		if (this.ambushJump)
		{
			// Measured from the stored ambushPoint, because the disabled character does not move
			// until the ambush fires.
			if (Vector3.Distance(this.ambushPoint, MainPlayer.instance.transform.position) < this.ambushTriggerRadius)
			{
				this.InitHostileStateInstantly(MainPlayer.instance);
				this.InitJumpAmbush();
			}
			return;
		}
		this.UpdateOutline();
		if (!this.character.IsAlive())
		{
			this.character.SetDesiredWalkDirection(Vector3.zero);
			return;
		}
		base.UpdateControl();
		if (this.character.IsOnStagger())
		{
			return;
		}
		// While blind the enemy does nothing else; when the timer reaches zero, the stun effect is
		// removed.
		if (this.blindStatusTime > 0f)
		{
			this.blindStatusTime -= Time.deltaTime;
			if (this.blindStatusTime <= 0f)
			{
				this.ExitFromBlindStatus();
			}
			return;
		}
		// reactionTimer runs on scaled game time, so a slowed surreal time scale also slows enemy
		// reactions.
		this.reactionTimer -= Time.deltaTime * MadMulletCopTM.instance.GetSurrealTimeScale();
		if (this.currentState == this.ST_COOL)
		{
			this.UpdateStateCool();
			return;
		}
		if (this.currentState == this.ST_HOSTILE)
		{
			this.UpdateStateHostile();
		}
	}

	public bool IsOnHostileState()
	{
		return this.currentState == this.ST_HOSTILE;
	}

	/// <summary>
	/// Places the enemy one unit below the first surface within 64 units overhead, or 32 units up
	/// if none is hit. It then enables the enemy and drops it with a downward force of 20 and 0.75
	/// s of stagger. Clearing ambushJump lets UpdateControl run normally from then on.
	/// </summary>
	private void InitJumpAmbush()
	{
		RaycastHit raycastHit;
		Vector3 spawnPos = base.transform.position + Vector3.up * 32f;
		if (Physics.Raycast(base.transform.position, Vector3.up, out raycastHit, 64f))
		{
			spawnPos = raycastHit.point - Vector3.up;
		}
		this.character.SetPosition(spawnPos, false);
		this.character.EnableCharacter(true);
		this.Jump(1f);
		this.character.SetForceVector(new Vector3(0f, -20f, 0f));
		this.character.JustAddStaggerTime(0.75f);
		this.ambushJump = false;
	}

	/// <summary>
	/// Like InitHostileState but with a fixed 0.3–0.5 s reaction instead of reactionTimeVar. The
	/// skip check reads hostileState before it is reset to STAND, so it applies only when coming
	/// from pursuit.
	/// </summary>
	internal virtual void InitHostileStateInstantly(CharacterBasic newTarget)
	{
		this.currentTarget = newTarget;
		this.character.SetDesiredWalkDirection(Vector3.zero);
		this.reactionTimer = UnityEngine.Random.Range(0.3f, 0.5f);
		if (this.skipReactAnimationAtPursuit && this.hostileState == this.STHOST_PURSUIT)
		{
			this.reactionTimer = 0.1f;
		}
		else
		{
			this.character.SetReact();
		}
		this.currentState = this.ST_HOSTILE;
		this.hostileState = this.STHOST_STAND;
	}

	internal virtual void UpdateStateHostile()
	{
		if (this.OnAmbushJump())
		{
			return;
		}
		if (this.hostileState == this.STHOST_STAND)
		{
			this.UpdateAttack();
			return;
		}
		if (this.hostileState == this.STHOST_PURSUIT)
		{
			this.UpdatePursuit();
		}
	}

	public void ForceWalk(Vector3 walkDir)
	{
		this.character.SetDesiredWalkDirection(walkDir);
	}

	/// <summary>
	/// Walks straight at the target and jumps when grounded with an obstacle ahead. When the seek
	/// time from InitSeek runs out, it returns to the standing attack state.
	/// </summary>
	internal virtual void UpdatePursuit()
	{
		if (this.currentTarget != null)
		{
			Vector3 toTarget = this.currentTarget.transform.position - base.transform.position;
			this.character.SetDesiredWalkDirection(toTarget.normalized);
			if (this.character.IsGrounded(false) && this.BgBlockAhead(base.transform.position, toTarget.normalized))
			{
				this.Jump(1f);
			}
		}
		if (this.reactionTimer < 0f)
		{
			this.InitHostileState();
		}
	}

	internal virtual void ResumeAttackFromPursuit()
	{
		this.reactionTimer = UnityEngine.Random.Range(this.reactionTimeVar.x, this.reactionTimeVar.y);
	}

	/// <summary>
	/// Resets the reaction delay from reactionTimeVar (0.3–0.75 s by default). The pursuit check
	/// must come before hostileState is set to STAND, or the shortened 0.1 s path could never be
	/// taken.
	/// </summary>
	internal virtual void InitHostileState()
	{
		this.character.SetDesiredWalkDirection(Vector3.zero);
		this.reactionTimer = UnityEngine.Random.Range(this.reactionTimeVar.x, this.reactionTimeVar.y);
		if (this.skipReactAnimationAtPursuit && this.hostileState == this.STHOST_PURSUIT)
		{
			this.reactionTimer = 0.1f;
		}
		else
		{
			this.character.SetReact();
		}
		this.currentState = this.ST_HOSTILE;
		this.hostileState = this.STHOST_STAND;
	}

	internal virtual void SetAttackState()
	{
		this.hostileState = this.STHOST_STAND;
	}

	/// <summary>
	/// Fires CommitAttack every frame once reactionTimer goes negative. Before that, a
	/// dodge-enabled enemy accumulates time while the player aims at it from more than 6.5 units
	/// away, and rolls once that time exceeds targetDodgeTime, unless the player is in melee.
	/// </summary>
	internal virtual void UpdateAttack()
	{
		if (this.reactionTimer < 0f)
		{
			this.CommitAttack();
			return;
		}
		if (this.avoidPlayerAimTurn)
		{
			if (PlayerCameraControl.instance && PlayerCameraControl.TargetIsOnCenter(this.character.GetCenterPos()) && this.targetDistance > 6.5f)
			{
				this.playerAimTime += Time.deltaTime * MadMulletCopTM.instance.GetSurrealTimeScale();
				if (this.playerAimTime > this.targetDodgeTime && !MainPlayer.instance.IsMelee())
				{
					this.DoABarrelRoll();
					return;
				}
			}
			else
			{
				// Aim time decays at the same rate it builds and is floored at zero.
				this.playerAimTime -= Time.deltaTime * MadMulletCopTM.instance.GetSurrealTimeScale();
				if (this.playerAimTime < 0f)
				{
					this.playerAimTime = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Rolls only once per enemy, because jumpedBefore is never reset here. With a unit right
	/// vector, the push is (±3, 1.5, 0) in that frame, side chosen at random, with a half-strength
	/// jump and a 1 s pause before attacking.
	/// </summary>
	public void DoABarrelRoll()
	{
		if (this.jumpedBefore)
		{
			return;
		}
		this.avoidPlayerAimTurn = false;
		this.reactionTimer = 1f;
		this.Jump(0.5f);
		Vector3 rollForce = this.character.GetRight();
		if (Utils.Random(0f, 1f) > 0.5f)
		{
			rollForce *= -1f;
		}
		rollForce.y = 0.5f;
		rollForce *= 3f;
		this.character.SetForceVector(rollForce);
		this.jumpedBefore = true;
	}

	public bool IsAvailableForHunt()
	{
		return this.character.IsAvailableForHunt() && !this.OnAmbushJump();
	}

	public bool TargetIsAvailable()
	{
		return this.currentTarget != null && this.currentTarget.IsAvailableForHunt();
	}

	/// <summary>
	/// Called every frame while reactionTimer is below zero. It keeps aiming and attacking until
	/// the timer passes -0.5, then ends the turn, so one attack lasts about half a second of scaled
	/// time. A lost target, or one beyond 64 units when returnToRestIfPlayerIsFar is set, sends the
	/// enemy back to the cool state.
	/// </summary>
	internal virtual void CommitAttack()
	{
		this.character.Attack(this.currentTarget, false);
		bool returnToRest = false;
		if (this.IsTargetAvailable())
		{
			// Also refreshes targetDistance, which UpdateAttack reads for its 6.5-unit dodge
			// check.
			this.targetDistance = Vector3.Distance(base.transform.position, this.currentTarget.transform.position);
			if (this.returnToRestIfPlayerIsFar && this.targetDistance > 64f)
			{
				returnToRest = true;
			}
			else if (this.reactionTimer > -0.5f)
			{
				this.character.AimAt(this.currentTarget.GetCenterPos());
				this.character.Attack(this.currentTarget, true);
			}
			else
			{
				this.AttackTurnFinished();
			}
		}
		else
		{
			returnToRest = true;
		}
		if (returnToRest)
		{
			this.InitCoolState();
		}
	}

	private bool IsTargetAvailable()
	{
		return this.currentTarget != null && this.currentTarget.IsAvailableForHunt();
	}

	/// <summary>
	/// Uses the generated level's own block test when one exists; otherwise it casts 0.75 units
	/// forward from half a unit below position against obstacleLayerToJump.
	/// </summary>
	public bool BgBlockAhead(Vector3 position, Vector3 dir)
	{
		if (LevelGen2.currentLevel)
		{
			return LevelGen2.currentLevel.BlockAhead(position, dir);
		}
		return Physics.Raycast(position + Vector3.down * 0.5f, dir, 0.75f, (int)this.obstacleLayerToJump);
	}

	internal void Jump(float ratio = 1f)
	{
		this.character.Jump(ratio);
	}

	/// <summary>
	/// Repeats the attack if the target is still in range and visible. With advanceBetweenAttacks,
	/// a 50% roll can send the enemy into pursuit instead.
	/// </summary>
	internal virtual void AttackTurnFinished()
	{
		bool attackAgain = this.TargetIsAvailableForAttack(this.currentTarget, this.attackRange);
		if (attackAgain && this.advanceBetweenAttacks && Utils.LuckyOne() > 0.5f)
		{
			attackAgain = false;
		}
		this.character.AttackTurnFinished();
		if (attackAgain)
		{
			this.AttackAgain();
			return;
		}
		this.InitSeek();
	}

	internal void AttackAgain()
	{
		if (this.avoidPlayerAimChance > 0f)
		{
			// For example, an avoidPlayerAimChance of 0.5 gives a 0.675 chance to dodge this turn,
			// with a dodge delay drawn from 0 to 1.5 s.
			this.avoidPlayerAimTurn = (Utils.Random(0f, 1f) < this.avoidPlayerAimChance * 1.35f);
			this.targetDodgeTime = Utils.Random(0f, 1.5f);
		}
		// The upper bound is widened by 0.5, so the default delay is 0.3–1.25 s.
		this.reactionTimer = UnityEngine.Random.Range(this.reactionTimeVar.x, this.reactionTimeVar.y + 0.5f);
		this.character.SetAttackAgain();
	}

	internal void InitSeek()
	{
		this.reactionTimer = this.seekTime;
		this.hostileState = this.STHOST_PURSUIT;
	}

	public virtual void SetMainPlayerAsTarget()
	{
		this.character = base.GetComponent<CharacterBasic>();
		this.SetExplicitTarget(MainPlayer.instance);
	}

	/// <summary>
	/// Sets forceExplicitTarget, which from then on skips the line-of-sight raycast in
	/// TargetIsAvailableForAttack for this enemy.
	/// </summary>
	public void SetExplicitTarget(CharacterBasic newTarget)
	{
		this.forceExplicitTarget = true;
		this.currentTarget = newTarget;
		this.SetAlerted();
		this.InitHostileState();
		this.currentTarget = newTarget;
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"!!! Enemy ",
			base.name,
			" target set to ",
			newTarget,
			" target activ ",
			newTarget.gameObject.activeSelf
		}));
	}

	/// <summary>
	/// Requires a huntable target within range. Without an explicit target, the view ray must hit
	/// the target's own transform first. If the ray hits nothing at all, it still passes when the
	/// straight-line distance is under attackRange.
	/// </summary>
	internal bool TargetIsAvailableForAttack(CharacterBasic currentTarget, float attackRange)
	{
		if (currentTarget == null || !currentTarget.IsAvailableForHunt())
		{
			return false;
		}
		if (!Utils.LazyDistanceCheck(currentTarget.transform.position, base.transform.position, attackRange))
		{
			return false;
		}
		RaycastHit raycastHit;
		Vector3 toTarget = currentTarget.GetCenterPos() - this.character.GetCenterPos();
		if (this.forceExplicitTarget)
		{
			return true;
		}
		if (Physics.Raycast(this.character.GetCenterPos(), toTarget, out raycastHit, attackRange, (int)LayerData.instance.enemyViewMask))
		{
			if (raycastHit.transform != null && raycastHit.transform == currentTarget.transform)
			{
				return true;
			}
		}
		else if (toTarget.magnitude < attackRange)
		{
			return true;
		}
		return false;
	}

	internal virtual void InitCoolState()
	{
		this.currentState = this.ST_COOL;
		this.hostileState = this.STHOST_STAND;
		this.character.SetIddle();
		this.character.SetDesiredWalkDirection(Vector3.zero);
	}

	/// <summary>
	/// Cool enemies poll for the player each frame; on a hit they play the alert reaction and go
	/// hostile.
	/// </summary>
	private void UpdateStateCool()
	{
		if (this.CheckForTarget())
		{
			this.SetAlerted();
			this.InitHostileState();
		}
	}

	internal virtual void SetAlerted()
	{
		this.character.PlayAlertedReaction();
	}

	/// <summary>
	/// True while the ambush is pending, and after the drop for as long as the enemy is not
	/// grounded.
	/// </summary>
	public bool OnAmbushJump()
	{
		return this.ambushJump || (this.dontHostileifJumping && !this.character.IsGrounded(false));
	}

	/// <summary>
	/// The player must pass the attack-range visibility test and also be within distanceToHostile.
	/// With the defaults of 10 and 6, a visible player between 6 and 10 units away does not trigger
	/// hostility.
	/// </summary>
	private bool CheckForTarget()
	{
		if (this.OnAmbushJump())
		{
			return false;
		}
		if (MainPlayer.instance != null)
		{
			if (this.TargetIsAvailableForAttack(MainPlayer.instance, this.attackRange))
			{
				this.targetDistance = Vector3.Distance(base.transform.position, MainPlayer.instance.transform.position);
				if (this.targetDistance <= this.distanceToHostile)
				{
					this.currentTarget = MainPlayer.instance;
					return true;
				}
			}
		}
		return false;
	}

	public bool HitByPlayerKick(Vector3 position, Vector3 dir)
	{
		// The direction is flattened and then normalized; a straight-down direction becomes the
		// zero vector after Unity's Normalize.
		dir.y = 0f;
		dir.Normalize();
		return this.character.HitByPlayerKick(position, dir, 2f, CharacterZero.DamageType.Kick);
	}

	internal void KillByPlayerVentKick(Vector3 position, Vector3 dir, float kickPushRatio = 1f)
	{
		// Only a full-strength push (exactly 1) is flattened; other ratios keep their vertical
		// component.
		if (kickPushRatio == 1f)
		{
			dir.y = 0f;
		}
		dir.Normalize();
		this.character.KillByPlayerVentKick(position, dir, kickPushRatio);
	}

	internal virtual void FlagFatalityMade()
	{
		this.fatalityMade = true;
		this.character.FlagFatalityMade();
	}

	/// <summary>
	/// Affects every huntable enemy strictly inside radius of pos.
	/// </summary>
	internal static void FlashbangEnemiesAt(Vector3 pos, float radius)
	{
		for (int i = 0; i < EnemyController.enemyControllers.Count; i++)
		{
			if (!(EnemyController.enemyControllers[i] == null) && EnemyController.enemyControllers[i].character.IsAvailableForHunt() && Vector3.Distance(pos, EnemyController.enemyControllers[i].transform.position) < radius)
			{
				EnemyController.enemyControllers[i].FlashbangMe();
			}
		}
	}

	private void FlashbangMe()
	{
		if (!this.character.IsAlive())
		{
			return;
		}
		// With the freeze setting on, a flashbang deals 10 freeze damage instead of blinding.
		if (GameDataHelper.i.flashbangsFreezesEnemies)
		{
			this.character.DoDamage(10f, base.transform.position, CharacterZero.DamageType.Freeze, base.transform.up);
			return;
		}
		// Blinds for 3 seconds and drops to the cool state, attaching a single stun effect to the
		// billboard, offset 0.1 units toward its back.
		this.blindStatusTime = 3f;
		this.InitCoolState();
		if (!this.blindStatusObj)
		{
			Transform billboardRef = this.character.GetBillboardRef();
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("effects/stun animation")) as GameObject;
			gameObject.transform.SetParent(billboardRef);
			gameObject.transform.localPosition = Vector3.zero + billboardRef.transform.forward * -0.1f;
			this.blindStatusObj = gameObject;
		}
	}

	private void ExitFromBlindStatus()
	{
		if (this.blindStatusObj)
		{
			UnityEngine.Object.Destroy(this.blindStatusObj);
		}
	}

	/// <summary>
	/// Returns a new list on each call, with no null or alive check; the distance test includes the
	/// boundary.
	/// </summary>
	internal static List<EnemyController> GetEnemiesClose(Vector3 p, float dis)
	{
		List<EnemyController> closeEnemies = new List<EnemyController>();
		for (int i = 0; i < EnemyController.enemyControllers.Count; i++)
		{
			if (Vector3.Distance(p, EnemyController.enemyControllers[i].transform.position) <= dis)
			{
				closeEnemies.Add(EnemyController.enemyControllers[i]);
			}
		}
		return closeEnemies;
	}

	internal void ReceiveSamuraiAttack(CharacterZero.DamageType damageType = CharacterZero.DamageType.Sword)
	{
		// Bosses take half their max health.
		if (this.character.isBoss)
		{
			this.character.DoDamage(this.character.healthMax * 0.5f, base.transform.position, damageType, this.character.transform.forward);
			return;
		}
		this.character.DoDamage(this.character.healthMax + 0.5f, base.transform.position, damageType, this.character.transform.forward);
	}

	internal bool IsSlideSpinnable()
	{
		return this.character.isSlideSpinnable;
	}

	public virtual void GrabbedOnFinish()
	{
		this.character.GrabbedOnFinish();
	}

	/// <summary>
	/// Registry of enabled, not-yet-dead enemies that every static query walks. Entries are added
	/// in OnEnable and removed in OnDisable or UpdateDeadOne.
	/// </summary>
	public static List<EnemyController> enemyControllers = new List<EnemyController>();

	/// <summary>
	/// Reused buffer returned by GetNearestEnemiesOnView.
	/// </summary>
	private static List<EnemyController> enemiesToReturn = new List<EnemyController>();

	/// <summary>
	/// Top-level state: ST_COOL is 0 and ST_HOSTILE is 1.
	/// </summary>
	private int currentState;

	private int ST_COOL;

	/// <summary>
	/// Hostile sub-state: STHOST_STAND is 0 and STHOST_PURSUIT is 1.
	/// </summary>
	private int hostileState;

	private int STHOST_STAND;

	internal CharacterBasic currentTarget;

	public bool advanceBetweenAttacks;

	public float avoidPlayerAimChance;

	private float safeAttackRange;

	/// <summary>
	/// A countdown shared by all states. In stand it is the delay before the attack, then it runs
	/// negative through the attack. In pursuit it is the seek time left.
	/// </summary>
	internal float reactionTimer;

	public bool ambushJump;

	public bool returnToRestIfPlayerIsFar;

	private bool dontHostileifJumping;

	private Vector3 ambushPoint;

	internal EnemyPositionTool.EnemyType enemyType;

	public cakeslice.Outline outline;

	private bool outlineByProximity;

	/// <summary>
	/// Seconds of highlight remaining.
	/// </summary>
	private float outlineByHighlight;

	public bool avoidFatalityOverride;

	public bool skipReactAnimationAtPursuit;

	private int ST_HOSTILE = 1;

	private int STHOST_PURSUIT = 1;

	private float playerAimTime;

	internal bool jumpedBefore;

	/// <summary>
	/// Starts high so the dodge distance check passes before the first real measurement.
	/// </summary>
	private float targetDistance = 666f;

	public LayerMask obstacleLayerToJump;

	private bool avoidPlayerAimTurn;

	private bool forceExplicitTarget;

	internal bool fatalityMade;

	/// <summary>
	/// Must be within attackRange to have an effect, since CheckForTarget tests attack range first.
	/// </summary>
	public float distanceToHostile = 6f;

	public float attackRange = 10f;

	public bool isSlideSpinnable = true;

	private float blindStatusTime;

	private GameObject blindStatusObj;

	public float ambushTriggerRadius = 15f;

	private bool firstDeadUpdate = true;

	public Vector2 reactionTimeVar = new Vector2(0.3f, 0.75f);

	private float targetDodgeTime = 0.8f;

	public float seekTime = 1f;
}
