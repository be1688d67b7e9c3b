using System;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinalbossMastermind : Mastermind
{
	private enum B8MA
	{
		None = 0,
		ZombieAssault = 1,
		RocketRain = 2,
		ShieldStance = 3,
		LaserSweep = 4,
		LaserAssault = 5
	}

	/// <summary>
	/// Attack currently running; both the polling in UpdatePartI and the rotation in
	/// DoNewBossAttack branch on it.
	/// </summary>
	private FinalbossMastermind.B8MA ataque;

	/// <summary>
	/// Queued attack that DoNewBossAttack prefers over its rotation when no attack is forced; it is
	/// cleared after each pick.
	/// </summary>
	private FinalbossMastermind.B8MA nextAttack;

	private EnemyAttackSystem enemyCarsSystem;

	public EnemyController_Boss81 boss81Controller;

	public EnemyController_Boss81 boss81ControllerFinal;

	public GameObject finalBossDestructionSystem;

	/// <summary>
	/// Phase: 0 or 1 is the intro, 2 is Part I, 3 is Part II, 5 is the final battle and 6 is the
	/// final defeat; ShowBossFinalDemish sets a value that no Update branch matches.
	/// </summary>
	public int state;

	private int stIntro = 1;

	private int stPartI = 2;

	private int stPartII = 3;

	private int stPartIII = 5;

	private int stPartIIIdefeat = 6;

	private float interval;

	public UnityEvent onStart;

	private List<EnemyController> livingZombies = new List<EnemyController>();

	private int introCarWaves = 2;

	/// <summary>
	/// Boss parts still standing in Part I, reset to stPartsLeft by EnterPartI; each
	/// DoPartialDestruction removes one, and the attack rotation keys off the values 3 and 1.
	/// </summary>
	private int partsLeft = 3;

	private int stPartsLeft = 3;

	/// <summary>
	/// Missiles added through RegisterBullet; a rocket attack counts as over only once this list is
	/// empty.
	/// </summary>
	private List<Bullet> currentHomingMissiles = new List<Bullet>();

	/// <summary>
	/// Static, so it can be set before this object exists; SkipFallIntro reads it and Start clears
	/// it.
	/// </summary>
	public static bool skipFallIntroFlag;

	/// <summary>
	/// Only logged; SkipFallIntro reads the static flag instead.
	/// </summary>
	public bool skipFallIntro;

	public bool isActive;

	private bool onFinalfinalBattle;

	public IngameCutscene cutsceneZero;

	public IngameCutscene cutscenePreZero;

	public IngameCutscene cutsceneCreditsOnly;

	public GameObject[] disableOnEnd2;

	public GameObject[] enableOnEnd2;

	private float timeWithoutZombies;

	public GameObject explosionRef;

	/// <summary>
	/// Throttle for the missile-list sweep during rocket attacks, reset to 0.1 s after each sweep.
	/// </summary>
	private float dumnchecktime;

	/// <summary>
	/// True while a boss attack pattern runs; BossAttackPatternFinished ignores calls while it is
	/// false, and DoPartialDestruction clears it.
	/// </summary>
	private bool onBossAttack;

	private float shieldStanceTimer;

	private bool shieldDestroyied;

	private bool waitingForNewAttack;

	private void Awake()
	{
		enemyCarsSystem = GetComponent<EnemyAttackSystem>();
		// Hands this mastermind to the car system and to both boss controllers so they can call
		// back into it.
		enemyCarsSystem.GetMasterlink(this);
		boss81Controller.mastermind = this;
        boss81ControllerFinal.mastermind = this;
    }

    public override void GetPlayer(MainPlayer player)
    {
        base.GetPlayer(player);
        // The player object stays inactive until Start calls EnablePlayer(true).
        EnablePlayer(false);
    }
    private void EnablePlayer(bool v)
    {
        MainPlayer.instance.gameObject.SetActive(v);
        if (v == false)
        {
            InstructionTexts.instance.ResetTuts();
        }
    }

    private void Start()
	{
		onStart.Invoke();
		Debug.Log("chapt start: " + MMC.GetCurrentChapterIndex() + "stat " + state);
        MainPlayer.instance.StartChar();
		// Any state up to Part II replays from the intro cutscenes; later states jump straight to
		// the second-ending setup.
		if (state <= this.stPartII)
		{
			EnablePlayer(true);
			if (MMC.CurrentChapterIsCreditsScreen())
			{
				this.cutsceneCreditsOnly.InitCutscene(0);
			}
			else if (!this.SkipFallIntro())
			{
				Debug.Log("Intro - play pre-zero");
				this.cutscenePreZero.InitCutscene(0);
			}
			else
			{
				this.cutsceneZero.InitCutscene(0);
				Debug.Log("Intro - play zero");
			}
			// Cleared after the cutscene choice, so a skip applies to this start only.
			FinalbossMastermind.skipFallIntroFlag = false;
			this.boss81Controller.gameObject.SetActive(false);
			if (this.state == 0 || this.state == 1)
			{
				this.EnterPartIntro();
			}
			else if (this.state == this.stPartI)
			{
				this.EnterPartI();
			}
			this.boss81Controller.SetFinalChaseMode();
		}
		else
		{
			EnablePlayer(true);
			this.ShowFakeEnding2();
		}
	}

	private void OnDisable()
	{
		Debug.Log("Mastermind obj disabled here");
	}

	private bool SkipFallIntro()
	{
		Debug.Log("Skip Fall Intro? skip flag: " + FinalbossMastermind.skipFallIntroFlag + " editor ver: " + this.skipFallIntro);
		return FinalbossMastermind.skipFallIntroFlag;
	}

	public void SetActive(bool active)
	{
		this.isActive = active;
		// Reaching the final-battle state only rearranges objects; the second boss starts when
		// this is called again with that state.
		if (this.state == this.stPartIII)
		{
			this.InitializeFinalFinalFinalBattle();
		}
	}

	public void InitializeFinalFinalFinalBattle()
	{
		Debug.Log("--Initializing Final Battle!!!--");
		this.boss81ControllerFinal.gameObject.SetActive(true);
		this.boss81ControllerFinal.SetDamageSprite(1f);
		this.boss81ControllerFinal.SetMainPlayerAsTarget();
		this.boss81ControllerFinal.InitTrulyFinalAttack();
		// Makes FlagBossDefeated treat the next defeat as the final one.
		this.onFinalfinalBattle = true;
	}

	private void Update()
	{
		if (!this.isActive)
		{
			return;
		}
		if (this.state == 1)
		{
			this.enemyCarsSystem.HaveActiveCars();
		}
		else if (this.state == this.stPartI)
		{
			UpdatePartI();
		}
		else if (this.state == this.stPartII)
		{
			// Part II wait, set to 4 s by FlagBossDefeated.
			this.interval -= Time.deltaTime;
			if (this.interval < 0f)
			{
				ShowFakeEnding2();
			}
		}
		else if (this.state == this.stPartIIIdefeat)
		{
			// Wait after the final defeat, set to 6 s by FlagBossDefeated.
			this.interval -= Time.deltaTime;
			if (this.interval < 0f)
			{
				ShowBossFinalDemish();
			}
		}
	}

	private void ShowBossFinalDemish()
	{
		this.finalBossDestructionSystem.SetActive(true);
		// No Update branch matches this value, so the fight logic goes idle.
		this.state = 6666666;
	}

	private void ShowFakeEnding2()
	{
		this.boss81Controller.gameObject.SetActive(false);
		Debug.Log("SHow Ending 2!!!");
		// Also reached from Start when the fight begins at a later state.
		this.state = this.stPartIII;
		foreach (GameObject obj in this.disableOnEnd2)
		{
			obj.SetActive(false);
		}
		foreach (GameObject obj in this.enableOnEnd2)
		{
			obj.SetActive(true);
		}
	}

	private void UpdatePartI()
	{
		// Between attacks the countdown runs; when it crosses zero with an attack pending, the
		// boss is made vulnerable and the next attack starts.
		if (this.interval > 0f)
		{
			this.interval -= Time.deltaTime;
			if (this.interval <= 0f && waitingForNewAttack)
			{
				if (boss81Controller.currentTarget == null)
				{
					this.boss81Controller.SetMainPlayerAsTarget();
				}
				this.waitingForNewAttack = false;
                this.boss81Controller.character.SetInvencibility(false);
                this.DoNewBossAttack(FinalbossMastermind.B8MA.None);
			}
		}
		else
		{
			// Runs only before any part is lost and with nothing queued, so it can fire once.
			// Example: 60 of 100 health gives floor(1.8)+1 = 2, which is below 3, so a part
			// breaks; 70 of 100 gives floor(2.1)+1 = 3, which is not.
			if (this.partsLeft == this.stPartsLeft && this.nextAttack == FinalbossMastermind.B8MA.None)
			{
				float healthRatio = this.boss81Controller.character.healthCurrent / this.boss81Controller.character.healthMax;
				if (Mathf.FloorToInt(3f * healthRatio) + 1 < this.partsLeft)
				{
					this.DoPartialDestruction();
					// Starts after the 3 s pause that DoPartialDestruction sets.
					this.nextAttack = FinalbossMastermind.B8MA.ZombieAssault;
                    this.boss81Controller.character.SetInvencibility(true);
                    return;
				}
			}
			// A rocket attack ends only after the boss pattern is done (onBossAttack false) and
			// every registered missile is gone or inactive; AttackReallyFinished then starts a
			// laser sweep.
			if (this.ataque == FinalbossMastermind.B8MA.RocketRain)
			{
				if (!this.onBossAttack)
				{
					this.dumnchecktime -= Time.deltaTime;
					if (this.dumnchecktime < 0f)
					{
						this.dumnchecktime = 0.1f;
						for (int num2 = this.currentHomingMissiles.Count - 1; num2 >= 0; num2--)
						{
							if (this.currentHomingMissiles[num2] == null || !this.currentHomingMissiles[num2].gameObject.activeSelf)
							{
								this.currentHomingMissiles.RemoveAt(num2);
							}
						}
						if (this.currentHomingMissiles.Count <= 0)
						{
							this.AttackReallyFinished();
						}
					}
				}
			}
			else if (this.ataque == FinalbossMastermind.B8MA.ZombieAssault)
			{
				if (MainPlayer.instance.IsPlayable())
				{
					if (this.ZombiesAreOver())
					{
						// ExitFromZombieAttack switches ataque to ShieldStance, so neither this
						// branch nor CarsDefeated can run it twice.
						this.ExitFromZombieAttack();
					}
					else if (PlayerCar.instance.HasZombiesOnIt())
					{
						// Reset while zombies ride the player's car, so it only grows while the
						// car is clear.
						this.timeWithoutZombies = 0f;
					}
					else
					{
						this.timeWithoutZombies += Time.deltaTime;
					}
				}
			}
			else if (this.ataque == FinalbossMastermind.B8MA.ShieldStance)
			{
				// After 4 s of shield stance, a playable player without the railgun has attacks
				// locked and gets weapon 3, the same index ExitFromZombieAttack equips.
				this.shieldStanceTimer += Time.deltaTime;
				if (this.shieldStanceTimer > 4f && MainPlayer.instance.IsPlayable() && !MainPlayer.instance.CurrentWeaponIsRailgun())
				{
					MainPlayer.instance.LockPlayerAttacks(true);
					PlayerCar.instance.EquipNewWeapon(3);
				}
			}
		}
	}

	private bool ZombiesAreOver()
	{
		for (int num = this.livingZombies.Count - 1; num >= 0; num--)
		{
			// Destroyed (null) entries and dead zombies are dropped from the register.
			if (this.livingZombies[num] == null || !this.livingZombies[num].IsAlive())
			{
				this.livingZombies.RemoveAt(num);
			}
		}
		// Over only when the car system has no zombies left to send and none of the registered
		// zombies is alive.
		return this.enemyCarsSystem.zombiesLeft <= 0 && !(this.livingZombies.Count > 0);
	}

	internal void AddZombieToRegister(EnemyController zomb)
	{
		this.livingZombies.Add(zomb);
	}

	private bool OnLaserAttack()
	{
		return this.ataque == FinalbossMastermind.B8MA.LaserSweep || this.ataque == FinalbossMastermind.B8MA.LaserAssault;
	}

	private void DoPartialDestruction()
	{
		Debug.Log("BOSS 8 Partial Destruction. current attack " + this.ataque);
		this.onBossAttack = false;
		// Part count: 3 at the start, 2 after the health trigger, 1 after the shield breaks;
		// RocketRainCondition checks for 1.
		this.partsLeft--;
		if (this.OnLaserAttack())
		{
			this.boss81Controller.HaltHCLasersIfNeeded();
		}
		// Below zero, no further attack is scheduled.
		if (this.partsLeft < 0)
		{
			Debug.Log("CABOU!!!!!");
			return;
		}
		this.interval = 3f;
		this.waitingForNewAttack = true;
		this.boss81Controller.SetTempDowntime();
        boss81Controller.character.SetInvencibility(true);
        // Invoke looks the method up by name, so renaming LateDestroyEnemyCars breaks this without
        // a compile error.
        base.Invoke("LateDestroyEnemyCars", 2f);
	}

	public void LateDestroyEnemyCars()
	{
		this.enemyCarsSystem.KillAllCars();
	}

	private void DoNewBossAttack(FinalbossMastermind.B8MA ataqueNovo = FinalbossMastermind.B8MA.None)
	{
		// Selection order: a forced attack, then the queued one, then rocket rain right after
		// shield stance, zombie assault while all three parts stand, rocket rain and laser sweep
		// alternating with one part left, and shield stance otherwise. Example: after the shield
		// breaks ataque is ShieldStance, so RocketRain follows.
		Debug.Log("===== inicie request, next: " + this.nextAttack + " forced: " + ataqueNovo);
		this.onBossAttack = true;
		if (ataqueNovo != FinalbossMastermind.B8MA.None)
		{
			this.ataque = ataqueNovo;
		}
		else if (this.nextAttack != FinalbossMastermind.B8MA.None)
		{
			this.ataque = this.nextAttack;
		}
		else if (this.ataque == FinalbossMastermind.B8MA.ShieldStance)
		{
			this.ataque = FinalbossMastermind.B8MA.RocketRain;
		}
		else if (this.partsLeft == 3)
		{
			this.ataque = FinalbossMastermind.B8MA.ZombieAssault;
		}
		else if (this.RocketRainCondition())
		{
			if (this.ataque == FinalbossMastermind.B8MA.RocketRain)
			{
				this.ataque = FinalbossMastermind.B8MA.LaserSweep;
			}
			else
			{
				this.ataque = FinalbossMastermind.B8MA.RocketRain;
			}
		}
		else
		{
			this.ataque = FinalbossMastermind.B8MA.ShieldStance;
		}
		// Cleared here so a queued attack runs once.
		this.nextAttack = FinalbossMastermind.B8MA.None;
		Debug.Log("=====inicie ataque " + this.ataque);
		if (this.ataque == FinalbossMastermind.B8MA.RocketRain)
		{
			this.InitRocketsAttack();
			return;
		}
		if (this.ataque == FinalbossMastermind.B8MA.ZombieAssault)
		{
			this.InitZombieAssault();
			return;
		}
		if (this.ataque == FinalbossMastermind.B8MA.LaserSweep)
		{
			this.InitLaserAttack();
			return;
		}
		if (this.ataque == FinalbossMastermind.B8MA.ShieldStance)
		{
			this.InitShieldStance();
			this.enemyCarsSystem.SendMoreCars(6, 0);
			return;
		}
		if (this.ataque == FinalbossMastermind.B8MA.LaserAssault)
		{
			this.InitLaserAttack();
		}
	}

	private void InitZombieAssault()
	{
        // Zombie assault runs with the boss invulnerable and in boss state 8; it ends through
        // ZombiesAreOver or CarsDefeated.
        boss81Controller.character.SetInvencibility(true);
		this.InitCarsAttack(false, true);
		PlayerCar.instance.EquipNewWeapon(1);
		this.introCarWaves = 1;
		this.InitShieldStance();
	}

	private bool RocketRainCondition()
	{
		return this.partsLeft == 1;
	}

	private void InitShieldStance()
	{
		Debug.Log("----Init shield stance");
		this.boss81Controller.SelectAnotherState(8);
		this.boss81Controller.SetDirtyShieldOnCarChaseFix();
	}

	private void InitLaserAttack()
	{
		// Both laser attacks use boss state 7; only LaserAssault sets usingAllLasers.
		this.boss81Controller.usingAllLasers = (this.ataque == FinalbossMastermind.B8MA.LaserAssault);
		this.boss81Controller.SelectAnotherState(7);
	}

	private void InitRocketsAttack()
	{
		this.boss81Controller.SelectAnotherState(6);
		Debug.Log("init rockets attack. Uzi already: " + MainPlayer.instance.CurrentWeaponIsUzi());
		if (!MainPlayer.instance.CurrentWeaponIsUzi())
		{
			PlayerCar.instance.EquipNewWeapon(2);
		}
	}

	/// <summary>
	/// Sends 3 plain cars, or zombie cars with (3, 3), then switches to weapon 0 unless
	/// skipWepEquip is set or CurrentWeaponIsPistol already holds.
	/// </summary>
	private void InitCarsAttack(bool nozombies = false, bool skipWepEquip = false)
	{
		if (nozombies)
		{
			this.enemyCarsSystem.SendMoreCars(3, 0);
		}
		else
		{
			this.enemyCarsSystem.SendZombieCars(3, 3);
		}
		if (skipWepEquip)
		{
			return;
		}
		if (!MainPlayer.instance.CurrentWeaponIsPistol())
		{
			PlayerCar.instance.EquipNewWeapon(0);
		}
	}

	private void CarsAttack1Finished()
	{
		this.DoNewBossAttack(FinalbossMastermind.B8MA.LaserSweep);
	}

	internal void CarsDefeated()
	{
		if (this.state == 1)
		{
			this.introCarWaves--;
			if (this.introCarWaves > 0)
			{
				this.InitCarsAttack(true, false);
			}
			else
			{
				this.EnterPartI();
			}
		}
		else if (this.state == this.stPartI && this.ataque == FinalbossMastermind.B8MA.ZombieAssault)
		{
			this.ExitFromZombieAttack();
		}
	}

	private void ExitFromZombieAttack()
	{
		if (!MainPlayer.instance.CurrentWeaponIsRailgun())
		{
			PlayerCar.instance.EquipNewWeapon(3);
		}
        boss81Controller.character.SetInvencibility(false);
        // Switched without DoNewBossAttack, so the shield stance set up by InitZombieAssault
        // continues and UpdatePartI starts its timer.
        this.ataque = FinalbossMastermind.B8MA.ShieldStance;
        Debug.Log("init shield part!");
        this.boss81Controller.EnableTimeToTimeRockets();
	}

	private void InitNextNoZombieAssault()
	{
		this.InitCarsAttack(true, true);
	}

	private void EndShieldStanceAttack()
	{
		// Runs once; after the shield breaks, further calls do nothing.
		if (this.shieldDestroyied)
		{
			return;
		}
		Debug.Log("Destruiu o escudo PORRA!");
		this.shieldStanceTimer = 0f;
		this.boss81Controller.character.SetInvencibility(true);
		this.boss81Controller.SetDirtyAfterShieldHealth();
		this.boss81Controller.SetDamageSprite(0.5f);
		this.boss81Controller.ShowShieldBroken();
		this.shieldDestroyied = true;
		// Must come before the interval below, which replaces DoPartialDestruction's 3 s pause
		// with 7 s.
		this.DoPartialDestruction();
		Transform transform = this.boss81Controller.character.billboardRef.transform;
		// Explosion 3 units in front of the boss billboard, parented to the boss's parent, scaled
		// 4x and removed after 5 s.
		GameObject gameObject = UnityEngine.Object.Instantiate(this.explosionRef, transform.position + transform.transform.forward * 3f, transform.rotation, this.boss81Controller.transform.parent);
		gameObject.transform.localScale = gameObject.transform.localScale * 4f;
		UnityEngine.Object.Destroy(gameObject, 5f);
		this.interval = 7f;
	}

	private void EnterPartIntro()
	{
		this.state = this.stIntro;
		this.introCarWaves = 2;
		this.enemyCarsSystem.SendMoreCars(3, 0);
	}

	internal void FlagBossDefeated()
	{
		Debug.Log("Flag Boss Defeat. state: " + this.state);
		if (MainPlayer.instance)
		{
			MainPlayer.instance.SetFullLife();
		}
		if (this.state == this.stPartI)
		{
			this.state = this.stPartII;
			this.interval = 4f;
			return;
		}

        if (onFinalfinalBattle)
        {
            this.state = this.stPartIIIdefeat;
            if (MainPlayer.instance)
            {
                MainPlayer.instance.DumbQuestionStopTheCount();
            }
            this.WipeMissiles();
            this.interval = 6f;
            MainPlayer.instance.GetComponent<PlayerControl>().ForceHideWeapons();
            InGameHud.instance.KillBossBar();
            PlayerCameraControl.instance.ShowCrosshair(false);
        }
	}

	private void EnterPartI()
	{
		this.state = this.stPartI;
		this.interval = 3f;
		this.nextAttack = FinalbossMastermind.B8MA.LaserAssault;
		this.waitingForNewAttack = true;
		this.partsLeft = this.stPartsLeft;
		this.boss81Controller.gameObject.SetActive(true);
		this.boss81Controller.character.SetInvencibility(false);
	}

	internal void BossAttackPatternFinished()
	{
		// Reports that arrive with no attack running are ignored, for example after
		// DoPartialDestruction cut an attack short.
		if (!this.onBossAttack)
		{
			return;
		}
		this.onBossAttack = false;
		if (this.state == this.stPartI)
		{
			if (this.nextAttack != FinalbossMastermind.B8MA.None)
			{
				this.DoNewBossAttack(FinalbossMastermind.B8MA.None);
				return;
			}
			// Laser sweeps repeat until the shield breaks, then alternate with rocket rain.
			if (this.ataque == FinalbossMastermind.B8MA.LaserSweep)
			{
				if (this.shieldDestroyied)
				{
					this.DoNewBossAttack(FinalbossMastermind.B8MA.RocketRain);
					return;
				}
				this.DoNewBossAttack(FinalbossMastermind.B8MA.LaserSweep);
				return;
			}
			else
			{
				// Zombie assault and rocket rain end through polling in UpdatePartI instead.
				if (this.ataque == FinalbossMastermind.B8MA.ZombieAssault)
				{
					return;
				}
				if (this.ataque == FinalbossMastermind.B8MA.ShieldStance)
				{
					// The end of a pattern during shield stance is what breaks the shield.
					this.EndShieldStanceAttack();
					return;
				}
				// LaserAssault repeats until the health check breaks a part.
				if (this.ataque != FinalbossMastermind.B8MA.RocketRain && this.ataque == FinalbossMastermind.B8MA.LaserAssault)
				{
					this.DoNewBossAttack(FinalbossMastermind.B8MA.LaserAssault);
				}
			}
		}
	}

	private void AttackReallyFinished()
	{
		if (this.ataque == FinalbossMastermind.B8MA.RocketRain)
		{
			this.DoNewBossAttack(FinalbossMastermind.B8MA.LaserSweep);
			return;
		}
		this.DoNewBossAttack(FinalbossMastermind.B8MA.None);
	}

	private void WipeMissiles()
	{
		for (int num = this.currentHomingMissiles.Count - 1; num >= 0; num--)
		{
			// Unity's bool conversion skips missiles that are already destroyed.
			if (this.currentHomingMissiles[num])
			{
				this.currentHomingMissiles[num].DestroyBullet();
			}
		}
		this.currentHomingMissiles.Clear();
	}

	internal void RegisterBullet(Bullet b)
	{
		this.currentHomingMissiles.Add(b);
	}
}
