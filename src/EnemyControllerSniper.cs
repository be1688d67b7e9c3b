/*
 * Runs a crouching sniper that stands after a short duck and sweeps a laser across the target's
 * surroundings before shooting. Here the aim moves toward each point at a fixed speed instead of
 * by a lerp ratio, and the sweep ends on the target's centre. currentFakeTarget is the point being
 * approached and currentFakeAim is the laser end stepping toward it. When a leg finishes,
 * UpdateFakeTargetsAim picks the next point. With hideAfterShoot set, SetDuckNOW hides the sniper
 * after the shot and the duck timer then removes it.
 */
using UnityEngine;

public class EnemyControllerSniper : EnemyController
{
	public bool doCrouching = true;
	private bool isDucking = true;
	public int fakeTargetsToSeek = 4;
	public float fakeSeekStartingRange = 12f;
	public LineRenderer laserLineRenderer;
	public float laserSeekSpeed = 12f;
	private bool lookinLeft = true;
	private Vector3 currentFakeTarget;
	private Vector3 currentFakeAim;
	private float shootInt;
	private float duckInterv;
	private int maxFakeTargetsToSeek;
	public bool isBoss;
	public bool hideAfterShoot;
	private bool vanishAfterDuckTime;

	public override void StartController()
	{
		base.StartController();
		if (doCrouching)
		{
			SetDuck();
			character.SetAniTrigger("SetImediateCrouch");
		}
	}

	public void FlagBodycountKill()
	{
		if ((bool)BodyCounter.instance)
		{
			BodyCounter.instance.AddToBodyCount();
		}
	}

	private void SetDuck()
	{
		character.ResetAniTrigger();
		character.SetAniTrigger("SetCrouch");
		isDucking = true;
		duckInterv = 0.5f;
		character.SetCharHeight(1f, -0.45f);
	}

	private void SetStanding()
	{
		character.SetAniTrigger("SetStand");
		duckInterv = pelderen.Utils.Random(4, 7);
		isDucking = false;
		character.SetCharHeight(2.2f, 0.1f);
		shootInt = 1.1f;
		lookinLeft = pelderen.Utils.Random(0f, 1f) > 0.5f;
		// The first aim point is a random offset from the target, pushed fakeSeekStartingRange to
		// a random side. The aim starts on that point, so the laser begins off target.
		currentFakeTarget = currentTarget.transform.position + pelderen.Utils.RandomVec3(4f, 12f, 4f);
		if (lookinLeft)
		{
			currentFakeTarget += -base.transform.right * fakeSeekStartingRange;
		}
		else
		{
			currentFakeTarget += base.transform.right * fakeSeekStartingRange;
		}
		currentFakeAim = currentFakeTarget;
		// Records the leg count at standing time, which later scales the sweep widths.
		maxFakeTargetsToSeek = fakeTargetsToSeek;
	}

	internal override void SetDiffRatio(float ratio)
	{
		// Speed here is in world units per second, so each call lengthens how far the aim steps
		// per frame.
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
				// SetDuckNOW sets vanishAfterDuckTime, so once the 0.5 s duck timer runs out, the
				// duck branch above destroys the object instead of standing again.
				SetDuckNOW();
			}
		}
	}

	public void SetDuckNOW()
	{
		SetDuck();
		vanishAfterDuckTime = true;
		DestroyLaser();
	}

	private void UpdateFakeTargetsAim()
	{
		// Each step is capped at the remaining distance, so the aim lands on the point and
		// the 0.125 threshold is met.
		if (Vector3.Distance(currentFakeTarget, currentFakeAim) < 0.125f)
		{
			fakeTargetsToSeek--;
			if (fakeTargetsToSeek > 1)
			{
				lookinLeft = !lookinLeft;
				currentFakeTarget = currentTarget.transform.position + pelderen.Utils.RandomVec3(4f, 12f, 4f);
				float sweepOffset = fakeSeekStartingRange * 0.5f;
				// With a range of 12, 3 legs left offsets the new point by 6 + 6 × 0.75 = 10.5
				// units, on the side opposite the previous leg.
				sweepOffset += fakeSeekStartingRange * 0.5f * ((float)fakeTargetsToSeek / (float)maxFakeTargetsToSeek);
				if (lookinLeft)
				{
					currentFakeTarget += -base.transform.right * sweepOffset;
				}
				else
				{
					currentFakeTarget += base.transform.right * sweepOffset;
				}
			}
			else if (fakeTargetsToSeek == 1)
			{
				// The last leg heads for the target's centre and sets shootInt to -2 to start the
				// firing countdown.
				currentFakeTarget = currentTarget.GetCenterPos();
				shootInt = -2f;
			}
			else
			{
				currentFakeAim = currentTarget.GetCenterPos();
				Vector3 position = laserLineRenderer.transform.InverseTransformPoint(currentFakeAim);
				laserLineRenderer.SetPosition(1, position);
			}
		}
		else
		{
			// Steps toward the current point at laserSeekSpeed units per second; at 12 and 60
			// frames per second that is 0.2 units per frame.
			Vector3 a = currentFakeTarget - currentFakeAim;
			a.Normalize();
			currentFakeAim += a * Mathf.Min(Time.deltaTime * laserSeekSpeed, Vector3.Distance(currentFakeTarget, currentFakeAim));
			// Once no legs remain, the aim is held on the target's centre instead of stepping.
			if (fakeTargetsToSeek == 0)
			{
				currentFakeAim = currentTarget.GetCenterPos();
			}
		}
		// At zero, only the snap branch above writes the laser end.
		if (fakeTargetsToSeek >= 1)
		{
			Vector3 position2 = laserLineRenderer.transform.InverseTransformPoint(currentFakeAim);
			laserLineRenderer.SetPosition(1, position2);
		}
	}
}
