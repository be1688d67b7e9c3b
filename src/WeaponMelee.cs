/*
 * Runs a melee weapon each frame from UpdateWeaponInners. A short press fires one of three combo
 * swings as bullets. A held press builds a shared charge; once held long enough it enters charge
 * mode, and on release it does a stronger swing or throws a boomerang. While a boomerang is out,
 * the weapon waits until the boomerang object is gone, then CatchBoomerang either restores the
 * weapon or rethrows when dashing. Hits come back through FlagTargetHit for effects, perks and a
 * brief time-scale change. Static fields expose charge, heat, blood and ice state to other code.
 */
using _000_Game;
using UnityEngine;

public class WeaponMelee : WeaponBase
{
	public enum MeleeType : int
	{
		Sword,
		Standard,
		Bat
	}

	/// <summary>
	/// 1-based index of the current swing. It selects bullets[index - 1] and the A1..A3 trigger,
	/// and is reset to 0 on a catch.
	/// </summary>
	public int comboCurrentIndex;

	[Tooltip("Tempo para você reativar um segundo golpe depois do ultimo ataque.")]
	[SerializeField]
	private float timeWindowsToComboHit = 0.125f;

	public bool grantsSwordDash;

	public float animationSpeed = 1f;

	private float lastAttackInterval;

	/// <summary>
	/// Shared charge in the range 0..2. While held it rises to twice the hold time. After release
	/// it decays by half a unit per second, but drops straight to 0 once it reaches 1 or less.
	/// </summary>
	public static float currentSwordCharge = 0f;

	/// <summary>
	/// Rises by 2 per second while held, is clamped to 2, and resets to 0 on release.
	/// </summary>
	public static float currentRedSwordCharge = 0f;

	/// <summary>
	/// Copied into deflectMade when IsOnDeflectWindow answers true. While deflectMade is not
	/// negative, normal swings skip their own animation trigger.
	/// </summary>
	private float swordDeflectTimeWindow = 0.25f;

	public bool isFlameSword;

	public bool isIceVersion;

	/// <summary>
	/// Mirrors griBase.IsBloody() every frame. While it is set, 3 seconds without holding the
	/// trigger calls a reload.
	/// </summary>
	public static bool isBloody = false;

	/// <summary>
	/// True while the trigger is held. It limits the deflect window to the first held frame and
	/// blocks CallWeaponReload.
	/// </summary>
	public static bool heatingOn = false;

	private bool isBoomeranging;

	public static bool isIce = false;

	public bool isChargeBoomerang;

	/// <summary>
	/// Indexed by combo index minus one, so it needs at least three entries.
	/// </summary>
	public UnityEngine.GameObject[] bullets;

	public UnityEngine.GameObject boomerangRef;

	private BoomerangBullet boomerangObj;

	public bool boomerangIsKickable;

	private float butcherTimeBonus;

	/// <summary>
	/// Static countdown shared by every instance; the sword tutorial flag depends on it staying
	/// positive.
	/// </summary>
	private static float tutTime = 30f;

	private FMOD_AnimationEvents fmodAniEvt;

	public float minHoldTime = 0.25f;

	public WeaponMelee.MeleeType meleeType;

	private SwordTypeHelper swordTypeHelper;

	private bool initii;

	public bool weaponHasChargeAttack = true;

	public float chargeAttackDamageMultiplier = 2f;

	/// <summary>
	/// Set to deflectTime (0.0425 s) on the first held frame and counted down each frame; deflects
	/// count while it is positive. It is forced to -2 while a boomerang is out.
	/// </summary>
	private float deflectWindow;

	private const float deflectTime = 0.0425f;

	private int lastMoveCode;

	/// <summary>
	/// How long the trigger has been held. A positive value at release means a click has just
	/// ended.
	/// </summary>
	private float lastClickTime;

	private bool onChargeMode;

	private float deflectMade;

	private bool chargeAniInitFlagged;

	private bool atlock;

	/// <summary>
	/// The previous swing, which is excluded from the next random pick. Hit effects use this value
	/// minus one as their index.
	/// </summary>
	private int lastAttackMadeIndex;

	private float bloodIddleTime;

	/// <summary>
	/// Grows by frame time and is set to -1 on a catch, so the next throw through CallWeaponReload
	/// waits about one second.
	/// </summary>
	private float reloadCharge;

	public void DoDesperateSamuraiAttack()
	{
	}

	/// <summary>
	/// Clears hold, charge and heat on every equip so no state carries over, and syncs the
	/// animator's boomerang flag and speed.
	/// </summary>
	internal override void EquipIt(PlayerControl playerControl, PlayerCameraControl playerCameraControl)
	{
		this.fmodAniEvt = base.GetComponent<FMOD_AnimationEvents>();
		base.EquipIt(playerControl, playerCameraControl);
		BloodySwordImage.SetFlameSword(this.isFlameSword);
		UnityEngine.Debug.Log(" is flame " + this.isFlameSword);
		WeaponMelee.heatingOn = false;
		this.lastClickTime = 0f;
		WeaponMelee.currentRedSwordCharge = 0f;
		this.onChargeMode = false;
		WeaponMelee.isIce = this.isIceVersion;
		this.griBase.SetAnimatorBool("onBoomerang", this.isBoomeranging);
		this.griBase.animator.SetFloat("speed", this.animationSpeed);
	}

	private void OnEnable()
	{
		this.griBase.GRIAwake();
		this.griBase.animator.SetFloat("speed", this.animationSpeed);
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// Looks up SwordTypeHelper on first use; FlagTargetHit calls this before touching the helper.
	/// </summary>
	private void BootUp()
	{
		if (!this.initii)
		{
			this.swordTypeHelper = base.GetComponent<SwordTypeHelper>();
			this.initii = true;
		}
	}

	/// <summary>
	/// Screen shake happens for every hit. Effects follow only for melee hits with no target, or a
	/// target within 5 units. No target gives a general hit and sound 0. Non-flesh gives the same
	/// plus HitAnEnemy. Flesh gives blood on screen and on the model, sound 1, a blood effect (a
	/// general one for bats) and HitAnEnemy.
	/// </summary>
	public override void FlagTargetHit(CharacterZero attackable, bool attackTookDamage = false, bool isMelee = false)
	{
		this.BootUp();
		this.cameraControl.SetScreenShake(1f);
		if (isMelee && (!(attackable) || Vector3.Distance(attackable.transform.position, base.transform.position) <= 5f))
		{
			if (!attackable)
			{
				this.swordTypeHelper.ShowGeneralHit(this.lastAttackMadeIndex - 1);
				this.PlayHitSound(0);
				return;
			}
			if (attackable.materialType != CharacterZero.MaterialType.flesh)
			{
				this.swordTypeHelper.ShowGeneralHit(this.lastAttackMadeIndex - 1);
				this.PlayHitSound(0);
				this.HitAnEnemy();
				return;
			}
			PlayerBloodOnScreen.I.NewEnemyBlood();
			base.GetComponent<GRI_Base>().SetBloody();
			this.PlayHitSound(1);
			if (this.meleeType == WeaponMelee.MeleeType.Bat)
			{
				this.swordTypeHelper.ShowGeneralHit(this.lastAttackMadeIndex - 1);
			}
			else
			{
				this.swordTypeHelper.ShowBloodHit(this.lastAttackMadeIndex - 1);
			}
			this.HitAnEnemy();
		}
	}

	/// <summary>
	/// v picks the variant: 0 for general hits, 1 for flesh. Every type other than Sword uses the
	/// bat sounds.
	/// </summary>
	private void PlayHitSound(int v)
	{
		if (this.meleeType == WeaponMelee.MeleeType.Sword)
		{
			PlayerSoundHelper.instance.PlaySwordHit(v);
		}
		else
		{
			PlayerSoundHelper.instance.PlayBatHit(v);
		}
	}

	/// <summary>
	/// Perks apply only to the main player. KatanaButcher opens a one-second window in which new
	/// swings get a 2x damage call. AutomaticDash pushes the player forward by 12. Player weapons
	/// also request an extra time scale of 0.0125 unless the game is paused.
	/// </summary>
	private void HitAnEnemy()
	{
		if (MainPlayer.IsMainPlayer(this.owner.gameObject) && PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.KatanaButcher))
		{
			this.butcherTimeBonus = 1f;
			InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.Butcher, 1f, false);
		}
		if (MainPlayer.IsMainPlayer(this.owner.gameObject) && PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.AutomaticDash))
		{
			MainPlayer.instance.AddForceVector(MainPlayer.instance.transform.forward * 12f);
		}
		if (this.isPlayerWeapon)
		{
			if (!MadMulletCopTM.instance.GameIsPaused())
			{
				MadMulletCopTM.instance.SetExtraTimeScale(0.0125f);
			}
		}
	}

	/// <summary>
	/// Asking has a side effect: a true answer starts deflectMade at swordDeflectTimeWindow (0.25
	/// s). Bats never deflect.
	/// </summary>
	internal override bool IsOnDeflectWindow()
	{
		if (this.meleeType == WeaponMelee.MeleeType.Bat)
		{
			return false;
		}
		bool v = this.deflectWindow > 0f;
		if (v)
		{
			this.deflectMade = this.swordDeflectTimeWindow;
		}
		return v;
	}

	public void FlagChargeInit()
	{
		this.chargeAniInitFlagged = true;
		this.fmodAniEvt.FMOD_PlayAudioLoop();
	}

	internal override void UpdateWeaponInners()
	{
		this.reloadCharge += UnityEngine.Time.deltaTime;
		if (WeaponMelee.isBloody)
		{
			this.bloodIddleTime += UnityEngine.Time.deltaTime;
			if (this.bloodIddleTime > 3f)
			{
				base.CallWeaponReload();
				this.bloodIddleTime = 0f;
			}
		}
		// While a boomerang is out, the rest of the update is skipped. The catch runs once the
		// boomerang object has been destroyed.
		if (this.isBoomeranging)
		{
			this.deflectWindow = -2f;
			if (!this.boomerangObj)
			{
				this.CatchBoomerang();
			}
		}
		else
		{
			this.deflectWindow -= UnityEngine.Time.deltaTime;
			this.deflectMade -= UnityEngine.Time.deltaTime;
			if (this.berserkComp)
			{
				HudPhone.FlagSecondHandOff();
			}
			this.lastAttackInterval += UnityEngine.Time.deltaTime;
			WeaponMelee.tutTime -= UnityEngine.Time.deltaTime;
			this.butcherTimeBonus -= UnityEngine.Time.deltaTime;
			bool flag = false;
			// By C# precedence, the tutorial is flagged when all the play-state conditions hold
			// with tutTime still positive, or during any boss battle.
			if (!this.onChargeMode && !MainPlayer.instance.IsPlayerMovementLocked() && MainPlayer.instance.IsPlayable() && !this.OnBerserkMode() && WeaponMelee.tutTime > 0f || MMC.IsOnBossBattle())
			{
				MainPlayer.FlagNeedOfShowingSwordTutorial(true);
			}
			if (WeaponMelee.tutTime <= -666666688f)
			{
				MMC.IsOnBossBattle();
			}
			if (base.IsTriggerDown())
			{
				this.bloodIddleTime = 0f;
				if (!WeaponMelee.heatingOn)
				{
					this.deflectWindow = deflectTime;
				}
				WeaponMelee.heatingOn = true;
				this.lastClickTime += UnityEngine.Time.deltaTime;
				WeaponMelee.currentRedSwordCharge += UnityEngine.Time.deltaTime * 2f;
				WeaponMelee.currentRedSwordCharge = Mathf.Clamp(WeaponMelee.currentRedSwordCharge, 0f, 2f);
				// Keeps the larger of the leftover charge and twice the hold time; e.g. 0.5 s held
				// gives 1.0, and the cap of 2 is reached after 1 s.
				if (WeaponMelee.currentSwordCharge < this.lastClickTime * 2f)
				{
					WeaponMelee.currentSwordCharge = this.lastClickTime * 2f;
					WeaponMelee.currentSwordCharge = Mathf.Clamp(WeaponMelee.currentSwordCharge, 0f, 2f);
				}
				if (!this.onChargeMode)
				{
					// Charge mode starts once the hold reaches minHoldTime (0.25 s by default) and
					// IsChargePossible allows it.
					if (this.lastClickTime >= this.minHoldTime)
					{
						if (this.IsChargePossible())
						{
							this.onChargeMode = true;
							MainPlayer.instance.FlagSwordOnCharge();
							this.PlayTriggerAnimation("_setCharge");
							PlayerSoundHelper.instance.PlaySwordChargeReady();
						}
					}
				}
			}
			else
			{
				// On release, the charge loop sound stops and the charge decays before it is
				// tested. Example: a 0.5 s hold gives a charge of 1.0, which is zeroed here, so
				// even in charge mode the click becomes a normal swing through flag. A charge of
				// 1.25 or more fires the charge attack.
				if (this.chargeAniInitFlagged)
				{
					this.chargeAniInitFlagged = false;
					this.fmodAniEvt.FMOD_EndAudioLoop();
				}
				WeaponMelee.heatingOn = false;
				WeaponMelee.currentRedSwordCharge = 0f;
				WeaponMelee.currentSwordCharge -= UnityEngine.Time.deltaTime / 2f;
				if (WeaponMelee.currentSwordCharge <= 1f)
				{
					WeaponMelee.currentSwordCharge = 0f;
				}
				if (this.lastClickTime > 0f)
				{
					if (this.onChargeMode && (double)WeaponMelee.currentSwordCharge >= 1.25)
					{
						this.DoChargeAttack();
						this.lastAttackMadeIndex = 3;
					}
					else
					{
						flag = true;
					}
				}
				this.lastClickTime = 0f;
				this.onChargeMode = false;
			}
			WeaponMelee.isBloody = this.griBase.IsBloody();
			if (this.lastClickTime > 0f)
			{
				base.IsTriggerDown();
			}
			else if (base.IsTriggerDown())
			{
				this.lastClickTime += UnityEngine.Time.deltaTime;
			}
			// Special input takes priority over a pending swing. A swing needs a finished click
			// and the rate-of-fire timer at zero; that timer is reset to half length under
			// berserk.
			if (!this.IsInSpecialMove())
			{
				if (base.IsTriggerSpecial())
				{
					this.SetSpecialEvent(this.specialTime, "weapond");
				}
				else if (flag && this.currentROF <= 0f)
				{
					this.currentROF = this.msBetweenShots;
					if (this.berserkComp)
					{
						this.currentROF = this.msBetweenShots * 0.5f;
					}
					this.lastAttackInterval = 0f;
					// Candidates are 1..3 without the last swing, so after swing 2 the pick is
					// between 1 and 3, and no swing repeats back to back.
					System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
					for (int i = 1; i <= 3; i++)
					{
						if (i != this.lastAttackMadeIndex)
						{
							list.Add(i);
						}
					}
					this.comboCurrentIndex = list[pelderen.Utils.Random(0, list.Count)];
					// With a berserk companion, berserkone alternates which model plays the swing:
					// the companion on one swing, this model on the next.
					if (this.berserkComp && this.berserkone)
					{
						this.berserkone = !this.berserkone;
						if (this.comboCurrentIndex == 1)
						{
							this.berserkComp.griBase.SetAnimatorTrigger("A1");
						}
						else if (this.comboCurrentIndex == 2)
						{
							this.berserkComp.griBase.SetAnimatorTrigger("A2");
						}
						else if (this.comboCurrentIndex == 3)
						{
							this.berserkComp.griBase.SetAnimatorTrigger("A3");
						}
					}
					else
					{
						this.berserkone = !this.berserkone;
						// This model's animation is skipped while a deflect is still counting
						// down; the bullet is fired either way.
						if (this.deflectMade < 0f)
						{
							if (this.comboCurrentIndex == 1)
							{
								this.griBase.SetAnimatorTrigger("A1");
							}
							else if (this.comboCurrentIndex == 2)
							{
								this.griBase.SetAnimatorTrigger("A2");
							}
							else if (this.comboCurrentIndex == 3)
							{
								this.griBase.SetAnimatorTrigger("A3");
							}
						}
					}
					this.lastAttackMadeIndex = this.comboCurrentIndex;
					// The butcher bonus is read before shooting, and its 2x call is made after any
					// upgrades.
					bool flag2 = this.butcherTimeBonus > 0f;
					Bullet bullet = this.ShootBullet(this.bullets[this.comboCurrentIndex - 1]);
					if (MainPlayer.IsMainPlayer(this.owner.gameObject))
					{
						this.ProcessBulletUpgrades(bullet);
					}
					if (flag2)
					{
						bullet.SetDoubleDamage(2f);
					}
					this.atlock = true;
				}
			}
		}
	}

	private void PlayTriggerAnimation(string trigger)
	{
		this.griBase.SetAnimatorTrigger(trigger);
		if (this.berserkComp)
		{
			this.berserkComp.griBase.SetAnimatorTrigger(trigger);
		}
	}

	/// <summary>
	/// Player weapons cannot charge during berserk. Otherwise both the global swordDoesCharge
	/// setting and this weapon's flag must be set.
	/// </summary>
	private bool IsChargePossible()
	{
		return this.isPlayerWeapon && MainPlayer.instance.OnBerserkMode()
			? false
			: GameDataHelper.i.swordDoesCharge && this.weaponHasChargeAttack;
	}

	/// <summary>
	/// Boomerang weapons throw instead. Otherwise it plays swing 3 with a bigger shake and passes
	/// chargeAttackDamageMultiplier (2 by default) to the bullet. It then applies upgrades for the
	/// main player and the butcher 2x if active.
	/// </summary>
	private void DoChargeAttack()
	{
		if (this.isChargeBoomerang)
		{
			this.DoBoomerang(false);
			return;
		}
		this.currentROF = this.msBetweenShots;
		this.lastAttackInterval = 0f;
		PlayerCameraControl.instance.SetScreenShake(2f);
		this.lastAttackMadeIndex = (this.comboCurrentIndex = 3);
		this.griBase.SetAnimatorTrigger("A" + this.comboCurrentIndex);
		if (this.berserkComp)
		{
			this.berserkComp.griBase.SetAnimatorTrigger("A1");
		}
		Bullet bullet = this.ShootBullet(this.bullets[this.comboCurrentIndex - 1]);
		bullet.SetDoubleDamage(this.chargeAttackDamageMultiplier);
		if (MainPlayer.IsMainPlayer(this.owner.gameObject))
		{
			this.ProcessBulletUpgrades(bullet);
		}
		if (this.butcherTimeBonus > 0f)
		{
			bullet.SetDoubleDamage(2f);
		}
		this.onChargeMode = false;
	}

	/// <summary>
	/// For this weapon, reload means throwing the boomerang. It is refused during berserk, while a
	/// boomerang is out, without a boomerang prefab, during the cooldown after a catch, or while
	/// the trigger is held.
	/// </summary>
	internal override bool CallWeaponReload()
	{
		if (this.OnBerserkMode() || this.isBoomeranging || !this.boomerangRef)
		{
			return false;
		}
		if (this.reloadCharge < 0f)
		{
			return false;
		}
		if (WeaponMelee.heatingOn)
		{
			return false;
		}
		this.DoBoomerang(false);
		return true;
	}

	/// <summary>
	/// Spawns the boomerang at the camera's pose under the player's parent. With skipAni (the dash
	/// rethrow), the animator state and isBoomeranging are left as they are, still set from the
	/// first throw.
	/// </summary>
	private void DoBoomerang(bool skipAni = false)
	{
		GameDataHelper.FlagAchievCount(20);
		GameObject gameObject = global::UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.boomerangRef, PlayerCameraControl.instance.transform.position, PlayerCameraControl.instance.transform.rotation, MainPlayer.instance.transform.parent);
		this.boomerangObj = gameObject.GetComponent<BoomerangBullet>();
		if (MainPlayer.IsMainPlayer(this.owner.gameObject))
		{
			this.ProcessBulletUpgrades(this.boomerangObj);
			if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.FastThrow))
			{
				// The FastThrow perk multiplies the boomerang's speed by four.
				this.boomerangObj.speed *= 4f;
				InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.FastThrow, 1f, false);
			}
		}
		this.boomerangObj.GetOwnerRef(PlayerCameraControl.instance.transform);
		if (!skipAni)
		{
			this.griBase.SetAnimatorBool("onBoomerang", true);
			this.griBase.ChangeAnimationState("charge release", "");
			if (this.berserkComp)
			{
				this.berserkComp.griBase.ChangeAnimationState("charge release", "");
			}
			this.onChargeMode = false;
			this.isBoomeranging = true;
		}
	}

	/// <summary>
	/// Enters the throwing state with an inactive boomerang object, so the animation plays but
	/// nothing flies. Because that object still exists, the update loop will not catch it;
	/// CatchBoomerang has to be called.
	/// </summary>
	public void FakeThrowBoomerang()
	{
		GameObject gameObject = global::UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.boomerangRef, PlayerCameraControl.instance.transform.position, PlayerCameraControl.instance.transform.rotation, MainPlayer.instance.transform.parent);
		this.boomerangObj = gameObject.GetComponent<BoomerangBullet>();
		gameObject.SetActive(false);
		this.griBase.SetAnimatorBool("onBoomerang", true);
		this.griBase.ChangeAnimationState("charge release", "");
		if (this.berserkComp)
		{
			this.berserkComp.griBase.ChangeAnimationState("charge release", "");
		}
		this.onChargeMode = false;
		this.isBoomeranging = true;
	}

	/// <summary>
	/// Destroys any boomerang object. A kickable boomerang caught while the player dashes is thrown
	/// again. Otherwise the throw ends: outside berserk it plays the grab animation with sound and
	/// shake, and it resets rate of fire and combo and sets the throw cooldown.
	/// </summary>
	public void CatchBoomerang()
	{
		bool flag = true;
		if (this.boomerangObj)
		{
			UnityEngine.Object.Destroy(this.boomerangObj.gameObject);
			flag = true;
		}
		if (flag && this.boomerangIsKickable && MainPlayer.instance.IsOnDash())
		{
			this.DoBoomerang(true);
			MainPlayer.instance.ShowKickEffectAndAll();
		}
		else
		{
			if (!this.OnBerserkMode())
			{
				this.griBase.SetAnimatorBool("onBoomerang", false);
				this.griBase.ChangeAnimationState("katana-boomerang grab", "");
				PlayerSoundHelper.instance.PlaySwordChargeGrab();
				PlayerCameraControl.instance.SetScreenShake(2f);
			}
			UnityEngine.Debug.Log("CATCH!");
			this.isBoomeranging = false;
			this.currentROF = this.msBetweenShots;
			this.lastAttackInterval = 0f;
			this.comboCurrentIndex = 0;
			this.reloadCharge = -1f;
		}
	}
}
