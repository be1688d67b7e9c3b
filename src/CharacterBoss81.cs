/*
 * Boss character that hovers at a target height, absorbs hits with a separate shield pool, and
 * flashes a light and throws debris when its health is hit. Each fixed step it can zero its own
 * movement when shut down, fades the damage light, runs the base update, then pushes itself back
 * up toward the hover height, switching between water drag and air drag as it crosses that height.
 * The controller is cast once in StartChar and supplies dash time, final form and the mastermind
 * flag. External calls retune the hover height, shield penetration and health for scripted phases.
 */
using UnityEngine;

public class CharacterBoss81 : CharacterBossBase {
	public float shieldHealth = 50;
	public float floatingPower = 100;
	public float underwaterDrag = 3;
	public float underwaterAngularDrag = 1;
	public float airAngularDrag = 0.05f;
	/// <summary>
	/// The value -666 marks the light's resting intensity as not yet recorded; ShowDamageResultAt
	/// captures it on the first hit.
	/// </summary>
	float stdLight = -666f;

	EnemyController_Boss81 controllerBoss81;
	public ZLSprite43 shieldSprite;
	internal bool isUsingShield;
	internal bool isHidden;
	bool underwater;
	internal bool useHCY;
	internal float hcy;
	bool penetrableShield;
	bool usingLoopWaypoints;
	public float airDrag;

	public GameObject damageParticleRef;
	public Light damageLight;
	float dmgLghtInterval;
	internal bool isHigh;
	internal bool shudowned;
	bool fflag;

	public override void StartChar() {
		base.StartChar();
		flyHeight = transform.position.y;
		controllerBoss81 = controller as EnemyController_Boss81;
	}

	public override void UpdateCharFixed() {
		// Input and force are zeroed before the base update, so a shut-down boss gets no movement
		// from it this step.
		if (shudowned) {
			SetRawInputVector(Vector3.zero);
			SetForceVector(Vector3.zero);
		}
		UpdateDmgLight();
		if (controller.currentTarget != null && IsAlive()) {
			IsBossAvailable();
		}
		base.UpdateCharFixed();
		UpdateFlyFixed();
	}

	public void SetHCY(bool useIt, float hcy) {
		useHCY = useIt;
		this.hcy = hcy;
	}

	internal void SetPenetrableShield() {
		penetrableShield = true;
	}

	void UpdateFlyFixed() {
		if (!IsAlive()) {
			return;
		}
		// The target height is the spawn height, 16 lower when hidden, or 32 higher when high; an
		// externally set value overrides all of these. Example: with flyHeight 10, hidden, and the
		// body at y -8, dist is -2 and the upward force is floatingPower times 2.
		float hcy = flyHeight;
		if (isHidden) {
			hcy = flyHeight -16f;
		} else if (isHigh) {
			hcy = flyHeight + 32f;
		}
		if (useHCY) {
			hcy = this.hcy;
		}
		float dist = transform.position.y - hcy;
		if (dist < 0f) {
			rigidbody.AddForceAtPosition(Vector3.up * floatingPower * Mathf.Abs(dist), transform.position, ForceMode.Force);
			if (!underwater) {
				underwater = true;
				SwitchWaterState(true);
			}
			return;
		}
		if (underwater) {
			underwater = false;
			SwitchWaterState(false);
		}
	}

	internal void UseLoopingWaypoints() {
		usingLoopWaypoints = true;
	}

	internal void ForceInitStuff() {
		animator.ForceInit();
	}

	/// <summary>
	/// This reads the underwater field, which callers set just before calling, instead of the
	/// argument.
	/// </summary>
	void SwitchWaterState(bool v) {
		if (underwater) {
			rigidbody.drag = underwaterDrag;
			rigidbody.angularDrag = underwaterAngularDrag;
			return;
		}
		rigidbody.drag = airDrag;
		rigidbody.angularDrag = airAngularDrag;
	}

	public override bool IsOnStagger() {
		return base.IsOnStagger() && !controllerBoss81.OnDashTime();
	}

	public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero attacker) {
		if (isInvincible) {
			return false;
		}
		if (!controller.IsOnHostileState() && attacker != null && attacker.isMainPlayer) {
			controller.SetMainPlayerAsTarget();
		}
		float limit = 3.5f;
		// Outside final form, hits above 3.5 lose one point but never drop below 3.5, so 5 becomes
		// 4 and 4 becomes 3.5; hits of 3.5 or less pass unchanged.
		if (!controllerBoss81.finalform && damageValue > limit) {
			damageValue--;
			if (damageValue < limit) {
				damageValue = limit;
			}
		}
		// While the shield is up, the hit goes to shieldHealth and returns early, skipping the
		// flash, the debris and the base damage handling. Ricochet sparks show only while shield
		// health stays above zero.
		if (isUsingShield) {
			shieldHealth -= damageValue;
			shieldSprite.PlayAnimation();
			if (!(shieldHealth <= 0)) {
				for (int i = 0; i < 5; i++) {
					PoolManager.ShowRicochetEffect(contactPoint + pelderen.Utils.RandomVec3(0.4f), -hitDirection + pelderen.Utils.RandomVec3(0.45f), pelderen.Utils.Random(2, 2.5f));
				}
			}
			// A penetrable shield also passes the full damage to health; a non-penetrable one
			// keeps health untouched.
			if (penetrableShield) {
				healthCurrent -= damageValue;
			}
			return true;
		}
		ShowDamageResultAt(contactPoint, hitDirection, damageValue);
		return base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
	}

	void UpdateDmgLight() {
		if (dmgLghtInterval > 0) {
			dmgLghtInterval -= Time.deltaTime;
			if (dmgLghtInterval <= 0) {
				damageLight.intensity = stdLight;
				
			}
		}
	}

	Vector3 Wind() {
		if (WindSystem.hasWindActive) {
			return WindSystem.instance.transform.forward * WindSystem.instance.windStrength;
		}
		return Vector3.zero;
	}

	private void ShowDamageResultAt(Vector3 contactPoint, Vector3 hitDirection, float damageValue) {
		if (stdLight == -666f) {
			stdLight = damageLight.intensity;
		}
		dmgLghtInterval = 0.2f;
		damageLight.intensity = 32f;
		// One debris particle is spawned per damage point, with fractions rounded up, so 3.5 gives
		// 4. Each is thrown back along the hit with some lift and carried by active wind.
		for (int i = 0; i < damageValue; i++) {
			GameObject particle = Object.Instantiate(damageParticleRef, contactPoint, Quaternion.identity);
			particle.GetComponent<Rigidbody>().velocity = (-hitDirection + Vector3.up * 0.5f + pelderen.Utils.RandomVec3(0.5f)) * pelderen.Utils.Random(3, 6) + Wind();
			Object.Destroy(particle, 5f);
		}
	}

	internal override void EnterOnFinishHimMode() {
		// fflag makes the defeat sequence run only once; only a non-mastermind controller leaves
		// the boss frozen through shudowned.
		if (fflag) {
			return;
		}
		fflag = true;
		EnemyController_Boss81 controller81 = controller as EnemyController_Boss81;
		if (!controller81.mastermind) {
			shudowned = true;
		}
		Debug.Log("FINISH THE MECHA BOSS!!!!!");
		controller81.Shutdown();
		controller81.SetTempDowntime();
		walkSpeed = 1;
		onBossDefeat.Invoke();
		InGameHud.instance.KillBossBar();
		SetAniTrigger("ReturnToIddle");
	}

	internal override void EnterRecoverMode() {
	}

	internal void ShowRandomYellowParts(int v) {
		CapsuleCollider caper = GetComponent<CapsuleCollider>();
		for (int i = 0; i < v; i++) {
			Vector3 ps = GetRandomPointInBounds(caper.bounds);
			GameObject particle = Object.Instantiate(damageParticleRef, ps, Quaternion.identity);
			particle.GetComponent<Rigidbody>().velocity = (Vector3.up * 0.5f + pelderen.Utils.RandomVec3(0.5f)) * pelderen.Utils.Random(3, 6) + Wind();
			Object.Destroy(particle, 5f);
		}
	}


	public Vector3 GetRandomPointInBounds(Bounds bounds) {
		// Half the size of the collider's world bounds is used as a box around the object's local
		// origin, then mapped to world space by its transform.
		float randomX = bounds.size.x * -0.5f;
		float randomY = bounds.size.y * -0.5f;
		float randomZ = bounds.size.z * -0.5f;

		return gameObject.transform.TransformPoint(new Vector3(Random.Range(randomX, -randomX), Random.Range(randomY, -randomY), Random.Range(randomZ, -randomZ)));
	}

	internal override void SetJump() {
		isJumpingFlag = true;
	}

	internal override void SetStaggered() {
	}

	internal void SetDirtyShieldOnCarChaseFix() {
		// Example: healthMax 100 becomes 35, current health about 23.3 and shield health about
		// 9.3.
		float hm = healthMax * 0.35f;
		healthMax = hm;
		healthCurrent = hm * 0.6666f;
		shieldHealth = healthCurrent * 0.4f;
		Debug.Log("Shield fix thing 1: " + healthCurrent);
	}

	public void PlayShieldDestruction() {
		isUsingShield = false;
	}

	internal void SetDirtyAfterShieldHealth() {
		// Multiplies max health by 3.33 and fills a third of it, so 35 becomes 116.55 with about
		// 38.8 current.
		float hm = healthMax * 1 + healthMax * 2.33f;
		healthMax = hm;
		healthCurrent = hm * 0.333f;
		Debug.Log("Shield fix thing 2: " + healthCurrent);
	}
}
