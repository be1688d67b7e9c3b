/*
 * Ghost boss that is beaten by a set number of fatality kicks rather than by ordinary damage. Hits
 * do nothing unless a short vulnerable window is open, and health is rescaled after each finish to
 * show how many finishes are left. FlagFatalityMade counts finishes down, with the first one only
 * recording the starting count. ReceiveKick turns a fatality kick into a temporary ghost state;
 * once no finishes remain, a kick is handled as a normal killing kick.
 */
using UnityEngine;

public class CharacterGhostBoss : CharacterBossBase {
	int nextAttackIndex = -1;
	Vector3 weaponPos2Offset = Vector3.down*0.7f;
	public int attacksToDie = 3;
	float damagePerFinish = 1;

	Vector3 localWepPos;
	RicocheteableObject ricoObj;
	public bool isVulnerable;
	float vulnerableTimer;
	public bool onAttackPhase;
	bool firstFinishDone;
	int attacksMx;
	internal bool tutPhase = true;

	internal bool IsAvailableToFight() {
		return true;
	}

	public override void StartChar() {
		base.StartChar();
		localWepPos = currentWeapon.transform.localPosition;
		float handicap = PlayerDataHelper.instance.GetBossKillerRatio();
		// A handicap ratio below 1 reduces the finishes needed, so 3 times 0.6 rounds to 2. Health
		// also starts at that same fraction of its maximum.
		if (handicap < 1f) {
			float fp = attacksToDie * handicap;
			attacksToDie = Mathf.RoundToInt(fp);
		}
		healthCurrent = healthMax * PlayerDataHelper.instance.GetBossKillerRatio();
		animator.SetBool("PlayAfterReact", true);
		ricoObj = GetComponent<RicocheteableObject>();
		damagePerFinish = healthMax / (attacksToDie + 0f);
	}

	public override void LateJumpAnim() {
	}

	internal override void ForceAttack() {
		// The first attack index is random, then indices alternate between 0 and 1; index 1 lowers
		// the weapon by 0.7 units.
		if(nextAttackIndex < 0) {
			nextAttackIndex = pelderen.Utils.Random(0, 2);
		} else {
			nextAttackIndex += 1;
			if(nextAttackIndex > 1) {
				nextAttackIndex = 0;
			}
		}

        if(nextAttackIndex == 0) {
			currentWeapon.transform.localPosition = localWepPos;
		} else {
			currentWeapon.transform.localPosition = localWepPos + weaponPos2Offset;
		}
		// When the character controller is off, only the shoot animation is triggered.
		if (characterController.enabled) {
			base.ForceAttack();
		} else {
			animator.SetTrigger("SetShoot",false);
		}
	}

	public void ForceFakeAttack() {
		animator.SetTrigger("SetShoot",false);
	}

	public void ForceSetIddle() {
		animator.SetTrigger("SetAltRecover", false);
	}

	public void SetFatalityAble(bool setItUp) {
		onAttackPhase = setItUp;
	}
	public void SetTempVulnerable() {
		isVulnerable = true;
		vulnerableTimer = 0.25f;
		ricoObj.enabledRicochets = false;
		Debug.Log("<color=magenta>VULNERABLE ON</color>");
	}

	public override void UpdateChar() {
		base.UpdateChar();
		if (isVulnerable) {
			vulnerableTimer -= Time.deltaTime;
			if(vulnerableTimer <= 0) {
				isVulnerable = false;
				Debug.Log("<color=magenta>VULNERABLE OFF!</color>");
				ricoObj.enabledRicochets = true;
			}
		}
	}

	public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero attacker) {
		// Damage is set to zero rather than rejected, so base handling still runs with a zero
		// value.
		if (!isVulnerable) {
			damageValue = 0;
		}
		Debug.Log("FFFFFF damage on ghost boss: " + damageValue);
		return base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
	}

	public override bool IsAvailableForFatality() {
		return onAttackPhase;
	}

	public override int ReceiveKick(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection) {
		// While finishes remain, only a fatality kick has an effect; every other kick returns 0.
		if (attacksToDie > 0) {
			if (damageType == DamageType.FatalityKick) {
				SetDieNutshot();
				EnableGhostSetup(true);
				JustAddStaggerTime(2f);
				MainPlayer.instance.ResetPickups();
				GetComponent<EnemyControllerGhostBoss>().FlagAfterFatality();
				AddForceVector(hitDirection.normalized * 6f);
				FixCurrentHealthValues();
				return 0;
			}
		} else {
			SetFullBodyBlowOnDeadCollision = true;
			MainPlayer.instance.EquipGhostHat();
			return base.ReceiveKick(damageValue, contactPoint, damageType, hitDirection);
        }
		return 0;
	}

	internal void EnableGhostSetup(bool enableGhost) {
		GetCollider().enabled = !enableGhost;
		isKickableBySlide = !enableGhost;
		if (enableGhost) {
			gameObject.layer = LayerMask.NameToLayer("ActorEnemyNoPlayer");
		} else {
			gameObject.layer = LayerMask.NameToLayer("ActorEnemy");
		}
	}

	public override bool IsAvailableForHunt() {
		return onAttackPhase;
	}

	void FixCurrentHealthValues() {
		// Example: healthMax 90, attacksMx 3 and 2 finishes left give 60. The +0f forces float
		// division.
		healthCurrent = healthMax * ((attacksToDie + 0f) / (attacksMx + 0f));
	}

	internal override void FlagFatalityMade() {
		// Example without a handicap, starting at 3: the first finish only records 3. Later
		// finishes count down 2, 1, then 0, which sets health to 0 and runs the base finish.
		if (!firstFinishDone) {
			attacksMx = attacksToDie;
			if (PlayerDataHelper.instance.GetBossKillerRatio() < 1f) {
				attacksToDie -= 1;
			}
			Debug.Log("t die: " + attacksToDie);
			firstFinishDone = true;
		} else {
			attacksToDie -= 1;
			tutPhase = false;
		}
		Debug.Log("ATTACKS LEFT: " + attacksToDie);
		if (attacksToDie > 0) {
			MainPlayer.instance.GetComponent<PlayerControl>().EquipFlashlight(false, -1);
			FixCurrentHealthValues();
		} else {
			healthCurrent = 0;
			base.FlagFatalityMade();
			GameDataHelper.FlagAchievCount(44);
		}
		ForceSetIddle();
	}
}
