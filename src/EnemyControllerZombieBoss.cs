/*
 * Extends the zombie for a boss. The boss bar is shown the first time the boss turns hostile or
 * pursues. Jumps are wound up with a stagger first, and the real jump runs on the next pursuit
 * update. Each alt attack is a coin flip between the base jump and a delayed volley from
 * photonEyes, with laser speed raised as the easy ratio drops. FlagFatalityMode halts eyes that
 * are firing and blocks later volleys.
 */
using UnityEngine;

public class EnemyControllerZombieBoss : EnemyControllerZombie
{
	/// <summary>
	/// Holds the eyes' original laser speed, read once, so the difficulty bonus is not stacked on
	/// every alt attack.
	/// </summary>
	private float prt = -1f;
	private bool fatflagged;
	private bool preparingJump;
	private bool shockCharge;
	private CharacterZombieBoss characterZB;
	private bool showedBossBar;
	public AM_PhotonCannon[] photonEyes;

	public override void StartController()
	{
		base.StartController();
		isJumper = false;
		preparingJump = false;
		characterZB = character as CharacterZombieBoss;
	}

	internal override void InitHostileState()
	{
		LazyBossBarCheck();
		base.InitHostileState();
		// Invoke calls by name, re-arming jumps 1 s after the boss turns hostile.
		Invoke("LateJumpEnabler", 1f);
	}

	internal void FlagFatalityMode()
	{
		fatflagged = true;
		for (int i = 0; i < photonEyes.Length; i++)
		{
			if (photonEyes[i].IsFiring())
			{
				photonEyes[i].HaltAttack();
			}
		}
	}

	public void LateJumpEnabler()
	{
		isJumper = true;
	}

	internal override void DoAJump()
	{
		character.JustAddStaggerTime(0.75f);
		character.SetAniTrigger("SetHit");
		// The jump is only wound up here; the next UpdatePursuit clears the stagger and runs the
		// real jump.
		preparingJump = true;
		shockCharge = true;
	}

	internal override void AttackTurnFinished()
	{
		base.AttackTurnFinished();
		isJumper = true;
	}

	internal override void UpdateStateHostile()
	{
		if (character.IsAlive())
		{
			if (characterZB.IsBossAvailable())
			{
				LazyBossBarCheck();
				base.UpdateStateHostile();
			}
		}
	}

	private void LazyBossBarCheck()
	{
		if (!showedBossBar)
		{
			showedBossBar = true;
			InGameHud.instance.ShowBossBar(character);
		}
	}

	internal override void UpdatePursuit()
	{
		if (!character.IsAlive())
		{
			return;
		}
		LazyBossBarCheck();
		if (preparingJump)
		{
			character.ResetStagger();
			preparingJump = false;
			base.DoAJump();
			isJumper = true;
		}
		else
		{
			base.UpdatePursuit();
		}
	}

	public override void DoAltAttack(bool isGrounded)
	{
		if (pelderen.Utils.headOrTails())
		{
			base.DoAltAttack(isGrounded);
			return;
		}
		float photonDelay = 0.25f;
		Invoke("DirtyPhotonStart", photonDelay);
		if (prt < 0f)
		{
			prt = photonEyes[0].laserSpeed;
		}
		foreach (AM_PhotonCannon aM_PhotonCannon in photonEyes)
		{
			if ((bool)aM_PhotonCannon)
			{
				// Speed gains 1 - GetEasyRatio, so an easy ratio of 0.25 adds 0.75.
				aM_PhotonCannon.laserSpeed = prt + (1f - character.GetEasyRatio()) * 1f;
			}
		}
		// The boss is staggered for the eyes' total use time plus the 0.25 s start delay, so it
		// stays still while they fire.
		float time = photonEyes[0].GetTotalUseTime() + photonDelay;
		character.JustAddStaggerTime(time);
		character.SetAttack();
	}

	public void DirtyPhotonStart()
	{
		// The volley starts 0.25 s after it is scheduled, so this check skips it if death or a
		// fatality happened in between.
		if (!IsAlive() || fatalityMade || fatflagged)
		{
			return;
		}
		for (int i = 0; i < photonEyes.Length; i++)
		{
			photonEyes[i].InitAttack(currentTarget);
		}
	}

	public void LateDirtyJump()
	{
		if (character.IsAlive())
		{
			character.SetAniTrigger("SetJump");
		}
	}

	public override void LateJumpTouch()
	{
		if (!character.IsAlive() || character.isFrozen || !characterZB.IsBossAvailable())
		{
			return;
		}
		character.PlayJumpTouchGround();
		TouchedGroundAfterJump();
		// Only a charged jump from DoAJump spawns the shockwave, with its speed raised by the same
		// difficulty term, followed by 1.25 s of stagger.
		if (shockCharge)
		{
			if ((bool)shockwaveAttack)
			{
				GameObject gameObject = Object.Instantiate(shockwaveAttack, base.transform.position + Vector3.up * -0.5f, Quaternion.identity, base.transform.parent);
				gameObject.GetComponent<AttackShockwave>().speed += (1f - character.GetEasyRatio()) * 1f;
			}
			shockCharge = false;
			character.JustAddStaggerTime(1.25f);
		}
	}
}
