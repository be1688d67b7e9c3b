/*
 * Runs a seated shooter that hides crouched, then stands and sweeps a laser through several random
 * aim points around its target before the base attack fires. UpdateAttack sends crouching setups
 * to UpdateSniperCrouch and all others to the base attack. RetryShot builds each sweep, and
 * UpdateFakeTargetsAim moves the laser end leg by leg. These methods share three values:
 * fakeTargetsToSeek counts the legs left, fakeAimRatio tracks progress through the current leg,
 * and shootInt times the pause before the sweep and then the shot. With hideAfterShoot set, the
 * sweep restarts after the shot instead of the enemy ducking again.
 */
using UnityEngine;

public class EnemyControllerSeatShotgun : EnemyController
{
	public bool doCrouching = true;
	/// <summary>
	/// Starts true, so the first SetDuck call from StartController skips the SetCrouch trigger and
	/// StartController fires SetImediateCrouch instead.
	/// </summary>
	private bool isDucking = true;
	public int fakeTargetsToSeek = 4;
	private float fakeSeekStartingRange = 6f;
	public LineRenderer laserLineRenderer;
	private float laserSeekSpeed = 3f;
	private Vector3 fakeAimStart;
	private Vector3 fakeAimEnd;
	private float fakeAimRatio;
	private bool lookinLeft = true;
	private float shootInt;
	private float duckInterv;
	private const float ce = 2.5f;
	/// <summary>
	/// Captures the inspector value of fakeTargetsToSeek on the first RetryShot, because each sweep
	/// counts fakeTargetsToSeek down to zero and every retry restores it from here.
	/// </summary>
	private int maxFakeTargetsToSeek;
	public bool isBoss;
	public bool hideAfterShoot;
	private bool vanishAfterDuckTime;
	private Vector3 fakeAim;

	internal override void AwakeController()
	{
		base.AwakeController();
		// Movement stays locked and UpdatePursuit goes straight to the hostile state, so this
		// enemy never walks.
		character.LockCharacterMovement(true);
	}

	public override void StartController()
	{
		base.StartController();
		if (doCrouching)
		{
			SetDuck();
			character.SetAniTrigger("SetImediateCrouch");
		}
	}

	internal override void AttackTurnFinished()
	{
		character.AttackTurnFinished();
		AttackAgain();
	}

	internal override void InitCoolState()
	{
		base.InitCoolState();
		character.SetAniTrigger("SetImediateCrouch");
	}

	internal override void UpdatePursuit()
	{
		InitHostileState();
	}

	public void FlagBodycountKill()
	{
	}

	private void SetDuck()
	{
		if (!isDucking)
		{
			character.SetAniTrigger("SetCrouch");
		}
		isDucking = true;
		duckInterv = 0.5f;
		character.SetCharHeight(1f, -0.45f);
	}

	private void SetStanding()
	{
		character.SetAniTrigger("SetStand");
		RetryShot();
	}

	private void RetryShot()
	{
		duckInterv = pelderen.Utils.Random(4, 7);
		isDucking = false;
		character.SetCharHeight(2.2f, 0.1f);
		shootInt = 1.1f;
		lookinLeft = pelderen.Utils.Random(0f, 1f) > 0.5f;
		fakeAimStart = currentTarget.transform.position + pelderen.Utils.RandomVec3(2.5f, 2.5f, 2.5f);
		fakeAimEnd = currentTarget.transform.position + pelderen.Utils.RandomVec3(2.5f, 2.5f, 2.5f);
		Vector3 sideOffset;
		if (lookinLeft)
		{
			sideOffset = -base.transform.right * fakeSeekStartingRange;
		}
		else
		{
			sideOffset = base.transform.right * fakeSeekStartingRange;
		}
		// Start and end are random points within 2.5 of the target. The side offset is added to
		// one and subtracted from the other, so with a range of 6 the first leg crosses about 12
		// units sideways through the target.
		fakeAimStart += sideOffset;
		fakeAimEnd -= sideOffset;
		fakeAimRatio = 0f;
		if (maxFakeTargetsToSeek == 0)
		{
			maxFakeTargetsToSeek = fakeTargetsToSeek;
		}
		fakeTargetsToSeek = maxFakeTargetsToSeek;
		fakeAim = fakeAimStart;
	}

	internal override void SetDiffRatio(float ratio)
	{
		// Each call adds to the speed. A ratio of 0.5 turns 3 into 19, so a leg that took about a
		// third of a second then takes about 0.05 s.
		laserSeekSpeed += 32f * ratio;
	}

	internal override void UpdateDead()
	{
		base.UpdateDead();
		DestroyLaser();
	}

	private void DestroyLaser()
	{
		if ((bool)laserLineRenderer)
		{
			laserLineRenderer.gameObject.SetActive(value: false);
			laserLineRenderer = null;
		}
	}

	internal override void UpdateAttack()
	{
		if (doCrouching)
		{
			UpdateSniperCrouch();
		}
		else
		{
			base.UpdateAttack();
		}
	}

	private void UpdateSniperCrouch()
	{
		// duckInterv only gates the crouched phase. Once the enemy stands, shootInt times a 1.1 s
		// pause before the sweep and then keeps running negative to time the shot.
		duckInterv -= Time.deltaTime;
		if (isDucking && duckInterv < 0f)
		{
			if (vanishAfterDuckTime)
			{
				Object.Destroy(base.gameObject);
			}
			else
			{
				SetStanding();
			}
			return;
		}
		if (!isDucking)
		{
			shootInt -= Time.deltaTime;
			if (shootInt < 0f)
			{
				UpdateFakeTargetsAim();
			}
			if (fakeTargetsToSeek <= 0)
			{
				// A non-boss fires every frame once the sweep is done. A boss waits until shootInt
				// passes -9, which is about 7 s after the final leg sets it to -2.
				if (isBoss)
				{
					if (shootInt < -9f)
					{
						base.UpdateAttack();
					}
				}
				else if (shootInt < 0f)
				{
					base.UpdateAttack();
				}
			}
			if (fakeTargetsToSeek <= 0 && hideAfterShoot && shootInt < -5.5f)
			{
				RetryShot();
			}
		}
	}

	private Vector3 TargetPos()
	{
		return PlayerCar.instance.enemyLandingAreaReference.position + Vector3.down * 0.25f;
	}

	private void UpdateFakeTargetsAim()
	{
		if (fakeTargetsToSeek > 0)
		{
			// The ratio grows by laserSeekSpeed per second while the aim lerps from fakeAimStart
			// to fakeAimEnd. The frame that finishes a leg sets up the next one and returns
			// without moving the laser.
			fakeAimRatio += Time.deltaTime * laserSeekSpeed;
			if (fakeAimRatio >= 1f)
			{
				fakeTargetsToSeek--;
				fakeAimRatio = 0f;
				if (fakeTargetsToSeek > 1)
				{
					lookinLeft = !lookinLeft;
					fakeAimStart = fakeAim;
					fakeAimEnd = currentTarget.transform.position + pelderen.Utils.RandomVec3(2.5f, 2.5f, 2.5f);
					float sweepOffset = fakeSeekStartingRange * 0.5f;
					// Sideways reach shrinks as legs run out. With a range of 6 and 4 legs, 3 left
					// gives 3 + 3 × 0.75 = 5.25 and 2 left gives 4.5, and the side flips on each
					// leg.
					sweepOffset += fakeSeekStartingRange * 0.5f * ((float)fakeTargetsToSeek / (float)maxFakeTargetsToSeek);
					if (lookinLeft)
					{
						fakeAimEnd += -base.transform.right * sweepOffset;
					}
					else
					{
						fakeAimEnd += base.transform.right * sweepOffset;
					}
				}
				else if (fakeTargetsToSeek == 1)
				{
					// The last leg ends on TargetPos and sets shootInt to -2, which starts the
					// firing countdown in UpdateSniperCrouch.
					fakeAimStart = fakeAim;
					fakeAimEnd = TargetPos();
					shootInt = -2f;
				}
				else
				{
					fakeAimStart = fakeAim;
					fakeAimEnd = TargetPos();
				}
				return;
			}
			fakeAim = Vector3.Lerp(fakeAimStart, fakeAimEnd, fakeAimRatio);
			if ((bool)laserLineRenderer)
			{
				// LineRenderer positions are in the renderer's local space, so the world aim point
				// is converted first; index 1 is the laser's far end.
				Vector3 position = laserLineRenderer.transform.InverseTransformPoint(fakeAim);
				laserLineRenderer.SetPosition(1, position);
			}
		}
		else
		{
			// With no legs left, the laser end is put on TargetPos every frame.
			fakeAim = TargetPos();
			if ((bool)laserLineRenderer)
			{
				Vector3 position2 = laserLineRenderer.transform.InverseTransformPoint(fakeAim);
				laserLineRenderer.SetPosition(1, position2);
			}
		}
	}
}
