/*
 * Runs the single player character. The first MainPlayer to awaken becomes the static instance,
 * and each later scene copy hands its own transform to it as a spawn point and then destroys
 * itself. Health is a countdown: timeLeft drains each gameplay frame, kills and drinks add time
 * capped at GetMaxTime, hits subtract from it, and healthCurrent is recomputed from it. UpdateChar
 * dispatches on state: waiting for the first input (with an optional shop sequence), gameplay,
 * elevator, and pure loading. Held items queue in pickups, where the front entry drives finish
 * moves and the phone HUD. Finish moves chain a zoom intro, an animator and delayed Invoke calls
 * that cure the player, kick the victim and restore control.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TwitchIntegration;
using Random = pelderen.Utils;
using _000_Game;

/// <summary>
/// Most other systems reach this class through the static instance. Static members below
/// dereference it without a null check unless they test it first, so they are only safe to call
/// after AwakeChar has run.
/// </summary>
public class MainPlayer : CharacterBasic
{
    /// <summary>
    /// Only the first awakening copy sets this. Later copies resurrect this object at their own
    /// transform when needed and then destroy themselves. It survives a scene load once
    /// FlagLevelRetry or ChapterCompleteScreenCompleted has applied DontDestroyOnLoad.
    /// </summary>
    public static MainPlayer instance;

    public HudPhone hudPhone;
    public PlayerCameraControl cameraControl;

    public bool offlineMode;
    /// <summary>
    /// When set, DoDamage zeroes the damage value but still runs the rest of the hit handling. The
    /// hit therefore still reaches the direction indicator, screen shake and PlayerControl.
    /// RetryPlayer clears it.
    /// </summary>
    public bool pseudoInvencible; //can't be killed by enemies

    /// <summary>
    /// While true, LateUpdateChar stops offering the dash finish instruction for a held pickup.
    /// SetDashBlocked sets it and InitPlayer clears it on every level start.
    /// </summary>
    public bool dashFinishBlocked;

    bool carMode, pickupCollectBlocked;
    float weaponRouletteTimer;

    /// <summary>
    /// Remaining seconds of life, which is the real health value. UpdateChar drains it, DoDamage
    /// subtracts from it, and kills and drinks raise it. It may go below zero, down to the death
    /// limit, before GetKilled fires.
    /// </summary>
    float timeLeft = 10;
    /// <summary>
    /// Death threshold for timeLeft in normal play, so the player dies only once the countdown
    /// reaches -1.5, a short grace period past zero. In offline and assist modes UpdateChar uses 0
    /// instead.
    /// </summary>
    public float minHealth = -1.5f;
    /// <summary>
    /// Top-level mode read by UpdateChar, always one of the st_ constants below. It starts in
    /// waiting-for-input, so the first frames run the shop check before gameplay begins.
    /// </summary>
    public int state = st_waitInputGO;
    //0 - gameplay
    //-1 - popup wait input go

    int weaponIndexAfterLoading = -1;

    public bool isKilleable;

    /// <summary>
    /// Queue of held items. Index 0 is the current pickup returned by GetCurrentPickup and consumed
    /// by finishes and the Bulldozer timer. AddPickup appends only types not already present.
    /// RefreshPickupDisplayOnPhone reorders this list in place.
    /// </summary>
    public List<Pickup.PickupType> pickups = new List<Pickup.PickupType>();
    internal bool usingMulletGhost;
    /// <summary>
    /// Grows by frame time in UpdateGrablingHook while the Bulldozer upgrade is owned, starting
    /// from 10.
    /// </summary>
    internal float grableHookCooldown = 10;

    /// <summary>
    /// Length in seconds of each drink; soda, whisky and beer timers all start at this value. A
    /// third of it is also the spacing of the partial-life messages shown while drinking.
    /// </summary>
    public float drinkTimerMax = 1.5f;

    /// <summary>
    /// Countdown to the next "+5 sec" message while drinking soda. InitDrinkBonusDisplay resets it
    /// to drinkTimerMax / 3, which is 0.5 s with the default 1.5.
    /// </summary>
    float nextScorinTime = 4.5f;

    /// <summary>
    /// Cleared by GetKilled and set again by RessurrectAt. RepositionPlayerAtSpawn acts only while
    /// it is false, so a spawn point is applied at most once after each death.
    /// </summary>
    bool wasRessurrectedAndPositioned = true;
    bool newWeaponEquippedAfterShop;
    /// <summary>
    /// FlagPlayerWithExecuteItem sets this to 0.3 and LateUpdateChar subtracts frame time every
    /// frame. While it is positive the dash finish instruction is shown even without a pickup. Only
    /// its sign is read, so it drifting negative is harmless.
    /// </summary>
    float executeItemInterval;
    bool swordDashGranted;

    /// <summary>
    /// LateEquipPistol skips forcing a weapon selection on the very first non-retry equip and then
    /// clears this flag.
    /// </summary>
    bool firstBoot = true;
    int numRetry;

    /// <summary>
    /// UpdateElevator stays in elevator sub-state 1 until this list is empty.
    /// </summary>
    List<GameObject> cutscenesToGo = new List<GameObject>();
    float timeMax;

    /// <summary>
    /// Unscaled seconds of plot armor slow motion left. It starts at -1, but the cooldown branch in
    /// UpdateChar refills it to 3 on any frame where the armor condition is false and the cooldown
    /// has run out.
    /// </summary>
    float plotArmorTime = -1;
    bool plotArmorRecovered = true;
    public float secondsToShowHeartOnPhone = 3f;

    /// <summary>
    /// Sequence run by UpdateChar while waiting for input. Initial checks whether a shop should
    /// open, Delay waits half a second, Waiting holds until the shop closes, Finishing gives back
    /// control, and Done runs the normal wait-for-input logic.
    /// </summary>
    private enum PlayerShopState
    {
        Initial = 0,
        Delay = 1,
        Waiting = 2,
        Finishing = 3,
        Done = 4,
    }

    /// <summary>
    /// Set back to Initial on death and when leaving an elevator, so the shop check repeats at each
    /// floor start.
    /// </summary>
    PlayerShopState playerShopState;
    float shopDelay;

    /// <summary>
    /// UpdateWaitInputGo sets this true every frame, and ExitWaitInputGo consumes it to start the
    /// stage music fresh and zero the stage timer. If ExitWaitInputGo runs while it is false, the
    /// music is resumed instead of restarted.
    /// </summary>
    bool firstGameplayUnlock = true;

    /// <summary>
    /// Set when an elevator is entered. It makes the "good luck" sign and start-floor voice play
    /// only on the first EnterWaitInputGo after the ride.
    /// </summary>
    bool wasOnElevatorFlag = true;

    int statePureLoad = -1;

    /// <summary>
    /// Scales every Invoke delay of the finish move. At 0.75 the kick lands 1.1 × 0.75 = 0.825 s
    /// after the animation starts, and the mode ends at 0.9 s.
    /// </summary>
    float fatalitySpeedRatio = 0.75f;
    //0 - gameplay
    //-1 - popup wait input go
    //1 - in elevator
    //2 - loading level

    const int st_gameplay = 0;

    const int st_waitInputGO = -1;

    const int st_elevator = 1;

    /// <summary>
    /// SetPureLoadingFlag sets this before a level load. When the next scene's copy awakens in this
    /// state, it resurrects the existing instance at its own transform.
    /// </summary>
    const int st_pureloading = 2;

    bool onBuildingAmbience;
    PlayerSoundHelper playerSoundHelper;

    /// <summary>
    /// Sub-state of the elevator sequence in UpdateElevator. 0 means settling and starting the
    /// ambience, 1 waiting for cutscenes, 2 waiting three seconds before the shop, 3 shop and
    /// next-level loading, and 4 finished. ShopCondition reports true in 2 and 3.
    /// </summary>
    public int stateElevator;

    public Animator fatalityAnimator, fatalityZoomAnimator;

    /// <summary>
    /// Invoked by ExitElevatorMode and ExitPureLoad after control is handed back. It is checked for
    /// null first, so having no subscribers is fine.
    /// </summary>
    public Action EnteredNewStage;

    public Action UsedDashItem;

    bool equipWeaponAfterLoading;

    public Action UsedSwordDash;

    /// <summary>
    /// Only one drink runs at a time. Each drink pickup sets its own timer to drinkTimerMax and
    /// zeroes the other two, and UpdateSoda checks them in soda, whisky, beer order.
    /// </summary>
    float sodaTime;
    float whiskyTime;
    float beerTime;
    /// <summary>
    /// Set to one second when a soda finishes. IsDrinking stays true until it runs out, even though
    /// no drink timer is running.
    /// </summary>
    float generalDrinkTimeout;

    /// <summary>
    /// Bulldozer duration. CollectPickup sets it to bulldozerTime. LateUpdateChar drains it while
    /// crouched with a Bulldozer at the front of the queue and removes that pickup once it drops
    /// below zero.
    /// </summary>
    internal float secondaryPickupTime;

    public bool hasElevatorKey;

    internal bool phoneFlashlightActivated;

    bool isSwordOnCharge, noDashMode, showSwordChargeTutorial, showSwordBoomerangTutorial, showSniperTutorial;

    /// <summary>
    /// Seconds spent in gameplay on the current floor. EnterWaitInputGo and the first
    /// ExitWaitInputGo zero it. It is not advanced on the CC screen or after
    /// DumbQuestionStopTheCount.
    /// </summary>
    internal float totalStageTime;

    /// <summary>
    /// Accumulates together with totalStageTime across floors and scene loads. It is cleared only
    /// through ClearGameSessionTime.
    /// </summary>
    public static float totalGameSessionTime;

    bool onBerserkMode;

    bool onAnimeMode;

    /// <summary>
    /// Both mode timers are loaded from the same berserkTime setting when their mode switches on,
    /// and they count down by frame time.
    /// </summary>
    float berserkTimer;
    float animeTimer;

    bool forcePhoneToHide;

    bool attacksLocked;

    bool onSimpleCrouchState;

    float sniperInstructionTime;
    /// <summary>
    /// Crouch state seen on the previous LateUpdateChar, so weapon visibility and the crouch time
    /// penalty are applied only on the frame the state changes.
    /// </summary>
    bool lastShieldWasOn;

    /// <summary>
    /// Once DisableResetGoodbye sets this, FlagPlayerIsPlayable reports not playable whatever it is
    /// passed.
    /// </summary>
    bool thisGameplaySessionIsFinished;
    float gulpTimer;

    /// <summary>
    /// Set when a soda animation ends. UpdateSoda then keeps health at max every frame until
    /// CellphoneHasReturned clears it.
    /// </summary>
    bool sodaExtendedUse;

    /// <summary>
    /// isPlayerReady is set at the end of InitPlayer, isPlayerREALLYReady in
    /// PlayerFinalKickstartGo, and RetryPlayer clears both. bostarted makes PlayerStartOp run once
    /// per object.
    /// </summary>
    bool isPlayerReady, isPlayerREALLYReady, bostarted;

    internal PickupData pickupdata;

    /// <summary>
    /// AwakeChar hands it the surviving instance, even when it belongs to a copy that is about to
    /// be destroyed.
    /// </summary>
    public Mastermind linkedMastermind;
    PlayerSpawnPos savedPlayerSpawnPos;
    /// <summary>
    /// RestartOnCheckpoint dereferences this directly, so callers check HasCheckpoint first.
    /// </summary>
    private CS_Checkpoint lastCheckpoint;
    bool isRestarting;

    /// <summary>
    /// Set by FlagLevelRetry. The next copy to awaken resurrects the instance at its own transform
    /// and then clears the flag.
    /// </summary>
    bool levelRetry;
    PlayerControl playerControl;

    public GameObject reflectBulletEffect;

    int lastEnemyWeaponDrop;

    /// <summary>
    /// True only in the gameplay state while alive. The combo bar and the heartbeat sound depend on
    /// it.
    /// </summary>
    public bool IsOnStandardMode()
    {
        if(state == st_gameplay && IsAlive())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Accepts gameplay, elevator and wait-for-input states while alive. Movement must also be
    /// unlocked with the object active, except in the elevator, where locked movement is expected.
    /// Pure loading always returns false.
    /// </summary>
    public bool IsOnPlayableState()
    {
        if (state == st_gameplay || state == st_elevator || state == st_waitInputGO)
        {
            if(IsAlive())
            {
                if((!lockMovement && gameObject.activeSelf) || (lockMovement && state == st_elevator))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True only during live, unlocked gameplay with the object active. The elevator, waiting and
    /// loading states all return false.
    /// </summary>
    public bool IsPlayerPrefsSaveBlocked()
    {
        if (IsAlive() && state == st_gameplay && !lockMovement && gameObject.activeSelf)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Forwards a finish-hit flag to the current finish-move victim, but only when it is a boss.
    /// The `as` cast yields null for characters that are not CharacterBossBase, which the next
    /// check filters out.
    /// </summary>
    internal static void FlagFinishHit(int v)
    {
        if(instance.currentFatalityVictim && instance.currentFatalityVictim.character.isBoss)
        {
            CharacterBossBase cb = instance.currentFatalityVictim.character as CharacterBossBase;
            if (cb)
            {
                cb.FlagFinishHit(v);
            }
        }
    }

    internal bool ControlInitiated()
    {
        return playerControl && playerControl.playerObjectStarted;
    }

    internal bool IsOnElevatorMode()
    {
        return state == st_elevator;
    }

    internal float GetDashLeft()
    {
        return playerControl.GetDashLeft();
    }

    internal bool MovementsLocked()
    {
        return playerControl.MovementsLocked();
    }

    public void SetPlayerAttack(bool triggerdown)
    {
        playerControl.SetPlayerAttack(triggerdown);
    }

    /// <summary>
    /// Stores the mode locally and mirrors it to the camera when one exists. UpdateChar reads
    /// carMode to keep filters and low-life audio at full and to route death to the car.
    /// </summary>
    internal void EnableCarMode(bool v)
    {
        carMode = v;
        if (PlayerCameraControl.instance)
        {
            PlayerCameraControl.instance.EnableCarMode(v);
        }
    }

    internal bool IsStaminaDepleted()
    {
        return playerControl.IsStaminaDepleted();
    }

    public bool IsOnCarMode()
    {
        return carMode;
    }

    internal void KickPossibleDoors()
    {
        playerControl.Kickdoors();
    }

    /// <summary>
    /// True on SuperEasy difficulty. In UpdateChar this stops the countdown from draining and moves
    /// the death limit to 0.
    /// </summary>
    public static bool AssistMode()
    {
        return MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.SuperEasy;
    }

    /// <summary>
    /// True in offline mode or on SuperEasy, the same two conditions under which UpdateChar does
    /// not drain timeLeft.
    /// </summary>
    public bool NoTimeMode()
    {
        return offlineMode || (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.SuperEasy); 
    }

    public bool IsPickupBlocked()
    {
        return pickupCollectBlocked;
    }

    internal void BlockPickupCollect()
    {
        pickupCollectBlocked = true;
    }

    /// <summary>
    /// Rounds the real health ratio to a whole percent and shows only an exact 100 as 99. For
    /// example, 0.996 becomes 99.6, rounds to 100 and displays "99%".
    /// </summary>
    internal string GetHealthRatioText()
    {
        float ratio = instance.GetRealHealthRatio() * 100;
        ratio = Mathf.Round(ratio);
        if (ratio == 100)
        {
            ratio = 99;
        }
        return ratio.ToString() + "%";
    }

    internal bool IsWeaponLoadedAndActive()
    {
        return playerControl.IsWeaponLoadedAndActive();
    }

    EnemyController currentFatalityVictim;
    bool isOnFatalityIntro;

    bool onFatalityMode;

    float fatalityZoomTimer;

    bool fatalityStopAfterHit;

    /// <summary>
    /// Physics.IgnoreLayerCollision is global, so while the ghost is on, every object on the Player
    /// layer passes through every object on ActorEnemy. UpdateMulletGhost then applies the slowdown
    /// near ghosting enemies.
    /// </summary>
    public void AddMulletGhost(bool addIt)
    {
        usingMulletGhost = addIt;
        int dynLayer = LayerMask.NameToLayer("Player");
        int enemyLayer = LayerMask.NameToLayer("ActorEnemy");
        Physics.IgnoreLayerCollision(dynLayer, enemyLayer, addIt);
    }

    /// <summary>
    /// The passed position is replaced by a point one unit in front of the camera before the
    /// warning is shown.
    /// </summary>
    public static void ShowWrongWay(Vector3 position)
    {
        position = PlayerCameraControl.instance.transform.position + PlayerCameraControl.instance.transform.forward;

        MessageLiveSystem.ShowWarningMessageOnWorld(StringMap.getText("WARN_WRONGWAY"), position, Color.red, true);
    }

    public static void ShowWeaponRoulette()
    {
        Vector3 position = PlayerCameraControl.instance.transform.position + PlayerCameraControl.instance.transform.forward;

        MessageLiveSystem.ShowWarningMessageOnWorld(StringMap.getText("PERKHUD_ROULETTE"), position, Color.red, true);
    }

    /// <summary>
    /// Instakill damage equals the current max time, so it empties a full countdown. A 15-second
    /// game with no bonus deals 15, or 7.5 when InstakillHalfDamage holds.
    /// </summary>
    internal static float GetInstakillDamage()
    {
        float damage = instance.GetMaxTime();
        if (GameDataHelper.i.InstakillHalfDamage())
        {
            damage *= 0.5f;
        }

        return damage;
    }

    internal bool IsMelee()
    {
        return playerControl.IsCurrentWeaponMelee();
    }

    /// <summary>
    /// Compares the selected weapon index from PlayerControl. Indexes 0 and 9 both count as sword
    /// here, and the weapon checks below each test a single index.
    /// </summary>
    internal bool CurrentWeaponIsSword()
    {
        if(GetWeaponIndex() == 0 || GetWeaponIndex() == 9)
        {
            return true;
        }

        return false;
    }

    internal bool CurrentWeaponIsUzi()
    {
        if (GetWeaponIndex() == 3)
        {
            return true;
        }

        return false;
    }

    internal bool CurrentWeaponIsPistol()
    {
        if (GetWeaponIndex() == 1)
        {
            return true;
        }

        return false;
    }

    internal bool CurrentWeaponIsFingergun()
    {
        if (GetWeaponIndex() == 10)
        {
            return true;
        }

        return false;
    }

    internal bool CurrentWeaponIsShotgun()
    {
        if (GetWeaponIndex() == 2)
        {
            return true;
        }

        return false;
    }

    internal bool CurrentWeaponIsRailgun()
    {
        if (GetWeaponIndex() == 7)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Hides the current weapon now and equips flashlight slot 5 after 0.125 s. Invoke finds the
    /// target by its string name, so LateGhostHatKeyEquip must keep that exact name.
    /// </summary>
    internal void EquipGhostHat()
    {
        if(instance.GetCurrentWeapon() != null)
        {
            instance.GetComponent<PlayerControl>().GetCurrentWeapon().gameObject.SetActive(false);
        }

        Invoke("LateGhostHatKeyEquip", 0.125f);
    }

    public void LateGhostHatKeyEquip()
    {
        Debug.Log("late ghost hat key equip");
        instance.GetComponent<PlayerControl>().EquipFlashLightAtOnce(5);
    }

    /// <summary>
    /// Only the first two characters are read, one digit each: the weapon index and then the
    /// upgrade index. For example, "72" means weapon 7 with upgrade 2. A string shorter than two
    /// characters makes Substring throw, and a non-digit makes int.Parse throw.
    /// </summary>
    internal static void SetWeaponToBeEquippedAfterLoading(string weaponIndex)
    {
        // Remembers whether the WeaponBuyer upgrade applies to the weapon bought here.
        // EnterElevatorMode and retries clear it.
        instance.newWeaponEquippedAfterShop = PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.WeaponBuyer);

        Debug.Log("received string: " + weaponIndex);
        string a = weaponIndex.Substring(0, 1);
        string b = weaponIndex.Substring(1, 1);

        int weaponIndexInt = int.Parse(a);
        int weaponUpgradeIndexInt = int.Parse(b);

        // The achievement is flagged only when switching to weapon 1 from a different weapon, not
        // when re-buying the same one.
        if (weaponIndexInt == 1 && instance.playerControl.GetWeaponIndex() != 1)
        {
            GameDataHelper.FlagAchievCount(5);
        }

        // The upgrade index is stored before the int overload records the pending weapon, so the
        // later ForceSelectWeapon reads the new upgrade.
        PlayerDataHelper.instance.SetWeaponUpgradeIndex(weaponIndexInt, weaponUpgradeIndexInt);

        Debug.Log("set weapon to be equipped: " + weaponIndexInt + "_" + weaponUpgradeIndexInt);

        SetWeaponToBeEquippedAfterLoading(weaponIndexInt);
    }

    internal void FlagPlayerWithExecuteItem()
    {
        executeItemInterval = 0.3f;
    }

    public bool WeaponBuyerCondition()
    {
        return newWeaponEquippedAfterShop;
    }

    /// <summary>
    /// True when three seconds or fewer remain and the ArtOfWar upgrade is owned.
    /// </summary>
    public bool ArtOfWarCondition()
    {
        if (timeLeft <= 3 && PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ArtOfWar))
        {
            return true;
        }

        return false;
    }

    public bool NinjaDemonCondition()
    {
        return isNinjaDemon;
    }

    public bool FrostShotCondition()
    {
        return PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.FrostShot);
    }

    internal void DoDesperateSamuraiAttackFinal(bool isIce)
    {
        playerControl.DoDesperateSamuraiAttackFinal();
    }

    /// <summary>
    /// Grants the SpecialKatana pickup at most once per level. InitPlayer and
    /// ResetPropertiesOnLevelEnd clear swordDashGranted for the next level.
    /// </summary>
    internal void GrantsSwordDashPerLevel()
    {
        if (swordDashGranted)
        {
            return;
        }

        instance.CollectPickup(Pickup.PickupType.SpecialKatana);

        swordDashGranted = true;
    }

    internal void EnableGrablingHook(bool v)
    {
        
    }

    void UpdateGrablingHook()
    {
        if(PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.Bulldozer))
        {
            grableHookCooldown += Time.deltaTime;
        }
    }

    /// <summary>
    /// Called when a death restart is confirmed. It counts the retry, re-enables the player (which
    /// runs LateInitPlayer) and starts the stage music.
    /// </summary>
    internal void FlagRestartReady()
    {
        Debug.Log("Flag restart ready");
        numRetry++;
        EnablePlayerObject(true);
        MMC.PlayStageMusic(false);
    }

    internal void SetTimeLeft(float v)
    {
        timeLeft = v;
    }

    public float GetTimeLeft()
    {
        return timeLeft;
    }

    public int GetNumRetries()
    {
        return numRetry;
    }
    
    public void ClearNumRetries()
    {
        numRetry = 0;
    }

    internal bool PressedTrigger()
    {
        return playerControl.PressedTrigger();
    }

    public bool IsGrableHookAvailable()
    {
        return GetCurrentPickup() == Pickup.PickupType.GrappleHook;
    }

    /// <summary>
    /// Turns only the body's yaw. The target is flattened to the player's height, and the camera
    /// also pitches toward it only when axisYToo is set. PlayerControl's look angle is then synced
    /// from the new rotation.
    /// </summary>
    internal void LookAt(Vector3 lookPoint, bool axisYToo = false, bool smoothy = false)
    {
        //player rotation.x is ignored
        Vector3 lookingAtPos = lookPoint;
        lookingAtPos.y = transform.position.y;

        if (smoothy)
        {
            Vector3 dir = lookPoint - transform.position;
            dir.y = 0;
            dir.Normalize();
            // Smooth mode blends the facing with a factor of 5 × unscaled frame time, so it still
            // turns during slow motion. At 60 fps that is about 8% of the remaining angle per
            // frame.
            Vector3 curDirToSet = Vector3.Lerp(transform.forward, dir, Time.unscaledDeltaTime * 5);

            Debug.DrawLine(transform.position + Vector3.up * 0.1f, transform.position + dir * 4, Color.yellow);
            Debug.DrawLine(transform.position, lookPoint, Color.red);
            Debug.DrawLine(transform.position, transform.position + transform.forward * 2, Color.blue);
            curDirToSet.y = 0;
            transform.LookAt(transform.position + curDirToSet);
        }
        else
        {
            transform.LookAt(lookingAtPos);
        }

        GetComponent<PlayerControl>().SetYLookRotationFrom(transform);

        if (axisYToo)
        {
            PlayerCameraControl.instance.LookAt(lookPoint, smoothy);
        }
    }

    /// <summary>
    /// Toggles the whole GameObject. Disabling also resets tutorials, drinks, the tab screen, the
    /// perk HUD and the audio parameters. The default ResetFmodParams call also refills timeLeft.
    /// Enabling reopens the tab screen only if movement is not locked.
    /// </summary>
    internal static void EnableObject(bool v)
    {
        Debug.Log("<color=yellow>Player Enabled: " + v + "</color>");
        instance.gameObject.SetActive(v);

        instance.DisableAmbience(!v);

        if (!v)
        {
            InstructionTexts.instance.ResetTuts();
            instance.ResetSoda();
            MadMulletCopTM.DisableTabScreen(true);
            instance.UpdatePerksHud(false);
            instance.ResetFmodParams();
        }
        else
        {
            if(!instance.lockMovement)
            {
                MadMulletCopTM.DisableTabScreen(false);
            }
        }
    }

    /// <summary>
    /// Resets the audio parameters without touching timeLeft, unlike the default ResetFmodParams
    /// call.
    /// </summary>
    public static void ResetGeneralParams()
    {
        instance.ResetFmodParams(false);
    }

    internal void ResetPickups()
    {
        pickups.Clear();
        RefreshPickupDisplayOnPhone();
    }

    /// <summary>
    /// True at or below 20% of max time, for example 3 seconds or less in a 15-second game.
    /// </summary>
    internal static bool IsAlmostDead()
    {
        return instance.timeLeft <= instance.GetMaxTime() * 0.2f;
    }

    internal WeaponBase GetCurrentWeapon()
    {
        return playerControl.GetCurrentWeapon();
    }

    /// <summary>
    /// Remembers the requested ambience so that DisableAmbience(false) can restore it after the
    /// object is re-enabled.
    /// </summary>
    void SetBuildingAmbience(bool onBuildAmb)
    {
        onBuildingAmbience = onBuildAmb;
        playerSoundHelper.PlayBuildingAmbience(onBuildAmb);
    }

    void DisableAmbience(bool disableIt)
    {
        if (disableIt)
        {
            playerSoundHelper.PlayBuildingAmbience(false);
        }
        else
        {
            playerSoundHelper.PlayBuildingAmbience(onBuildingAmbience);
        }
    }

    /// <summary>
    /// Locking also resets momentum, so the player does not slide while restricted to the sniper.
    /// </summary>
    internal void LockToSniperOnly(bool v)
    {
        playerControl.SetSniperOnlyLock(v);

        if (v)
        {
            ResetMomentum();
        }
    }
    internal void LockToCarOnly(bool v)
    {
        playerControl.SetCarLockMode(v);

        if (v)
        {
            ResetMomentum();
        }
    }

    /// <summary>
    /// Jumps the elevator sequence to sub-state 3 and clears shopExitFlagged, so the next-level
    /// load step in UpdateElevator runs once.
    /// </summary>
    internal void NewUpgradesScreenFinished()
    {
        elevatorTime = 0;
        stateElevator = 3;
        shopExitFlagged = false;
    }

    public int GetWeaponIndexAfterLoading()
    {
        return weaponIndexAfterLoading;
    }

    /// <summary>
    /// Halts any dash and pushes the player back 5 units opposite the camera's horizontal facing.
    /// </summary>
    internal void MadeUnsuccessfulKick()
    {
        Vector3 forward = PlayerCameraControl.instance.transform.forward;
        forward.y = 0;
        forward.Normalize();
        playerControl.HaltDash();
        AddForceVector(forward * -5f);
    }

    /// <summary>
    /// Halts any dash and pushes the player 5 units horizontally away from the hit point.
    /// </summary>
    public void HitBYForce(Vector3 hitPos)
    {
        Vector3 dirHit = hitPos - GetCenterPos();
        dirHit.y = 0;
        dirHit.Normalize();
        playerControl.HaltDash();
        AddForceVector(dirHit * -5f);
    }

    internal void EnableOfflineMode(bool v)
    {
        offlineMode = v;

        Debug.Log("Offline mode set: " + offlineMode);
    }

    internal override void EnableCharacterController(bool enableIt)
    {
        base.EnableCharacterController(enableIt);
    }

    /// <summary>
    /// Records the pending weapon index. UpdateElevator and LateEquipPistol pick it up once loading
    /// finishes.
    /// </summary>
    internal static void SetWeaponToBeEquippedAfterLoading(int weaponIndex)
    {
        instance.weaponIndexAfterLoading = weaponIndex;
        instance.equipWeaponAfterLoading = true;
    }

    /// <summary>
    /// True only while an elevator is current and it is a checkpoint or chapter-skip elevator.
    /// </summary>
    internal bool IsOnCheckpoint()
    {
        return currentElevator != null && (currentElevator.isCheckpointElevator || currentElevator.isChapterSkipElevator);
    }

    internal void EnablePseudoInvencibility(bool v)
    {
        pseudoInvencible = v;
    }

    /// <summary>
    /// Feeds a normalized direction scaled by speed as raw input and forces one controller update.
    /// It has to be called every frame to keep walking.
    /// </summary>
    internal void WalkToPosition(Vector3 position, float speed)
    {
        Vector3 walkDir = position - transform.position;
        walkDir.Normalize();
        Move(walkDir * speed);
        UpdateCharacterControllerMovement(true);
    }

    internal static void SetDashBlocked(bool v)
    {
        instance.dashFinishBlocked = v;
        HudPhone.instance.ShowFinishBlockedWarning();
    }

    internal bool HasElevatorKey()
    {
        return hasElevatorKey;
    }

    internal void UsedElevatorKey()
    {
        hasElevatorKey = false;
    }

    internal static void EnablePhoneFlashlight(bool v)
    {
        instance.phoneFlashlightActivated = v;
        HudPhone.instance.phoneFlashlight.SetAsActivated(v);
    }

    internal void FlagSwordOnCharge()
    {
        isSwordOnCharge = true;
    }

    /// <summary>
    /// Sets the base lockMovement flag and hides the tab screen while locked. IsOnPlayableState and
    /// EnableObject both read that flag.
    /// </summary>
    public void LockJustCharMovement(bool v)
    {
        lockMovement = v;

        MadMulletCopTM.DisableTabScreen(v);
    }

    /// <summary>
    /// Reads PlayerControl's selected index, which all the CurrentWeaponIs checks use.
    /// GetCurrentWeaponIndex below reads PlayerControl.GetWeaponIndex instead.
    /// </summary>
    internal int GetWeaponIndex()
    {
        return playerControl.GetSelectedWeaponIndex();
    }

    internal int GetCurrentWeaponIndex()
    {
        return playerControl.GetWeaponIndex();
    }

    internal static void SetNoDashMode(bool v)
    {
        instance.noDashMode = v;
        instance.RefreshPickupDisplayOnPhone();
    }

    public bool NoDashMode()
    {
        return noDashMode;
    }

    /// <summary>
    /// Locks both layers: the character flag and HUD tab here, and PlayerControl's input below.
    /// Mode changes such as elevators, shops and finishes use this pair.
    /// </summary>
    internal void LockMovement(bool v)
    {
        LockJustCharMovement(v);
        LockMovementControls(v);
    }

    public bool IsPlayable()
    {
        return !playerControl.IsAttacksLocked();
    }

    /// <summary>
    /// On lock, the walk, raw input and force vectors are zeroed so the player stops on this frame.
    /// Unlocking only releases PlayerControl.
    /// </summary>
    internal void LockMovementControls(bool v)
    {
        if (v)
        {
            PlayerCameraControl.instance.SetWalking(0, 0, 0);
            playerControl.ResetStuff();
            desiredWalkDirection = Vector3.zero;
            SetRawInputVector(desiredWalkDirection); //player wont do any more movement in update
            SetForceVector(desiredWalkDirection); //player will stop now
        }

        playerControl.LockPlayerMovement(v);
    }

    public bool IsPlayerMovementLocked()
    {
        return playerControl.MovementsLocked();
    }

    internal static void FlagSniperTutorial()
    {
        instance.showSniperTutorial = true;
    }

    /// <summary>
    /// The tutorial flags last one frame: LateUpdateChar shows them and then clears them. Callers
    /// must therefore flag again every frame the hint should stay up. Nothing is flagged while the
    /// game HUD is off.
    /// </summary>
    internal static void FlagNeedOfShowingSwordTutorial(bool isBoomerang)
    {
        if (!MadMulletCopTM.IsGameHudViewOn())
        {
            return;
        }
        if (isBoomerang)
        {
            instance.showSwordBoomerangTutorial = true;
        }
        else
        {
            instance.showSwordChargeTutorial = true;
        }
    }

    /// <summary>
    /// Toggles this component, the PlayerControl component and the camera lock together. Enabling
    /// runs LateInitPlayer, which resets health and re-equips a weapon, so every enable repeats
    /// that setup.
    /// </summary>
    internal void EnablePlayerObject(bool v)
    {
        Debug.Log("--ENABLE PLAYER " + v);
        base.enabled = v;

        EnableControlComponent(v);
        PlayerCameraControl.instance.LockCameraMovement(!v);

        if (v)
        {
            LateInitPlayer();
        }
    }

    internal void EnterWallRunMode(WallRunThing wallRunThing)
    {
        playerControl.EnterWallRunMode(wallRunThing);
    }

    /// <summary>
    /// Wall running can never start while grounded. Otherwise PlayerControl decides.
    /// </summary>
    internal bool HasConditioToEnterWallRun(WallRunThing wallRunThing)
    {
        if (IsGrounded())
        {
            return false;
        }

        return playerControl.HaveConditionToEnterWallRun(wallRunThing);
    }

    internal void ShowKickEffectAndAll()
    {
        playerControl.ShowKickEffectAndAll(true);
    }

    /// <summary>
    /// Jumping out of a slide adds an upward force of 2.5 and ends the slide before the base jump
    /// runs. The position is then raised directly and isJumpingFlag is set for WasJumping.
    /// </summary>
    internal override void SetJump()
    {
        if (isOnSlide)
        {
            forceVector.y = 2.5f;
            isOnSlide = false;
        }

        base.SetJump();
        SetPosition(transform.position + Vector3.up * (isOnSlide ? 1f : 0.5f));
        isJumpingFlag = true;
        PlayerSoundHelper.PlayJumpSound();
    }

    /// <summary>
    /// Returns the fallback value 666 when no instance exists, otherwise the current floor's stage
    /// time.
    /// </summary>
    internal static float GetStageTime()
    {
        float time = 666;
        if (!instance)
        {
            return time;
        }

        time = instance.totalStageTime;

        return time; 
    }

    internal static float GetGameSessionTime()
    {
        return totalGameSessionTime;
    }

    public bool OnBerserkMode()
    {
        return onBerserkMode;
    }

    public bool OnOfflineMode()
    {
        return offlineMode;
    }

    /// <summary>
    /// Toggles berserk, but force always leaves it on. Switching on loads berserkTimer and tells
    /// PlayerControl and both HUDs. Switching off goes through ExitBerserkMode, which also drops
    /// the BerserkSoda pickup.
    /// </summary>
    internal void SwitchBerserk(bool force = false)
    {
        onBerserkMode = !onBerserkMode;
        if (force)
        {
            onBerserkMode = true;
        }
        if (onBerserkMode)
        {
            berserkTimer = GameDataHelper.i.berserkTime;
            playerControl.SwitchBerserkMode(true);
            InGameHud.instance.ShowDoubleTimeSign();
            HudPhone.instance.SetBerserkMode(true);
        }
        else
        {
            ExitBerserkMode();
        }

        InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.BerserkSoda, onBerserkMode);
    }


    public bool OnAnimeMode()
    {
        return onAnimeMode;
    }

    /// <summary>
    /// Same toggle rules as SwitchBerserk. The duration also comes from berserkTime, and the phone
    /// uses the same berserk look.
    /// </summary>
    internal void SwitchAnimeMode(bool force = false)
    {
        onAnimeMode = !onAnimeMode;
        if (force)
        {
            onAnimeMode = true;
        }
        if (onAnimeMode)
        {
            animeTimer = GameDataHelper.i.berserkTime;
            playerControl.SwitchAnimeMode(true);
            InGameHud.instance.ShowDoubleTimeSign();
            HudPhone.instance.SetBerserkMode(true);
        }
        else
        {
            ExitAnimeMode();
        }

        InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.AnimeSoda, onAnimeMode);
    }

    /// <summary>
    /// Removes AnimeSoda entries walking backward, so RemoveAt does not shift entries that have not
    /// been visited yet.
    /// </summary>
    void ExitAnimeMode()
    {
        onAnimeMode = false;
        for (int i = pickups.Count - 1; i >= 0; i--)
        {
            if (pickups[i] == Pickup.PickupType.AnimeSoda)
            {
                pickups.RemoveAt(i);
            }
        }

        HudPhone.instance.SetBerserkMode(false);
        playerControl.SwitchAnimeMode(false);
        InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.AnimeSoda, false);
    }

    internal bool GrantExtraJumpFromMario()
    {
        return playerControl.GrantExtraJumpFromMario();
    }

    /// <summary>
    /// While berserk runs, timeLeft is refilled to max every frame, so the countdown cannot run
    /// down. The screen flashes red each frame until the timer drops below zero.
    /// </summary>
    void UpdateBerserk()
    {
        if (onBerserkMode)
        {
            berserkTimer -= Time.deltaTime;
            SetTimeLeft(GetMaxTime());
            if (berserkTimer < 0)
            {
                ExitBerserkMode();
            }
            InGameHud.ShowDamageFlash(0.2f);
        }
    }

    /// <summary>
    /// Like berserk, anime mode refills timeLeft every frame. It also ticks PlayerControl and hides
    /// the phone hand until the timer expires.
    /// </summary>
    void UpdateAnimeMode()
    {
        if (onAnimeMode)
        {
            animeTimer -= Time.deltaTime;

            SetTimeLeft(GetMaxTime());
            playerControl.AnimeModeTick();

            HudPhone.FlagSecondHandOff();

            if (animeTimer < 0)
            {
                ExitAnimeMode();
            }
        }
    }

    void ExitBerserkMode()
    {
        onBerserkMode = false;
        for (int i = pickups.Count - 1; i >= 0; i--)
        {
            if (pickups[i] == Pickup.PickupType.BerserkSoda)
            {
                pickups.RemoveAt(i);
            }
        }
        HudPhone.instance.SetBerserkMode(false);
        playerControl.SwitchBerserkMode(false);
        InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.BerserkSoda, false);
    }

    public void SetForcePhoneToHide(bool forceHide)
    {
        Debug.Log("changed hide phone " + forceHide);
        forcePhoneToHide = forceHide;
    }

    /// <summary>
    /// Locking attacks also forces the wait-for-input state over to gameplay. While locked,
    /// UpdateChar leaves the game time scale alone.
    /// </summary>
    internal void LockPlayerAttacks(bool lockPlayerAttacks)
    {
        attacksLocked = lockPlayerAttacks;
        playerControl.LockPlayerAttacks(lockPlayerAttacks);
        if (lockPlayerAttacks)
        {
            ExitWaitInputGo(); //always assure we're in gameplay mode
        }
    }

    /// <summary>
    /// Peeks at the front of the queue and returns Nothing when it is empty. With removeIt it pops
    /// the front and refreshes the phone, and the card animation plays first when showAnimation is
    /// set.
    /// </summary>
    public Pickup.PickupType GetCurrentPickup(bool removeIt = false, bool showAnimation = false)
    {
        //returns nothing as default, this can be used to master the pickup usage
        Pickup.PickupType pickup = Pickup.PickupType.Nothing;
        if (pickups.Count > 0)
        {
            pickup = pickups[0];
            
            if (removeIt)
            {
                if (showAnimation)
                {
                    HudPhone.instance.hudCardShow.UseFirstCard();
                }
                pickups.RemoveAt(0);
                RefreshPickupDisplayOnPhone();
            }
        }
        
        return pickup;
    }

    public void ShowSniperInstruction()
    {
        sniperInstructionTime = 5; //5 sec for sniper instruction
    }

    /// <summary>
    /// The requested crouch holds only if the Bulldozer upgrade is owned, a Bulldozer is at the
    /// front of the queue and the player is alive. Any failed check forces it false.
    /// </summary>
    internal void SetAsCrouchState(bool crouchState)
    {
        onSimpleCrouchState = crouchState;
        if (!PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.Bulldozer))
        {
            onSimpleCrouchState = false;
        }
        if(GetCurrentPickup() != Pickup.PickupType.Bulldozer)
        {
            onSimpleCrouchState = false;
        }

        if(!IsAlive())
        {
            onSimpleCrouchState = false;
        }
    }



    internal bool readyToEquipSwordFloorPickup;
    bool isNinjaDemon;

    /// <summary>
    /// Late per-frame work: drains the Bulldozer while crouched, reacts to crouch changes, picks
    /// which instruction text to show, clears the one-frame tutorial flags and passes crouch
    /// progress to the camera, then runs the base update.
    /// </summary>
    public override void LateUpdateChar()
    {
        if (GetCurrentPickup() == Pickup.PickupType.Bulldozer && (onSimpleCrouchState))
        {
            // The condition has just checked that the front pickup is the Bulldozer, so removing
            // the first pickup here removes the Bulldozer.
            secondaryPickupTime -= Time.deltaTime;
            if (secondaryPickupTime < 0)
            {
                RemoveFirstPickup(true);
            }
        }

        if (onSimpleCrouchState != lastShieldWasOn)
        {
            playerControl.ForceShowWeapon(!onSimpleCrouchState && !onFatalityMode);
            lastShieldWasOn = onSimpleCrouchState;
            if (onSimpleCrouchState)
            {
                // Each new crouch costs 5% of the full Bulldozer time. With a bulldozerTime of 10,
                // every crouch takes 0.5 s off.
                secondaryPickupTime -= GameDataHelper.i.bulldozerTime * 0.05f; //penalty to the time left
            }
        }

        if (sniperInstructionTime > 0)
        {
            sniperInstructionTime -= Time.deltaTime;
            InstructionTexts.instance.ShowMessage("sniper instruction", sniperInstructionTime > 0);
        }

        //tutorial
        if (GameDataHelper.i.showPickupItemsOnPhone)
        {
            InstructionTexts.instance.ShowMessage("dash finish instruction", false);
            InstructionTexts.instance.ShowMessage("dash finish instruction", false);
            InstructionTexts.instance.ShowMessage("Grabling hook instruction", false);
        }
        // Every instruction is switched off here each frame, and the block below turns on only the
        // one that applies. A message therefore disappears on the first frame its condition fails.
        InstructionTexts.instance.ShowMessage("juggernaut instruction", false);
        InstructionTexts.instance.ShowMessage("katana charge instruction", false);
        InstructionTexts.instance.ShowMessage("katana bumerang instruction", false);
        InstructionTexts.instance.ShowMessage("zoom aim instruction", false);
        
        // Only the sign of this value is read below, so it is allowed to keep falling.
        executeItemInterval -= Time.deltaTime;
        if (IsAlive())
        {
            // A finish hint applies when any pickup is held, finishes are not blocked, the player
            // is not in an elevator and not crouched with a Bulldozer. It also applies during the
            // short window after an execute item.
            bool normalFinish = GetCurrentPickup() != Pickup.PickupType.Nothing && !instance.dashFinishBlocked && !IsOnElevator() && !instance.IsHoldingABulldozer();
            normalFinish = normalFinish || executeItemInterval > 0;
            bool juggernaut = HasBulldozer() && !instance.IsHoldingABulldozer();
            bool hook = playerControl.isHookAvailable;

            // Hiding pickup items on the phone suppresses all three of these hints together.
            if (!GameDataHelper.i.showPickupItemsOnPhone)
            {
                normalFinish = false;
                juggernaut = false;
                hook = false;
            }

            // At most one main hint shows per frame, in priority order: finish, then juggernaut,
            // then hook, then sniper. The two sword hints below are independent of this chain.
            if (normalFinish)
            {
                InstructionTexts.instance.ShowMessage("dash finish instruction", true);
            }
            else if (juggernaut)
            {
                InstructionTexts.instance.ShowMessage("juggernaut instruction", true);
            }
            else if (hook)
            {
                InstructionTexts.instance.ShowMessage("Grabling hook instruction", true);
            }
            else if (showSniperTutorial)
            {
                InstructionTexts.instance.ShowMessage("zoom aim instruction", true);
            }

            if (showSwordBoomerangTutorial)
            {
                InstructionTexts.instance.ShowMessage("katana bumerang instruction", true);
            }

            if (showSwordChargeTutorial)
            {
                InstructionTexts.instance.ShowMessage("katana charge instruction", true);
            }
        }

        // These flags are cleared whether or not the player is alive, so a hint shows only on
        // frames where it was flagged again.
        showSwordChargeTutorial = false;
        showSwordBoomerangTutorial = false;
        isSwordOnCharge = false;
        showSniperTutorial = false;

        // Passes the Bulldozer time left as a fraction of the full time. For example, 5 s of 10 s
        // gives 0.5.
        PlayerCameraControl.instance.UpdateCrouchState(onSimpleCrouchState, secondaryPickupTime / GameDataHelper.i.bulldozerTime);

        base.LateUpdateChar();
    }

    /// <summary>
    /// Reports not playable whenever there is no instance or the session has been finished,
    /// whatever value is passed.
    /// </summary>
    internal static void FlagPlayerIsPlayable(bool v)
    {
        if (!instance || instance.thisGameplaySessionIsFinished)
        {
            MadMulletCopTM.FlagPlayerIsPlayable(false);
        }
        else
        {
            MadMulletCopTM.FlagPlayerIsPlayable(v);
        }
    }

    internal static bool AutoaimCondition()
    {
        return !PlayerInput.IsMouseMode();
    }

    /// <summary>
    /// Ends the crouch and plays the card-use animation through the refresh. It does not remove the
    /// Bulldozer from the queue.
    /// </summary>
    void ClearSecondaryPickup()
    {
        onSimpleCrouchState = false;
        RefreshPickupDisplayOnPhone(true);
    }

    internal void SelectNextWeapon()
    {
        playerControl.SelectNextWeapon(true);
    }

    /// <summary>
    /// When the player becomes killable again, timeLeft is refilled first, so the countdown does
    /// not resume from a low value.
    /// </summary>
    internal void SwitchInvencibility()
    {
        if (!isKilleable) //if is current weak, restart hearts
        {
            SetTimeLeft(GetMaxTime());
        }

        Debug.Log("<color=green>switch inv. killeable " + isKilleable + "</color>");
        SetKilleable(!isKilleable);
    }

    bool onDreamworld;

    float dreamworldRatio;
    /// <summary>
    /// Becoming unkillable resets the low-life and slow-motion audio without touching timeLeft.
    /// </summary>
    public void SetKilleable(bool killeable)
    {
        isKilleable = killeable;

        if (!isKilleable)
        {
            ResetFmodParams(false);
        }
    }

    public bool MayDrinkBeer()
    {
        return PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.PartyBoy);
    }

    public bool MayDrinkWhisky()
    {
        return PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.PartyBoy);
    }

    internal bool IsOnDash()
    {
        return playerControl.IsOnDashEffect();
    }

    internal bool CurrentWeaponHasInfiniteAmmo()
    {
        return playerControl.CurrentWeaponHasInfiniteAmmo();
    }

    /// <summary>
    /// Negative indexes are ignored here. The weapon's stored upgrade index is written back
    /// unchanged before PlayerControl selects the weapon and the new-weapon indicator appears.
    /// </summary>
    internal static void ForceSelectWeapon(int newWeaponIndex)
    {
        if (newWeaponIndex < 0)
        {
            return;
        }

        int upgradeIndex = PlayerDataHelper.instance.GetWeaponUpgradeIndex(newWeaponIndex);
        Debug.Log("Select Weapon. WepIndex: " + newWeaponIndex + " upIndex: " + upgradeIndex);
        PlayerDataHelper.instance.SetWeaponUpgradeIndex(newWeaponIndex, upgradeIndex);

        instance.GetComponent<PlayerControl>().ForceSelectWeapon(newWeaponIndex);
        InGameHud.instance.newWeaponIndicator.ShowNewWeapon();
    }

    internal static bool OnSniperLockMode()
    {
        return instance.playerControl.IsOnSniperLockMode();
    }

    internal static bool OnCarLockMode()
    {
        return instance.playerControl.IsOnCarLockMode();
    }

    internal static Vector3 GetDashLegsDir()
    {
        return instance.playerControl.GetDashLegsDir();
    }

    /// <summary>
    /// Also true during the one-second timeout after a soda, when no drink timer is running.
    /// </summary>
    public bool IsDrinking()
    {
        return (sodaTime > 0 || whiskyTime > 0 || beerTime > 0 || generalDrinkTimeout > 0);
    }

    internal static void ShowEnemyDeadOnAirWarning()
    {
        Vector3 position = PlayerCameraControl.instance.transform.position + PlayerCameraControl.instance.transform.forward;

        MessageLiveSystem.ShowWarningMessageOnWorld(StringMap.getText("WARN_COUNTER"), position, Color.red, true);
    }

    /// <summary>
    /// The flashbang check runs before the time is added, so it sees the old value. The sum is then
    /// capped at GetMaxTime. For example, 2 s left plus 2 crosses 3 s and sets off the flashbang if
    /// the upgrade is owned.
    /// </summary>
    void AddTime(float timeToAdd)
    {
        DoFlashbangCheck(timeToAdd);

        timeLeft += timeToAdd;
        Debug.Log("time to add " + timeToAdd);
        SetTimeLeft(Mathf.Clamp(timeLeft, timeLeft, GetMaxTime()));
    }

    /// <summary>
    /// Delayed by 0.1 s through Invoke, which finds BlastFlashbangBomb by name.
    /// </summary>
    public void BlastFlashbang()
    {
        Invoke("BlastFlashbangBomb", 0.1f);
    }

    public void BlastFlashbangBomb()
    {
        Debug.Log("--==FLASHBANG!!!==--");
        playerSoundHelper.PlayFlashbang();
        PlayerCameraControl.ExplosionHappenedAt(transform.position, 1, true);
        EnemyController.FlashbangEnemiesAt(transform.position, 18);
        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.IceGrenade, 1);
    }

    void InitDrinkBonusDisplay()
    {
        nextScorinTime = drinkTimerMax / 3;
    }

    /// <summary>
    /// Plays only the soda animation and gulp, without curing or showing the partial-life messages.
    /// </summary>
    public void ForceDrinkSodaAnimation()
    {
        sodaTime = drinkTimerMax;
        whiskyTime = 0;
        beerTime = 0;
        hudPhone.PlayDrinkingSoda(true);
        PlayerSoundHelper.PlayDrinkGulpSound();
    }

    
    /// <summary>
    /// Zeroes the Bulldozer timer and removes every Bulldozer entry, walking backward to keep the
    /// indexes valid.
    /// </summary>
    public void ResetBulldozer()
    {
        secondaryPickupTime = 0;
        for (int i = pickups.Count - 1; i >= 0; i--)
        {
            if (pickups[i] == Pickup.PickupType.Bulldozer)
            {
                pickups.RemoveAt(i);
            }
        }
        RefreshPickupDisplayOnPhone();
    }
    
    public void ResetWeaponPickups()
    {
        RemovePickupsOfType(Pickup.PickupType.SpecialKatana);
    }

    /// <summary>
    /// Ignored while dead. Katana, shuriken and rifle grenade only join the queue. The Bulldozer
    /// also starts its timer, and the elevator key only sets a flag. Drinks apply their effect
    /// without being queued. Any other type is queued, and a final pickup flash follows unless
    /// dontShowOnHud is set.
    /// </summary>
    internal void CollectPickup(Pickup.PickupType pickupType, bool forceIt = false, bool dontShowOnHud = false)
    {
        if (!IsAlive())
        {
            return;
        }

        Debug.Log("collected pickup type: " + pickupType);
        if (pickupType == Pickup.PickupType.SpecialKatana)
        {
            AddPickup(pickupType);
            return;
        }

        if (pickupType == Pickup.PickupType.Shuriken)
        {
            AddPickup(pickupType);
            return;
        }

        if (pickupType == Pickup.PickupType.RifleGrenade)
        {
            AddPickup(pickupType);
            return;
        }

        if (pickupType == Pickup.PickupType.Bulldozer)
        {
            AddPickup(pickupType);
            InGameHud.ShowPickupFlash();
            secondaryPickupTime = GameDataHelper.i.bulldozerTime;

            return;
        }

        if (pickupType == Pickup.PickupType.ElevatorKey)
        {
            hasElevatorKey = true;
            InGameHud.ShowPickupFlash();
            return;
        }
         
        // There is no return after turning berserk on, so control reaches the final else branch
        // below. That branch queues the BerserkSoda, which ExitBerserkMode removes later.
        if (pickupType == Pickup.PickupType.BerserkSoda)
        {
            SwitchBerserk(true);
        }

        if (pickupType == Pickup.PickupType.AnimeSoda)
        {
            SwitchAnimeMode(true);
            return;
        }

        // Soda gives a full cure and plays the full soda animation. Whisky and beer add their
        // fixed number of seconds through AddTime and switch the phone face instead.
        if (pickupType == Pickup.PickupType.HealthySoda)
        {
            DoFullCure(pickupType);
            sodaTime = drinkTimerMax;
            whiskyTime = 0;
            beerTime = 0;
            hudPhone.PlayDrinkingSoda();
            PlayerSoundHelper.PlayDrinkGulpSound();
            InitDrinkBonusDisplay();
        }
        else if (pickupType == Pickup.PickupType.HealthyWhisky)
        {
            AddTime(GameDataHelper.i.HEALTH_WHISKY);
            sodaTime = 0;
            whiskyTime = drinkTimerMax;
            beerTime = 0;
            HudPhone.SetWhiskyFace();
            PlayerSoundHelper.PlayDrinkGulpSound();
            InitDrinkBonusDisplay();
            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.DrinkWhisky, 2);
        }
        else if (pickupType == Pickup.PickupType.HealthyBeer)
        {
            AddTime(GameDataHelper.i.HEALTH_BEER);
            sodaTime = 0;
            whiskyTime = 0;
            beerTime = drinkTimerMax;
            HudPhone.SetBeerFace();
            PlayerSoundHelper.PlayDrinkGulpSound();
            InitDrinkBonusDisplay();
            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.DrinkJap, 2);
        }
        else
        {
            AddPickup(pickupType);
        }


        if (!dontShowOnHud)
        {
            InGameHud.ShowPickupFlash();
        }
    }

    /// <summary>
    /// Appends at the end, so older pickups stay at the front. A type that is already held is
    /// skipped silently, without sound, flash or refresh.
    /// </summary>
    void AddPickup(Pickup.PickupType pickupType, bool forceIt = false)
    {
        if (!pickups.Contains(pickupType))
        {
            Debug.Log("Added pickup: " + pickupType);
            pickups.Add(pickupType);
            playerSoundHelper.PlayPickupFinishCollect();
            InGameHud.ShowPickupFlash();
            RefreshPickupDisplayOnPhone();
        }
    }

    void RemovePickupsOfType(Pickup.PickupType pickupTypeToRemove)
    {
        for (int i = pickups.Count - 1; i >= 0; i--)
        {
            if (pickups[i] == pickupTypeToRemove)
            {
                pickups.RemoveAt(i);
            }
        }

        RefreshPickupDisplayOnPhone();
    }

    /// <summary>
    /// Sets the low-life parameter to 1 and slow motion to 0 and stops the slowdown sound. By
    /// default it also refills timeLeft, so pass false to change only the audio.
    /// </summary>
    internal void ResetFmodParams(bool alsoPlayerHealth = true)
    {
        if (alsoPlayerHealth)
        {
            SetTimeLeft(GetMaxTime());
        }
        Debug.Log("Reset fmod params");
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("par_lowlife", 1);
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("par_slowmo", 0);
        PlayerSoundHelper.PlaySlowdown(false);
    }

    /// <summary>
    /// GetPickupsToShowOnPhone returns the pickups list itself, so the sort below reorders the live
    /// queue and changes which entry GetCurrentPickup returns next.
    /// </summary>
    public void RefreshPickupDisplayOnPhone(bool useFirstOfLine = false)
    {
        List<Pickup.PickupType> pickupToDisplay = GetPickupsToShowOnPhone();
        if (useFirstOfLine)
        {
            HudPhone.instance.hudCardShow.UseFirstCard();
        }

        SortPickupsList(pickupToDisplay);

        List<Sprite> spriteIcons = new List<Sprite>();
        // Icons are looked up in fatalityData. A type with no entry gets no sprite and a type with
        // several entries gets several, so the sprite list need not match the type list one to
        // one.
        for (int i = 0; i < pickupToDisplay.Count; i++)
        {
            foreach (FatalityDataEntry data in pickupdata.fatalityData)
            {
                if (data.pickupType == pickupToDisplay[i])
                {
                    spriteIcons.Add(data.phoneIcon);
                }
            }
        }

        HudPhone.instance.ShowPickups(spriteIcons, pickupToDisplay);
    }

    /// <summary>
    /// Empties the list into buckets and rebuilds it as hook, Bulldozer, ammo, katana, then
    /// everything else. For example, [Shuriken, GrappleHook, X] becomes [GrappleHook, Shuriken, X].
    /// </summary>
    void SortPickupsList(List<Pickup.PickupType> pickupToDisplay)
    {
        List<Pickup.PickupType> temporaryFinishList = new List<Pickup.PickupType>();
        List<Pickup.PickupType> swordList = new List<Pickup.PickupType>();
        List<Pickup.PickupType> ammoList = new List<Pickup.PickupType>();
        List<Pickup.PickupType> crouchList = new List<Pickup.PickupType>();
        List<Pickup.PickupType> hookList = new List<Pickup.PickupType>();

        // The loop walks backward so RemoveAt stays valid, but that also reverses the order inside
        // each bucket. Two other items [A, B] come out as [B, A], and another refresh swaps them
        // back.
        for (int i = pickupToDisplay.Count - 1; i >= 0; i--)
        {
            Pickup.PickupType p = pickupToDisplay[i];

            if (p == Pickup.PickupType.SpecialKatana)
            {
                swordList.Add(p);
            }
            else if (p == Pickup.PickupType.Shuriken || p == Pickup.PickupType.RifleGrenade)
            {
                ammoList.Add(p);
            }
            else if (p == Pickup.PickupType.Bulldozer)
            {
                crouchList.Add(p);
            }
            else if (p == Pickup.PickupType.GrappleHook)
            {
                hookList.Add(p);
            }
            else
            {
                temporaryFinishList.Add(p);
            }

            pickupToDisplay.RemoveAt(i);
        }

        //assure new order
        foreach (Pickup.PickupType p in hookList)
        {
            pickupToDisplay.Add(p);
        }

        foreach (Pickup.PickupType p in crouchList)
        {
            pickupToDisplay.Add(p);
        }

        foreach (Pickup.PickupType p in ammoList)
        {
            pickupToDisplay.Add(p);
        }

        foreach (Pickup.PickupType p in swordList)
        {
            pickupToDisplay.Add(p);
        }

        foreach (Pickup.PickupType p in temporaryFinishList)
        {
            pickupToDisplay.Add(p);
        }
    }

    /// <summary>
    /// A soda shows its own sign, and other cures show the full-life sign unless avoidHudSplash is
    /// set. The icon comes from fatalityData, at small-sprite index 1, for fatality pickups and
    /// from IconMap for anything else.
    /// </summary>
    private void DoFullCure(Pickup.PickupType pickup, bool avoidHudSplash = false)
    {
        if (pickup == Pickup.PickupType.HealthySoda)
        {
            InGameHud.instance.ShowFullLifeSodaSign();
        }
        else if(!avoidHudSplash)
        {
            InGameHud.instance.ShowFullLifeSign();
        }
        SetFullLife();
        StreamerScreen.instance.ShowLotsOfLikes();

        InGameHud.ShowPickupFlash(true);

        //show the icon up
        int forceIndexForSmallPickupSprite = 0;
        Sprite pickupSpriteIcon = null;

        if (IsFatalityPickup(pickup))
        {
            forceIndexForSmallPickupSprite = 1;
            foreach(FatalityDataEntry data in pickupdata.fatalityData)
            {
                if(data.pickupType ==  pickup)
                {
                    pickupSpriteIcon = data.phoneIcon;
                }
            }
        }
        else
        {
            pickupSpriteIcon = IconMap.GetIcon(pickup);
        }
        InGameHud.instance.ShowPickupIcon(pickupSpriteIcon, forceIndexForSmallPickupSprite, true);
    }

    public void DoGoodBoyCure()
    {
        SetFullLife();
        InGameHud.instance.ShowGoodBoySign();
    }

    public void DoYouWinCure()
    {
        InGameHud.instance.ShowYouWinSign();
    }

    /// <summary>
    /// Sets the base health to its max and timeLeft to GetMaxTime, which can be higher than
    /// healthMax when bonuses apply.
    /// </summary>
    public void SetFullLife()
    {
        healthCurrent = healthMax;
        SetTimeLeft(GetMaxTime());
    }

    /// <summary>
    /// In endless games the max is 10 s minus one second per block of endlessFloorsToDecreaseSec
    /// floors, never below 1. For example, floor 23 with a block of 5 gives 23 / 5 = 4 and a max of
    /// 6 s.
    /// </summary>
    public float GetMaxTime()
    {
        if (MadMulletCopTM.IsEndlessGame())
        {
            float time = 10;
            int floor = MMC.instance.GetCurrFloorNumber();
            floor /= GameDataHelper.i.endlessFloorsToDecreaseSec;
            time -= floor;
            if (time < 1)
            {
                time = 1;
            }
            return time;
        }

        float standardTime = 15;
        if (MadMulletCopTM.instance.Is10SecondsGame())
        {
            standardTime = 10;
        }
        // Side effect: every call also rewrites timeMax with the standard value.
        timeMax = standardTime;
        // Adds the upgrade time bonus, and in 15-second mode with the setting on, subtracts one
        // second per chapter index. For example, 15 + 2 at chapter 3 gives 14.
        float totalTime = timeMax + PlayerDataHelper.instance.GetTimeBonus();

        if (!MadMulletCopTM.instance.Is10SecondsGame() && GameDataHelper.i.decrease1SecondOn15SecondsMode)
        {
            totalTime -= MMC.GetCurrentChapterIndex();
        }

        return totalTime;
    }

    /// <summary>
    /// The base 15 or 10 seconds, or 10 in endless, without bonus or chapter reduction. DoDamage
    /// uses it for the SafeSpace threshold.
    /// </summary>
    public float GetStandardMaxTime()
    {
        if (MadMulletCopTM.IsEndlessGame())
        {
            return 10;
        }

        float standardTime = 15;
        if (MadMulletCopTM.instance.Is10SecondsGame())
        {
            standardTime = 10;
        }

        return standardTime;
    }

    /// <summary>
    /// True when the next floor starts a new block, meaning the endless max time is about to drop.
    /// With a block of 5, floor 4 gives 0 against 1 and returns true. Floor 5 gives 1 against 1 and
    /// returns false. Floors at or below 0 return false.
    /// </summary>
    internal bool EndlessTimeDecreaseNextFloor()
    {
        if (MMC.instance.GetCurrFloorNumber() <= 0)
        {
            return false;
        }

        int currFl = MMC.instance.GetCurrFloorNumber() / GameDataHelper.i.endlessFloorsToDecreaseSec;
        int nextFl = (MMC.instance.GetCurrFloorNumber() + 1);
        nextFl /= GameDataHelper.i.endlessFloorsToDecreaseSec;
        return (currFl != nextFl);
    }

    /// <summary>
    /// Same formula as the endless branch of GetMaxTime, but for the next floor. It does not check
    /// whether the game is endless.
    /// </summary>
    public int GetNextFloorMaxTime()
    {
        int time = 10;
        int nextFl = (MMC.instance.GetCurrFloorNumber() + 1);
        nextFl /= GameDataHelper.i.endlessFloorsToDecreaseSec;
        time -= nextFl;
        if (time < 1)
        {
            time = 1;
        }

        return time;
    }

    void ResetSoda()
    {
        sodaTime = 0;
        whiskyTime = 0;
        beerTime = 0;
    }

    /// <summary>
    /// Advances at most one drink per frame, in soda, whisky, beer order.
    /// </summary>
    void UpdateSoda()
    {
        if(generalDrinkTimeout > 0)
        {
            generalDrinkTimeout -= Time.deltaTime;
        }

        // Dying cancels every drink at once, without the end-of-drink effects.
        if(!IsAlive())
        {
            sodaTime = 0;
            whiskyTime = 0;
            beerTime = 0;
            return;
        }

        if (sodaTime > 0)
        {
            UpdateGulp();
            sodaTime -= Time.deltaTime;
            // Health is held at max for the whole soda animation, so damage taken meanwhile is
            // undone the next frame.
            KeepHealthAtMax();
            if (sodaTime <= 0)
            {
                ExitSodaTime();
                // Starts the one-second window in which IsDrinking still reports true after the
                // soda ends.
                generalDrinkTimeout = 1;
            }
        }
        else if (whiskyTime > 0)
        {
            UpdateGulp(true);

            whiskyTime -= Time.deltaTime;
            HudPhone.SetWhiskyFace();
            if (whiskyTime <= 0)
            {
                ExitWhiskyTime();
            }
        }
        else if (beerTime > 0)
        {
            UpdateGulp(true);

            beerTime -= Time.deltaTime;
            HudPhone.SetBeerFace();
            if (beerTime <= 0)
            {
                ExitBeerTime();
            }
        }
        else if (sodaExtendedUse)
        {
            // After a soda, health stays at max until CellphoneHasReturned clears sodaExtendedUse.
            KeepHealthAtMax();
        }
    }

    private void ShowPartialFullLifeMessage( Vector3 p)
    {
        MessageLiveSystem.ShowPartialFullLifeMessage(p, "+5 sec");
    }

    /// <summary>
    /// The "+5 sec" text appears only for soda, spaced drinkTimerMax / 3 apart, so about every 0.5
    /// s with the default 1.5 s. Alcohol only advances the timers. gulpTimer loops back to 1 each
    /// time it passes zero.
    /// </summary>
    void UpdateGulp(bool isAlcohol = false)
    {
        gulpTimer -= Time.deltaTime;

        nextScorinTime -= Time.deltaTime;
        if (nextScorinTime < 0)
        {
            if (!isAlcohol)
            {
                ShowPartialFullLifeMessage(PlayerCameraControl.instance.transform.position + PlayerCameraControl.instance.transform.forward);
            }
            nextScorinTime += drinkTimerMax / 3;
        }

        if (gulpTimer < 0)
        {
            gulpTimer = 1;
        }
    }

    void KeepHealthAtMax()
    {
        healthCurrent = healthMax;
        SetTimeLeft(GetMaxTime());
    }

    internal void CellphoneHasReturned()
    {
        if (sodaExtendedUse)
        {
            sodaExtendedUse = false;
        }
    }

    /// <summary>
    /// Marks the soda as extended, so UpdateSoda keeps health full afterwards, and smashes the can
    /// on the phone.
    /// </summary>
    void ExitSodaTime()
    {
        sodaExtendedUse = true;
        HudPhone.SmashSodaCan();
        InGameHud.ShowPickupFlash(true);

        if (PlayerDataHelper.IsTalker())
        {
            JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.Soda);
        }
    }

    /// <summary>
    /// Whisky and beer both end by putting the camera into its drunk effect.
    /// </summary>
    void ExitWhiskyTime()
    {
        HudPhone.SmashSodaWhisky();
        PlayerCameraControl.instance.SetDrunk();
        InGameHud.ShowPickupFlash(true);
    }

    void ExitBeerTime()
    {
        HudPhone.SmashSodaBeer();
        PlayerCameraControl.instance.SetDrunk();
        InGameHud.ShowPickupFlash(true);
    }

    internal static int GetSelectedWeaponIndex()
    {
        return instance.GetComponent<PlayerControl>().GetSelectedWeaponIndex();
    }

    internal static WeaponBase GetSelectedWeapon()
    {
        return instance.GetComponent<PlayerControl>().GetCurrentWeapon();
    }

    /// <summary>
    /// Starting a dash cancels any weapon roulette slow motion still running.
    /// </summary>
    internal void DashStarted()
    {
        weaponRouletteTimer = 0;
    }

    public void ForceShowWeapon(bool showIt, bool avoidDuplicate = false)
    {
        GetComponent<PlayerControl>().ForceShowWeapon(showIt, avoidDuplicate);
    }

    /// <summary>
    /// Sets timeMax, timeLeft, healthMax and healthCurrent to the standard 15 or 10. SetFullLife
    /// then raises timeLeft to GetMaxTime, so timeLeft can start above healthMax when a time bonus
    /// applies.
    /// </summary>
    void InitPlayerHealth()
    {
        float standardTime = 15;
        if (MadMulletCopTM.instance.Is10SecondsGame())
        {
            standardTime = 10;
        }
        timeMax = timeLeft = standardTime;
        SetTimeLeft(standardTime);
        healthMax = healthCurrent = standardTime;
        SetFullLife();
    }

    public override void StartChar()
    {
        PlayerStartOp();
    }

    /// <summary>
    /// Runs once per object. Health is set before base.StartChar, and sound init happens only on
    /// the singleton, because a duplicate copy is destroyed during its own AwakeChar.
    /// </summary>
    private void PlayerStartOp()
    {
        if (bostarted)
        {
            return;
        }
        bostarted = true;

        InitPlayerHealth();

        base.StartChar();

        hudPhone.Initialize();

        cameraControl.Initialize();
        playerSoundHelper = GetComponent<PlayerSoundHelper>();
        if (instance == this)
        {
            playerSoundHelper.Init();
        }
        Debug.Log("phone: " + hudPhone + " cam " + cameraControl + " instance phone " + HudPhone.instance + " instance camera: " + PlayerCameraControl.instance);

        RefreshPickupDisplayOnPhone();
        FlagPlayerIsPlayable(true);
        fatalityZoomAnimator.gameObject.SetActive(true); //to initialize it at once
        InitPlayer();
    }

    /// <summary>
    /// The first copy becomes the instance and initializes PlayerDataHelper. A later copy
    /// resurrects the instance at its own transform when a retry is flagged, the instance is dead
    /// or a pure load is underway, links the mastermind to the instance, then destroys itself.
    /// </summary>
    public override void AwakeChar()
    {
        isMainPlayer = true;
        Debug.Log("player localrot euler Start1: " + transform.rotation.eulerAngles);
        base.AwakeChar();

        pickupdata = GetComponent<PickupData>();
        playerControl = GetComponent<PlayerControl>();
        Debug.Log("player localrot euler Start2: " + transform.rotation.eulerAngles);

        Debug.Log("MainPlayer Awaken. There's an instance of it already? " + (instance != null));
        if (!instance)
        {
            instance = this;
            GetComponent<PlayerDataHelper>().InitAsInstance();

            if (linkedMastermind)
            {
                linkedMastermind.GetPlayer(this);
            }
        }
        else
        {
            Debug.Log("level retry? " + instance.levelRetry);
            Debug.Log("--is alive: " + instance.IsAlive() + " health: " + healthCurrent + " time: " + timeLeft);
            // The retry flag is cleared only after resurrecting, so one FlagLevelRetry triggers
            // exactly one resurrection.
            if (instance.levelRetry)
            {
                instance.RessurrectAt(gameObject.transform);
                instance.levelRetry = false;
            }
            else if(!instance.IsAlive())
            {
                instance.RessurrectAt(gameObject.transform);
            }
            else if (instance.IsLoadingNewFloorStraight())
            {
                instance.RessurrectAt(gameObject.transform);
            }
            if (linkedMastermind)
            {
                linkedMastermind.GetPlayer(instance);
            }

            Destroy(gameObject);
            return;
        }
    }

    private bool IsLoadingNewFloorStraight()
    {
        return (state == st_pureloading);
    }

    /// <summary>
    /// Stores the spawn point and applies it after 0.2 s through Invoke by name.
    /// RepositionPlayerAtSpawn acts only if no resurrection has happened since the last death.
    /// </summary>
    internal void IsAvailableToSpawnPoint(PlayerSpawnPos playerSpawnPos)
    {
        savedPlayerSpawnPos = playerSpawnPos;
        Invoke("RepositionPlayerAtSpawn", 0.2f);
    }

    public void RepositionPlayerAtSpawn()
    {
        if (!wasRessurrectedAndPositioned && savedPlayerSpawnPos)
        {
            instance.RessurrectAt(savedPlayerSpawnPos.transform);
        }
    }

    internal void Move(Vector3 rawVec)
    {
        SetRawInputVector(rawVec);
    }

    internal void SetCheckpoint(CS_Checkpoint checkpoint)
    {
        lastCheckpoint = checkpoint;

        Debug.Log("Checkpoint set: " + checkpoint);
    }

    /// <summary>
    /// Dereferences lastCheckpoint without a check, so HasCheckpoint must be true first.
    /// EnablePlayerObject runs after RessurrectAt so its LateInitPlayer pass comes last.
    /// </summary>
    internal static void RestartOnCheckpoint()
    {
        Debug.Log("restart on checkpoint: " + instance.lastCheckpoint);
        instance.RessurrectAt(instance.lastCheckpoint.transform);
        instance.EnablePlayerObject(true); //overwrite the bool setter "wasRessurrected"
        instance.lastCheckpoint.CommitCheckpoint();
    }

    /// <summary>
    /// Permadeath games never report a checkpoint, even when one has been set.
    /// </summary>
    internal static bool HasCheckpoint()
    {
        bool hasCheckpoint = instance.lastCheckpoint != null && !MadMulletCopTM.instance.IsPermadeathGame();
        Debug.Log("we have a checkpoint? " + hasCheckpoint);
        return hasCheckpoint;
    }

    /// <summary>
    /// Moves and rotates the player to the reference, syncs PlayerControl's look, plays the shock
    /// and white-fade effects and clears momentum.
    /// </summary>
    public void TeleportAt(Transform teleportRef)
    {
        SetPositionAt(teleportRef.position);
        transform.rotation = teleportRef.rotation;
        GetComponent<PlayerControl>().SetYLookRotationFrom(teleportRef);
        PlayerCameraControl.instance.ShowShockEffect();
        PlayerCameraControl.instance.screenblinkcontrol.ShowWhiteFade(0.5f);
        JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.Damage);
        ResetMomentum();
    }

    /// <summary>
    /// isRestarting is worked out before RetryPlayer runs, so it records whether the player was
    /// dead when this copy arrived. That choice decides between a full retry and a plain
    /// repositioning.
    /// </summary>
    void RessurrectAt(Transform tref)
    {
        Debug.Log("called player ressurrect");
        SetPositionAt(tref.position);
        transform.rotation = tref.rotation;
        GetComponent<PlayerControl>().SetYLookRotationFrom(tref);

        isRestarting = !IsAlive();

        RetryPlayer();
        instance.wasRessurrectedAndPositioned = true;
    }

    /// <summary>
    /// Two paths. A dead player (isRestarting) has pickups cleared, PlayerControl fully retried and
    /// the object disabled until the restart is confirmed. A living player, for example after a
    /// pure load, only has PlayerControl reset and leaves pure loading immediately.
    /// </summary>
    internal void RetryPlayer()
    {
        pickupCollectBlocked = false;
        offlineMode = false;
        isPlayerReady = false;  
        isPlayerREALLYReady = false;
        InGameHud.instance.PlayerEnteredRetry();
        hasElevatorKey = false;
        pseudoInvencible = false;

        Debug.Log("Retry player. Restarting: " + isRestarting);

        if (isRestarting)
        {
            ResetPickups();
            RefreshPickupDisplayOnPhone();
        }

        ResetGravity();
        Ressurrect();
        ResetMomentum();

        if (isRestarting)
        {
            GetComponent<PlayerControl>().RetryPlayer();
        }
        else
        {
            GetComponent<PlayerControl>().ResetStuff();
        }

        kickAndShootBonus = false;

        InitPlayer(isRestarting);

        Debug.Log("--RETRY PLAYER? " + isRestarting);

        if (isRestarting)
        {
            // The object stays disabled while the HUD waits for a click. FlagRestartReady later
            // enables it again, which runs LateInitPlayer.
            instance.EnablePlayerObject(false);
            InGameHud.instance.LevelLoadCompleteAndWaiting(); //we'll wait untill clicking to go
        }
        else
        {
            ExitPureLoad();
        }

        PlayerDataHelper.instance.ResetPlayTime(isRestarting);
    }

    /// <summary>
    /// Resets the per-level state: blocks, sword dash, health, kill counters, camera death, finish
    /// animator, phone and stats. On a retry LateInitPlayer is left for the later enable, otherwise
    /// it runs here.
    /// </summary>
    private void InitPlayer(bool onRetry = false)
    {
        pickupCollectBlocked = false;
        InGameHud.instance.finalCountdown.GetPlayer(this);
        dashFinishBlocked = false;
        swordDashGranted = false;
        SetFullLife();
        lastKillTimer = 0;
        multiKillCounter = 0;
        PlayerCameraControl.instance.SetDead(false);
        fatalityAnimator.gameObject.SetActive(false);
        HudPhone.instance.ResetPhoneAnimation();
        ScoreSystem.instance.WipeStats(false);
        LockToSniperOnly(false);
        if (onRetry) //retry stuff here
        {
            StreamerScreen.PlayerRessurrected();

            newWeaponEquippedAfterShop = false;
        }

        Debug.Log("INIT PLAYER");

        if (!onRetry)
        {
            LateInitPlayer();
        }
        isPlayerReady = true; //doesnt mean this is the last one though
    }

    /// <summary>
    /// Ends the session for good: FlagPlayerIsPlayable reports false from now on, and the building
    /// and elevator ambience stop.
    /// </summary>
    internal void DisableResetGoodbye()
    {
        thisGameplaySessionIsFinished = true;
        DisableAmbience(true);

        if (isPlayingElevatorSound)
        {
            isPlayingElevatorSound = false;
            playerSoundHelper.PlayElevatorAmbience(false);
        }
    }

    public bool PlayerIsFullyReady()
    {
        return isPlayerReady;
    }

    public bool PlayerIsFullyREALLYReady()
    {
        return isPlayerREALLYReady;
    }

    void ResetPropertiesOnLevelEnd()
    {
        ResetFmodParams(false);
        swordDashGranted = false;
    }

    internal bool IsHoldingABulldozer()
    {
        return onSimpleCrouchState;
    }

    private bool HasBulldozer()
    {
        return GetCurrentPickup() == Pickup.PickupType.Bulldozer;
    }

    /// <summary>
    /// Resets health, hides the current weapon, then equips a weapon either straight away or after
    /// the 1.5 s gesture on weapon 12. The delayed call goes through Invoke by name.
    /// </summary>
    private void LateInitPlayer()
    {
        InitPlayerHealth();
        UpdateElevatorHealth();
        if (playerControl.GetCurrentWeapon())
        {
            playerControl.GetCurrentWeapon().gameObject.SetActive(false);
        }
        if (GameDataHelper.i.playGesturesOnGameStart)
        {
            ForceSelectWeapon(12);
            Invoke("LateEquipPistol", 1.5f);
        }
        else
        {
            LateEquipPistol();
        }
    }

    public void WipeUpgradesData()
    {
        isNinjaDemon = false;
    }

    /// <summary>
    /// Final step before play: marks the player really ready, returns to waiting for input, turns
    /// the controller on, flags the player playable and reloads NinjaDemon from the owned upgrades.
    /// </summary>
    private void PlayerFinalKickstartGo()
    {
        MadMulletCopTM.SetChapterCompleteScreen(false);
        Debug.Log("cocota: FINAL START GO");
        isPlayerREALLYReady = true;
        readyToEquipSwordFloorPickup = true;
        EnterWaitInputGo();
        EnableCharacterController(true);
        FlagPlayerIsPlayable(true);
        isNinjaDemon = PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.NinjaDemon);
    }

    /// <summary>
    /// A retry goes through GetLastCards, which may pause this component for a cutscene and kick
    /// off play later. Otherwise the pending weapon or the current one is re-selected (skipped on
    /// first boot) and play starts. isRestarting is cleared at the end either way.
    /// </summary>
    public void LateEquipPistol()
    {
        Debug.Log("Equipping weapon. IsRestarting: " + isRestarting);
        if (isRestarting)
        {
            GetLastCards();
        }
        else
        {
            if (!firstBoot)
            {
                if (weaponIndexAfterLoading != -1)
                {
                    ForceSelectWeapon(weaponIndexAfterLoading);
                }
                else
                {
                    ForceSelectWeapon(playerControl.GetWeaponIndex());
                }
            }
            else
            {
                firstBoot = false; //don't keep doing it
            }
            PlayerFinalKickstartGo();
        }

        PlayerDataHelper.instance.AddStandardUpgrades();

        //after going once, stop
        isRestarting = false;
    }

    internal bool WasJumping()
    {
        return isJumpingFlag;
    }

    internal static bool IsMainPlayer(Collider other)
    {
        return instance && other.gameObject == instance.gameObject;
    }

    public VentEntrance nearbyVent;

    internal void SetNearbyVent(VentEntrance ventEntrance)
    {
        nearbyVent = ventEntrance;
    }

    internal void RemoveVentRef()
    {
        nearbyVent = null;
    }

    /// <summary>
    /// Dead means health at or below zero while killable. An unkillable player never counts as dead
    /// here.
    /// </summary>
    internal static bool IsDead()
    {
        return instance.healthCurrent <= 0 && instance.isKilleable;
    }

    internal override void UpdateCharacterControllerMovement(bool force = false)
    {
        base.UpdateCharacterControllerMovement(force);
    }


    internal bool HasDoubleJump()
    {
        return PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.DoubleJump);
    }

    float plotArmorCooldown;



    /// <summary>
    /// With ToxicMasculinity, any touched character takes the toxic damage, found through the
    /// attached rigidbody when there is one. Upward force is cancelled when the contact lies more
    /// than one unit above the player's position. Colliders on a hazard layer are told about the
    /// contact.
    /// </summary>
    internal override void CollisionEnter(Vector3 hitpoint, Vector3 direction, Collider collider)
    {
        if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ToxicMasculinity))
        {
            CharacterBasic attackable = null;
            if (collider.attachedRigidbody)
            {
                attackable = collider.attachedRigidbody.gameObject.GetComponent<CharacterBasic>();
            }
            else
            {
                attackable = collider.gameObject.GetComponent<CharacterBasic>();
            }

            if (attackable != null)
            {
                attackable.ApplyToxicMasculinityDamage();

                InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.ToxicSmell, 1);
            }
        }

        //prevent walking inside walls
        if (GetForceVector().y > 0)
        {
            if ((hitpoint - transform.position).y > 1f)
            {
                Vector3 fVec = GetForceVector();
                fVec.y = 0;
                SetForceVector(fVec);
            }
        }

        if (LayerData.IsOnLayermask(LayerData.instance.playerHazard, collider.gameObject.layer))
        {
            BgHazard hazard = collider.gameObject.GetComponent<BgHazard>();
            if (hazard)
            {
                hazard.PlayerCollisionEnter(this);
            }
        }
    }

    internal static void ClearGameSessionTime()
    {
        totalGameSessionTime = 0;
        Debug.Log("GameSessionTIme Cleared");
    }

    /// <summary>
    /// Picks an end-level elevator other than the current one; if several exist, the last one found
    /// wins. Without TwitchManager or such an elevator the shop step is skipped. Otherwise, when
    /// TwitchManager is ready and the elevator is an ordinary one, the player is frozen and the
    /// Delay step begins.
    /// </summary>
    void OpenShopOnBeginIfAvailable()
    {
        //checking existance of 2nd elevator box
        ElevatorBox elevator = null;
        ElevatorBox[] tempVar = FindObjectsOfType<ElevatorBox>();
        Debug.Log("-= POOL CHECK =-");
        foreach (ElevatorBox elev in tempVar)
        {
            if (elev != null && elev.isEndLevel && elev != currentElevator)
            {
                elevator = elev;
            }
        }

        if (TwitchManager.Instance == null || elevator == null)
        {
            Debug.Log("-= POOL CHECK 1=-");
            playerShopState = PlayerShopState.Done;
            return;
        }

        if (TwitchManager.Instance.Ready && !skipShopEndlessIntro && !elevator.isCheckpointElevator && !elevator.isChapterSkipElevator && !elevator.isStreamerShopSkip)
        {
            Debug.Log("-= POOL CHECK 2=-");
            PlayerCameraControl.instance.LockCameraMovement(true);
            ForceShowWeapon(false);
            LockMovement(true);
            EnableControlComponent(false);
            EnableCharacterController(false);
            playerShopState = PlayerShopState.Delay;
        }
        else
        {
            Debug.Log("-= POOL CHECK 3=-");
            playerShopState = PlayerShopState.Done;
        }
    }

    /// <summary>
    /// Main per-frame update. It resets HUD and time scale, handles the elevator, wait-for-input
    /// and pure-load states, then, while alive, runs the timed modes, effects, countdown drain and
    /// death check.
    /// </summary>
    public override void UpdateChar()
    {
        InGameHud.ShowComboMultiBar(0);

        PlayerSoundHelper.PlayHeartbeat(timeLeft < 3 && IsAlive() && IsOnStandardMode());

        if (IsAlive())
        {
            if (!attacksLocked)
            {
                UpdateAmmoWarning();
            }
        }

        UpdateComponents();

        // Hides the phone hand while forced or while any shop is open.
        if (forcePhoneToHide || InGameHud.IsShopActive())
        {
            HudPhone.FlagSecondHandOff();
        }

        // The time scale is reset to 1 each frame and set again further down from the slow-motion
        // ratio. When attacks are locked both writes are skipped, leaving the scale to whoever
        // locked them.
        if (!attacksLocked)
        {
            MadMulletCopTM.instance.SetGameTimeScale(1);
        }

        if (isOnFatalityIntro)
        {
            UpdateFatalityZoom();
        }

        // The elevator returns early, so the countdown never drains and death is never checked
        // during the ride.
        if (state == st_elevator)
        {
            SetMangaFiltersIntensivity(1);
            UpdateElevator();
            UpdateElevatorHealth();
            return;
        }
        else if (state == st_waitInputGO)
        {
            // Every case returns, so base.UpdateChar runs in this state only once the shop
            // sequence has reached Done.
            switch (playerShopState)
            {
                case PlayerShopState.Initial:
                    OpenShopOnBeginIfAvailable();
                    shopDelay = 0;
                    return;

                case PlayerShopState.Delay:
                    shopDelay += Time.deltaTime;
                    if (shopDelay > 0.5f)
                    {
                        shopDelay = 0;
                        playerShopState = PlayerShopState.Waiting;
                        UpgradePollSystem.FinishPollIfRunning();
                        StreamerScreen.instance.ShowShopScreen();
                    }
                    return;

                case PlayerShopState.Waiting:
                    if (!InGameHud.IsShopActive())
                    {
                        playerShopState = PlayerShopState.Finishing;
                    }
                    return;

                case PlayerShopState.Finishing:
                    PlayerCameraControl.instance.LockCameraMovement(false);
                    ForceShowWeapon(true);
                    LockMovement(false);
                    EnableControlComponent(true);
                    EnableCharacterController(true);
                    playerShopState = PlayerShopState.Done;
                    return;

                case PlayerShopState.Done:
                default:
                    if (MadMulletCopTM.IsGamePaused())
                    {
                        SetMangaFiltersIntensivity(0);
                    }
                    else
                    {
                        SetMangaFiltersIntensivity(1);
                    }

                    // While waiting, health is kept full and the phone shows full green until the
                    // player moves, fires or jumps.
                    UpdateWaitInputGo();
                    UpdateElevatorHealth();
                    hudPhone.SetTimeLeft(timeLeft, true);
                    hudPhone.ForceFullGreen();
                    base.UpdateChar();
                    return;
            }

        }
        else if (state == st_pureloading)
        {
            SetMangaFiltersIntensivity(1);
            UpdatePureLoad();
            UpdateElevatorHealth();
        }
        else
        {
            // Stage and session timers advance only in gameplay, and not on the CC screen or after
            // DumbQuestionStopTheCount.
            if (!MadMulletCopTM.OnCCScreen() && !dumbStopTheCount)
            {
                totalStageTime += Time.deltaTime;
                totalGameSessionTime += Time.deltaTime;
            }
            MadMulletCopTM.FlagPlayTime();
        }

        // On death the shop sequence is reset for the next floor, and any running upgrade poll is
        // closed.
        if(!IsAlive())
        {
            SetMangaFiltersIntensivity(0);
            playerShopState = PlayerShopState.Initial;
            if(UpgradePollSystem.Instance != null)
            {
                if(UpgradePollSystem.Instance.RunningPoll)
                {
                    UpgradePollSystem.Instance.FinishPoll();
                }
            }
            return;
        }
            
        UpdateBerserk();
        UpdateAnimeMode();
        UpdateSoda();
        UpdatePerksHud();
        UpdateMultiKillCounter();

        //LOW-TIME FX
        float lowTimeTimer = 3;

        float cinematicRatio = 1;
        float desiredIntens = 1;
        // Under three seconds the filter intensity falls linearly from 1 to 0.75. At 2 s left,
        // timeInSec is 1, giving 0.75 + 1 / 2 × 0.25 = 0.875. At 1 s or less it stays at 0.75.
        if (timeLeft < lowTimeTimer && !isInvincible)
        {
            var timeInSec = timeLeft - 1;
            timeInSec = Mathf.Clamp(timeInSec, 0, timeLeft);
            desiredIntens = 0.75f + (timeInSec / (lowTimeTimer - 1) * 0.25f);
        }

        if (carMode)
        {
            desiredIntens = 1;
        }

        bool plotArmorActive = false;
        // Plot armor slows time to 0.3 when time drops below PLOT_ARMOR_TIME. That lasts 3
        // unscaled seconds, then a 2.5 s cooldown follows, and it cannot trigger again until time
        // has gone back above the threshold. The 3-second budget refills only after the cooldown
        // has run out on frames where it is not active.
        if (HasPlotArmor())
        {
            float plotArmorTimeScale = 0.3f;
            bool plotArmorCondition = timeLeft < GameDataHelper.PLOT_ARMOR_TIME;

            if (!plotArmorCondition)
            {
                plotArmorRecovered = true;
            }

            if (plotArmorCooldown > 0)
            {
                plotArmorCondition = false;
            }

            if (!plotArmorRecovered)
            {
                plotArmorCondition = false;
            }

            if (plotArmorCondition)
            {
                plotArmorActive = true;
                if (!MadMulletCopTM.IsGamePaused())
                {
                    plotArmorTime -= Time.unscaledDeltaTime;
                }

                if (plotArmorTime < 0)
                {
                    plotArmorCooldown = 2.5f;
                    plotArmorRecovered = false;
                }
            }
            else
            {
                plotArmorCooldown -= Time.deltaTime;
                if (plotArmorCooldown < 0)
                {
                    plotArmorTime = 3;
                }
            }

            if (plotArmorActive)
            {
                cinematicRatio = plotArmorTimeScale;
            }
        }

        // Low-life audio ratio is clamped time over max time, for example 6 of 15 gives 0.4. Under
        // three seconds in assist or offline mode it is halved, and car mode forces it to 1.
        float clampedTime = Mathf.Clamp(timeLeft, 0, GetMaxTime());
        float lowLifeRatio = clampedTime / GetMaxTime();
        if (AssistMode() || OnOfflineMode())
        {
            if (clampedTime < lowTimeTimer)
            {
                lowLifeRatio *= 0.5f;
            }
        }

        if (carMode)
        {
            lowLifeRatio = 1;
        }

        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("par_lowlife", lowLifeRatio);
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("par_slowmo", 1 - cinematicRatio);
        PlayerSoundHelper.PlaySlowdown(plotArmorActive);

        // For 0.5 s after EngageWeaponRouletteDrop, time runs at 0.2, overriding plot armor. A new
        // dash cancels this early.
        if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.WeaponRoulette) && weaponRouletteTimer > 0)
        {
            weaponRouletteTimer -= Time.deltaTime;
            cinematicRatio = 0.2f;
        }

        if (!attacksLocked)
        {
            MadMulletCopTM.instance.SetGameTimeScale(cinematicRatio);
        }

        if (MadMulletCopTM.IsGamePaused())
        {
            SetMangaFiltersIntensivity(0);
        }
        else
        {
            SetMangaFiltersIntensivity(desiredIntens);
        }

        UpdateMulletGhost();

        base.UpdateChar();

        // The phone damage ratio maps the time above secondsToShowHeartOnPhone onto 0..1. With a
        // max of 15 and 9 s left that gives 0.5, and 3 s or less gives 0.
        float dmgsig = (timeLeft - secondsToShowHeartOnPhone) / (GetMaxTime() - secondsToShowHeartOnPhone);
        dmgsig = Mathf.Clamp01(dmgsig);
        hudPhone.SetDamageRatio(dmgsig);

        // The countdown drains only while killable, online, outside assist mode and outside a
        // finish move.
        if (isKilleable && !offlineMode && !AssistMode() && !onFatalityMode) //not killeable doesnt interfere with vital timer
        {
            timeLeft -= Time.deltaTime;
        }

        hudPhone.SetTimeLeft(timeLeft, false);
        // healthCurrent is derived from the countdown, so writing healthCurrent elsewhere lasts
        // only until this line runs again.
        healthCurrent = healthMax * (timeLeft / GetMaxTime());

        float deathLimit = minHealth;
        if(offlineMode || AssistMode())
        {
            deathLimit = 0;
        }

        // At the death limit, a car dies as a car. A registered deathHolder is sent PlayerKilled
        // and time is pinned at 0.01, so the player stays alive. Otherwise GetKilled runs.
        if (timeLeft <= deathLimit)
        {
            if (carMode)
            {
                PlayerCar.instance.GetKilled();
            }
            else if (deathHolder != null)
            {
                deathHolder.SendMessage("PlayerKilled");
                timeLeft = 0.01f;
                healthCurrent = timeLeft;
            }
            else
            {
                GetKilled();
            }
        }
    }

    public void SetWeaponOffTime()
    {
        playerControl.SetWeaponOffTime();
    }

    Vector3 oldPos;

    /// <summary>
    /// Turning the dreamworld off only clears the flag. The filters switch back on the next
    /// SetMangaFiltersIntensivity call.
    /// </summary>
    public void SetDreamworld(bool onDream, float dratio = 0)
    {
        onDreamworld = onDream;
        dreamworldRatio = dratio;
        if (onDreamworld)
        {
            PlayerFiltersManager.SetDreamworld(true, dreamworldRatio);
        }
    }

    /// <summary>
    /// Freezes the stage and session timers until EnterWaitInputGo or the first ExitWaitInputGo
    /// clears it.
    /// </summary>
    bool dumbStopTheCount;

    public void DumbQuestionStopTheCount()
    {
        dumbStopTheCount = true;
    }

    public bool IsOnDreamworld()
    {
        return onDreamworld;
    }

    /// <summary>
    /// While in the dreamworld, any non-zero intensity is replaced by the dreamworld filter. Zero
    /// still goes to the normal filters.
    /// </summary>
    void SetMangaFiltersIntensivity(float intensivity)
    {
        if (onDreamworld && intensivity != 0)
        {
            PlayerFiltersManager.SetDreamworld(true, dreamworldRatio);
        }
        else
        {
            PlayerFiltersManager.SetFiltersIntensity(intensivity);
        }
    }

    internal GameObject deathHolder;

    internal void AssignDeathHolder(GameObject g)
    {
        deathHolder = g;
    }

    /// <summary>
    /// Finish moves are unavailable during berserk or anime mode.
    /// </summary>
    internal bool IsPossibleFinishMove()
    {
        return (!onBerserkMode && !onAnimeMode);
    }

    private bool HasPlotArmor()
    {
        return PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.PlotArmor);
    }

    void UpdateComponents()
    {
        EnemyController.HighlightEnemies(transform.position, PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ScannerEnemy));
        Pickup.HighlightEnemies(transform.position, PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ScannerItems));
    }

    /// <summary>
    /// Not clamped, so it goes below zero during the grace period and can pass 1 if timeLeft
    /// exceeds the current max.
    /// </summary>
    public float GetRealHealthRatio()
    {
        return timeLeft / GetMaxTime();
    }
     
    /// <summary>
    /// With the ghost active, movement drops to 0.3 while near a ghosting enemy and is 1 otherwise.
    /// </summary>
    void UpdateMulletGhost()
    {
        if (!usingMulletGhost)
        {
            mudRatio = 1;
            return;
        }

        if (EnemyController.IsGhostingEnemy(transform.position))
        {
            mudRatio = 0.3f;
        }
        else
        {
            mudRatio = 1;
        }
    }

    /// <summary>
    /// The frost shot takes priority: when it applies, the first-shot message is hidden and the
    /// frost message is flagged instead. Hiding clears all four messages.
    /// </summary>
    void UpdatePerksHud(bool show = true)
    {
        if (show)
        {
            bool plotArmorOn = HasPlotArmor() && timeLeft < GameDataHelper.PLOT_ARMOR_TIME;
            InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.PlotArmor, plotArmorOn);

            bool kickAndShotOn = kickAndShootBonus;
            InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.KickShot, kickAndShotOn);

            bool frostOn = IsWeaponLoadedAndActive() && GetCurrentWeapon().CheckFrostShotCondition();
            bool firstShotOn = !frostOn && IsWeaponLoadedAndActive() && GetCurrentWeapon().CheckFirstShotCondition();

            InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.FirstShot, firstShotOn);

            if (frostOn)
            {
                FlagFrostShot();
            }
        }
        else
        {
            InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.PlotArmor, false);
            InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.KickShot, false);
            InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.FirstShot, false);
            InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.FrostShot, false);
        }
    }

    void UpdateAmmoWarning()
    {
        if (playerControl.NeedsAmmoWarning())
        {
            InstructionTexts.instance.ShowAmmoWarning();
        }

    }

    /// <summary>
    /// Enemies cannot target the player during the elevator ride.
    /// </summary>
    public override bool IsAvailableForHunt()
    {
        return base.IsAvailableForHunt() && !(state == st_elevator);
    }

    /// <summary>
    /// Detaches the player from its parent first, because DontDestroyOnLoad applies only to root
    /// objects. The flag makes the next scene's copy resurrect this instance.
    /// </summary>
    internal static void FlagLevelRetry()
    {
        instance.levelRetry = true;
        instance.transform.parent = null;
        DontDestroyOnLoad(instance.gameObject);
    }

    internal void Destroy()
    {
        Destroy(gameObject);
    }

    internal static void SetPositionAt(Vector3 position)
    {
        instance.SetPosition(position);
    }

    internal static bool IsOnElevator()
    {
        return instance.state == st_elevator;
    }



    void ExitFromTutDeathWindow()
    {

    }

    public void ShowTut3DeathsPopup()
    {
        InGameHud.instance.cutsceneSys.ShowCutscene("tutorial question a", ExitFromTutDeathWindow);
    }

    int numTut1Deaths;
    bool showedTut1DeathPopup;

    /// <summary>
    /// Ignored while unkillable, and a Desperate Samurai extra life can absorb the death. Otherwise
    /// it records stats and the persistent death count, resets upgrades and score data, clears the
    /// spawn positioning and marks the player dead.
    /// </summary>
    internal override void GetKilled(CharacterZero.DeathType killcode = CharacterZero.DeathType.standard)
    {
        if (!isKilleable)
        {
            return;
        }

        if (UseExtraLife())
        {
            return;
        }

        Debug.Log("-=Player Killed=-");

        if (!HasCheckpoint())
        {
            GameDataHelper.FlagAchievCount(3);
        }

        PlayerDataHelper.instance.RecordLevelTime(instance.totalStageTime, false);

        int deaths = CurrentSaveData.GetInt("PLAYER_DEATHS", 0);
        deaths += 1;
        CurrentSaveData.AddInt("PLAYER_DEATHS", deaths);

        PlayerDataHelper.instance.ResetNumEnemies();
        InGameHud.ShowDamageFlash(0.85f);

        MusicPlayer.instance.PlayDefeatMusic();

        if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Permadeath)
        {
            PlayerDataHelper.ResetDataOnPermadeathDeath();
        }

        PlayerDataHelper.instance.ResetUpgrades(false, false, true);

        if (SpeedrunTimerSys.OnFixedStagesMode() && !HasCheckpoint())
        {
            MMC.instance.SetRetryFixedLevelsData();
        }

        // Clearing this lets the next spawn point registered through IsAvailableToSpawnPoint
        // reposition the player.
        wasRessurrectedAndPositioned = false;
        savedPlayerSpawnPos = null;
        GetComponent<PlayerControl>().SetKilled();

        SetDead();
        ResetFmodParams(false);
        InGameHud.instance.ShowGameoverSign();
    }

    public int GetNumberOfPlayerDeaths()
    {
        return CurrentSaveData.GetInt("PLAYER_DEATHS", 0);
    }
    /// <summary>
    /// Needs the DesperateSamurai upgrade and a melee weapon. The upgrade is used up and the player
    /// is left with exactly 1 second: zero plus AddTime(1), whose flashbang check sees 0 + 1, which
    /// does not cross 3.
    /// </summary>
    private bool UseExtraLife()
    {
        if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.DesperateSamurai))
        {
            if (playerControl.IsCurrentWeaponMelee())
            {
                PlayerDataHelper.instance.AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.DesperateSamurai, false);
                SetTimeLeft(0);
                AddTime(1);

                Debug.Log("-=Desperate Samurai!=-");

                playerControl.InitDesperateSamurai();

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Starts a floor: records it as survived, greets the player after an elevator ride, resets the
    /// stage timer and the movement anchor, switches to waiting and shows the GO prompt. Outside
    /// tutorials it grants the hook pickup if that upgrade is owned.
    /// </summary>
    private void EnterWaitInputGo()
    {
        PlayerDataHelper.instance.SetLastSurvivedFloor(MMC.instance.GetCurrFloorNumber());

        if (state == st_elevator && wasOnElevatorFlag)
        {
            InGameHud.instance.ShowGoodluckSign(); //go!
            if (PlayerDataHelper.IsTalker())
            {
                JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.StartFloor);
            }
            wasOnElevatorFlag = false;
        }

        Debug.Log("kakat reallyready? " + (PlayerIsFullyREALLYReady()));

        if (PlayerIsFullyREALLYReady())
        {
            playerControl.FlagWeaponNewFloorIsIn();
        }

        // oldPos is the anchor UpdateWaitInputGo measures from to detect the first movement.
        instance.totalStageTime = 0;
        dumbStopTheCount = false;
        oldPos = transform.position;
        state = st_waitInputGO;
        SetBuildingAmbience(true);
        hudPhone.ShowWaitGO(true);

        if (MMC.instance.IsLevelTutorial())
        {
            return;
        }
        PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.Shuriken);
        if (!PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.M4Grenade) || !HasM4GrenadeEquip())
        { 
            HasM4GrenadeEquip();
        }
        // The GrablingHook upgrade grants the GrappleHook pickup at every floor start. AddPickup
        // ignores it if one is already held.
        if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.GrablingHook))
        {
            instance.CollectPickup(Pickup.PickupType.GrappleHook);
        }
    }

    private bool HasM4GrenadeEquip()
    {
        return false;
    }

    internal bool isEquippedWithAmercaRifle;
    private bool IsEquippedWithM4RifleAndGrenadeLauncher()
    {
        isEquippedWithAmercaRifle = playerControl.IsPlayerArmedWithM4RifleAndGrenadeLauncher();
        return isEquippedWithAmercaRifle;
    }

    /// <summary>
    /// Drops any pending weapon. With the advanced keeper upgrade (not endless, no checkpoint),
    /// this component and PlayerControl are disabled while the cards cutscene plays. Otherwise the
    /// keeper continues immediately.
    /// </summary>
    private void GetLastCards()
    {
        weaponIndexAfterLoading = -1; //total vanilla weapon

        if (!MadMulletCopTM.IsEndlessGame() && PlayerDataHelper.instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.UpgradeKeeperAdvanced) && !HasCheckpoint())
        {
            Debug.Log("-= show advanced upgrade keeper =-");
            InGameHud.instance.cutsceneSys.ShowCutscene("Cards Screen Keeper");
            //keeper gives back his upgrade cards at the end, letting the player select it
            enabled = false;
            playerControl.enabled = false;
        }
        else
        {
            Debug.Log("-= show simple upgrade keeper =-");
            ContinueWeaponKeeper();
        }
    }

    /// <summary>
    /// Restores the last cards, equips the kept weapon or the default one, re-enables this
    /// component and PlayerControl (which GetLastCards may have disabled), then starts play.
    /// </summary>
    public void ContinueWeaponKeeper()
    {
        Debug.Log("-= Continue Wep Keeper =-");

        PlayerDataHelper.instance.GetLastCardsAfterRetry();

        Debug.Log("Retry wep index: " + weaponIndexAfterLoading);
        if (weaponIndexAfterLoading != -1)
        {
            ForceSelectWeapon(weaponIndexAfterLoading);
            PlayerDataHelper.instance.AddFirstCardWeaponByIndex(weaponIndexAfterLoading);
        }
        else
        {
            PlayerDataHelper.instance.ResetWeaponIndex(-1);
            playerControl.SelectWeaponByIndex(playerControl.GetDefaultWeaponIndex(), false);
            PlayerDataHelper.instance.AddFirstCardWeaponByIndex(playerControl.GetDefaultWeaponIndex());
        }

        enabled = true;
        playerControl.enabled = true;
        PlayerFinalKickstartGo();
    }

    /// <summary>
    /// Leaves waiting after moving more than 0.75 units horizontally or firing, both only while
    /// attacks are unlocked, or after a jump at any time.
    /// </summary>
    private void UpdateWaitInputGo()
    {
        Vector2 a = new Vector2(transform.position.x, transform.position.z);
        Vector2 b = new Vector2(oldPos.x, oldPos.z);
        firstGameplayUnlock = true;
        if (!attacksLocked && (Vector2.Distance(a, b) > 0.75f || PlayerInput.player.GetFireTrigger()) || PlayerInput.player.JumpWasPressed())
        {
            ExitWaitInputGo();
        }
    }

    public void JustEnterGameplayMode()
    {
        hudPhone.ShowWaitGO(false);
        state = st_gameplay;
        Debug.Log("<color=cyan>-=Gameplay state=-</color>");
        MadMulletCopTM.DisableTabScreen(false);
    }

    /// <summary>
    /// The first exit after waiting starts the stage music fresh and zeroes the stage timer. A
    /// later exit resumes the music only if not already in gameplay.
    /// </summary>
    private void ExitWaitInputGo()
    {
        if (isKilleable && firstGameplayUnlock)
        {
            MMC.PlayStageMusic(false);
            firstGameplayUnlock = false;

            instance.totalStageTime = 0;
            dumbStopTheCount = false;
        }
        else
        {
            if (state != st_gameplay)
            {
                MMC.PlayStageMusic(true);
            }
        }
        
        JustEnterGameplayMode();

        StreamerScreen.ExitRestScreen();
    }

    /// <summary>
    /// Damage pipeline. Difficulty, mode and upgrade rules scale or cancel the hit in order, then
    /// it is subtracted from timeLeft with feedback. It returns false when nothing is taken, and
    /// also true for the acid-cure path.
    /// </summary>
    public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
    {


        if (pseudoInvencible)
        {
            damageValue = 0;
        }


        // Insane difficulty adds 1 to any hit of at least 1, so 2 becomes 3, while fractional hits
        // pass unchanged.
        if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Insane)
        {
            if (damageValue >= 1)
            {
                damageValue++;
            }
        }

        // Blocked hits of the standard type still show a reflect effect, removed after five
        // seconds, and a small shake.
        if (isInvincible || !isKilleable)
        {
            if (damageType == DamageType.Standard)
            {
                GameObject fx = Instantiate(reflectBulletEffect, contactPoint, transform.rotation) as GameObject;
                Destroy(fx, 5);
                fx.transform.LookAt(contactPoint - hitDirection * 8);
                PlayerCameraControl.instance.SetScreenShake(0.1f);
            }
            return false;
        }

        if (!IsAlive())
        {
            return false;
        }

        // In car mode, hits are ignored once the car is not alive and well, and otherwise scaled
        // by the car's armor ratio.
        if (carMode)
        {
            if (!PlayerCar.IsAliveAndWell())
            {
                return false;
            }
            else
            {
                damageValue *= PlayerCar.instance.GetArmorRatio();
            }
        }

        // A hit while waiting starts gameplay before it is applied, while a hit in the elevator is
        // ignored.
        if (state == st_waitInputGO)
        {
            ExitWaitInputGo();// we need to accept damage on first time starting fight
        }
        else if (state == st_elevator)
        {
            return false;
        }

        // With decreased damage, any hit smaller than max time is cut to 1%, so 5 becomes 0.05.
        // Hits as large as the max time, such as instakills, pass at full size.
        if (GameDataHelper.i.damageOnPlayerDecreased)
        {
            if (damageValue < GetMaxTime())
            {
                damageValue *= 0.01f;
            }
        }

        if (GameDataHelper.i.HalfDamageDifficultyCondition())
        {
            damageValue *= 0.5f;
        }

        // On boss levels, Challenge difficulty takes 1.5 times damage. Otherwise damage is doubled
        // when DoubleDamageCondition holds.
        if (MMC.IsOnBossLevel())
        {
            if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Challenge)
            {
                damageValue *= 1.5f;
            }
            else if (GameDataHelper.i.DoubleDamageCondition())
            {
                damageValue *= 2;
            }
        }

        // Falls and hits over 66 end berserk, anime and crouch first. Clearing the crouch means
        // the Bulldozer check below no longer absorbs such a hit.
        if (damageType == DamageType.Fall ||
           damageValue > 66f)
        {
            if (onBerserkMode)
            {
                ExitBerserkMode();
            }

            if (onAnimeMode)
            {
                ExitAnimeMode();
            }

            if (onSimpleCrouchState)
            {
                ClearSecondaryPickup();
            }
        }

        // Crouching behind a Bulldozer absorbs every remaining hit.
        if (IsHoldingABulldozer())
        {
            return false;
        }

        // MetalArmor cancels non-environmental hits once health is 3 or less. Since health follows
        // the countdown, this keeps the last seconds from being taken by those hits.
        if (damageType != DamageType.Fall &&
            damageType != DamageType.Acid &&
            damageType != DamageType.Fire)
        {
            if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.MetalArmor))
            {
                if (healthCurrent <= 3)
                {
                    //show on hud
                    InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.MetalArmor, 1);
                    return false;
                }
            }
        }

        // Sword deflect needs a sword, the upgrade, a hit type other than push, shock, fall or
        // acid, a hit direction facing the camera (negative dot) and the weapon's deflect window.
        // The whole hit is cancelled and scored.
        if (IsUsingASword() &&
            PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.SwordDeflect) &&
            damageType != DamageType.Push &&
           damageType != DamageType.Shock &&
            damageType != DamageType.Fall &&
            damageType != DamageType.Acid &&
           Vector3.Dot(hitDirection.normalized, PlayerCameraControl.instance.transform.forward) < 0 && playerControl.GetCurrentWeapon().IsOnDeflectWindow())
        {
            playerControl.PlaySwordDeflectAnimation(contactPoint, hitDirection);
            PlayerSoundHelper.PlayPlayerSound(PlayerSoundHelper.instance.soundSwordDeflect);
            PlayerCameraControl.AddScreenShake(2f);
            ScoreSystem.GrantScore(ScoreSystem.ScoreType.BulletDeflect, PlayerCameraControl.GetScorePos());

            //show on hud
            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.BulletDeflect, 1);
            MessageLive ml = MessageLiveSystem.ShowWarningMessageOnWorld(StringMap.getText("WARN_SWORD_DEFLECTED"), PlayerCameraControl.instance.transform.position + PlayerCameraControl.instance.transform.forward * 4, Color.red, true);
            if (ml)
            {
                ml.avoidWorldPosUpdate = true;
            }
            return false;
        }

        // SafeSpace halves melee and push hits smaller than the standard max time.
        if (damageValue < GetStandardMaxTime())
        {
            if (damageType == DamageType.Melee || damageType == DamageType.Push)
            {
                if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.SafeSpace))
                {
                    damageValue *= 0.5f;
                    //show on hud
                    InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.SafeSpace, 1);
                }
            }
        }

        if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Permadeath)
        {
            damageValue *= GameDataHelper.i.damageBoostPermadeath;
        }
        else if(MadMulletCopTM.IsHardMode())
        {
            damageValue *= GameDataHelper.i.damageBoostHard;
        }

        PlayerCameraControl.instance.ShowDamageGlow();

        // With AcidCure, acid deals nothing and only trims timeLeft down to the max. It still
        // returns true.
        if (damageType == DamageType.Acid && PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.AcidCure))
        {
            PlayerBloodOnScreen.I.NewAcid();
            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.Acid, 1);
            if (timeLeft > GetMaxTime())
            {
                SetTimeLeft(GetMaxTime());
            }
            return true;
        }
        else if (damageType == DamageType.Fire)
        {
            // Fire shows its effect first, then LavaBoots cancels the hit entirely.
            PlayerBloodOnScreen.I.ShowFireEffect();

            if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.LavaBoots))
            {
                InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.LavaBoots, 1);
                return false;
            }
            AudioManager.instance.PlayAudio("event:/SFX/SFX_Gameplay/sfx_gp_player/sfx_gp_char_hit_lava", gameObject);
        }

        // Index 0 is used when the contact lies roughly straight ahead, meaning the dot of the
        // player's backward vector with the direction from contact to player is at least 0.7.
        // Otherwise the sign of the dot with transform.right chooses between 1 and 2.
        Vector3 forward = -transform.forward;
        Vector3 pointPlayer = (transform.position - contactPoint).normalized;
        float dotTestA = Vector3.Dot(forward, pointPlayer);
        float dotTestB = Vector3.Dot(transform.right, pointPlayer);

        int dirDamageIndex = 0; //0 = front, 1 = right, 2 = left

        if (dotTestA < 0.7f)
        {
            if (dotTestB > 0)
            {
                dirDamageIndex = 1;
            }
            else
            {
                dirDamageIndex = 2;
            }
        }
        // The countdown is reduced even in car mode, where the car takes the same damage as well.
        timeLeft -= damageValue;
        if (carMode)
        {
            PlayerCar.instance.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
        }
        else
        {
            PlayerBloodOnScreen.I.NewBlood();

            if(damageType == DamageType.Acid || damageType == DamageType.Fire)
            {
                if(PlayerDataHelper.IsTalkerMax())
                {
                    JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.AcidAndLava);
                }
                else
                {
                    JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.Damage);
                }
            }
            else
            {
                JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.Damage);
            }
            
        }

        if (attacker != null)
        {
            InGameHud.instance.damageIndicator.ShowDamageDirection(damageValue, attacker);
        }
        else
        {
            InGameHud.instance.damageIndicator.ShowDamageDirection(damageValue, hitDirection);
        }
        HudPhone.SetDamageFace(dirDamageIndex);

        // Shake grows with damage up to 10: 1 + damage × 0.125. For example, 4 gives 1.5 and
        // anything from 10 upward gives 2.25.
        float shakeAmplitude = Mathf.Clamp(damageValue, 0, 10);
        shakeAmplitude = 1 + shakeAmplitude * 0.125f;

        if (GameDataHelper.i.screenShakeOnPlayerDamage)
        {
            PlayerCameraControl.AddScreenShake(shakeAmplitude);
        }
        else
        {
            PlayerCameraControl.AddFakeScreenShake(shakeAmplitude);
        }
        if (damageType == DamageType.Shock)
        {
            PlayerCameraControl.instance.ShowShockEffect();
        }
        else if (damageType == DamageType.Acid)
        {
            PlayerBloodOnScreen.I.NewAcid();
            AudioManager.instance.PlayAudio("event:/SFX/SFX_Gameplay/sfx_gp_player/sfx_gp_char_hit_acid", gameObject);
        }
        else if (damageType == DamageType.ShockLight)
        {
            PlayerCameraControl.instance.ShowShockEffectWithoutHud();
        }

        InGameHud.ShowDamageFlash(0.85f);
        playerControl.PlayerWasDamaged();

        // Push hits also shove the player along the hit direction with a force of 8.
        if (damageType == DamageType.Push)
        {
            AddForceVector(hitDirection * 8f);
        }

        // NinjaDemon is lost on the first hit taken and comes back only with the next
        // PlayerFinalKickstartGo.
        if (isNinjaDemon)
        {
            isNinjaDemon = false;
        }

        return true;
    }

    internal void WeaponEquipStart()
    {
        HasM4GrenadeEquip();
    }

    /// <summary>
    /// Returns the live list rather than a copy, so callers that modify it change the queue itself.
    /// </summary>
    internal List<Pickup.PickupType> GetPickupsToShowOnPhone()
    {
        return pickups;
    }

    public bool IsFatalityPickup(Pickup.PickupType pk)
    {
        return pickupdata.IsFatality(pk);
    }


    public bool HasFatalityPickup()
    {
        foreach (Pickup.PickupType pk in pickups)
        {
            if (IsFatalityPickup(pk))
            {
                return true;
            }
        }

        return false;
    }

    public void RemoveFatalityPickups()
    {
        for (int i = pickups.Count - 1; i >= 0; i--)
        {
            if (IsFatalityPickup(pickups[i]))
            {
                pickups.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Returns the front pickup only if it is a fatality type. A fatality pickup further back in
    /// the queue still yields Nothing.
    /// </summary>
    internal Pickup.PickupType GetFatalityPickup(bool removeIt = false)
    {
        if (pickups.Count == 0)
        {
            return Pickup.PickupType.Nothing;
        }

        if (!pickupdata.IsFatality(GetCurrentPickup()))
        {
            return Pickup.PickupType.Nothing;
        }

        Pickup.PickupType pickup = GetCurrentPickup();

        if (removeIt)
        {
            RemoveFirstPickup();

        }

        return pickup;
    }

    /// <summary>
    /// The queue must not be empty, because List.RemoveAt(0) on an empty list throws.
    /// </summary>
    private void RemoveFirstPickup(bool showCardAnimation = true)
    {
        if(showCardAnimation)
        { 
            HudPhone.instance.hudCardShow.UseFirstCard();
        }
        pickups.RemoveAt(0);
        RefreshPickupDisplayOnPhone();
    }

    public bool IsUsingASword()
    {
        return playerControl.IsUsingASword();
    }

    public bool IsUsingSniper()
    {
        return playerControl.IsUsingSniper();
    }

    public bool IsUsingBulletLeadType()
    {
        return playerControl.IsUsingBulletLeadType();
    }

    internal static bool IsMainPlayer(GameObject gameObject)
    {
        return instance && instance.gameObject == gameObject;
    }

    internal static void ReachedElevator(ElevatorBox elevatorBox)
    {
        instance.EnterElevatorMode(elevatorBox);
    }

    /// <summary>
    /// Clears only the vertical part of the force, keeping horizontal push.
    /// </summary>
    internal void ResetGravity()
    {
        Vector3 fv = GetForceVector();
        fv.y = 0;
        SetForceVector(fv);
    }

    /// <summary>
    /// Also resets PlayerControl's state, so base momentum and control effects stop together.
    /// </summary>
    internal override void ResetMomentum()
    {
        base.ResetMomentum();

        playerControl.ResetStuff();
    }


    /// <summary>
    /// Leaves the building ambience, unblocks pickup collection and drops every held pickup before
    /// the chapter screen shows.
    /// </summary>
    public void ChapterCompleteScreenEntered()
    {
        SetBuildingAmbience(false);
        pickupCollectBlocked = false;
        ResetPickups();
        MadMulletCopTM.SetChapterCompleteScreen(true);
    }

    /// <summary>
    /// Freezes the player the same way an elevator does, records the floor time and shows the
    /// chapter complete cutscene.
    /// </summary>
    public void ForceEndOfChapter()
    {
        SetBuildingAmbience(false);
        PlayerCameraControl.instance.LockCameraMovement(true);
        ForceShowWeapon(false);
        LockMovement(true);
        EnableControlComponent(false);
        EnableCharacterController(false);
        PlayerDataHelper.instance.RecordLevelTime(instance.totalStageTime, false);
        InGameHud.instance.cutsceneSys.ShowCutscene("Chapter Complete Screen");
    }

    /// <summary>
    /// Keeps the object across the load and marks pure loading, so the next scene's copy resurrects
    /// this instance at its spawn.
    /// </summary>
    public void ChapterCompleteScreenCompleted()
    {
        DontDestroyOnLoad(gameObject);
        SetPureLoadingFlag();
        statePureLoad = 0;
        transform.parent = null;
        MMC.SetTutorialLevelNext();

        MMC.instance.FlagChapterComplete();
        MMC.LoadLevel();

        MadMulletCopTM.SetChapterCompleteScreen(false);
    }

    public void SetPureLoadingFlag()
    {
        state = st_pureloading;
    }

    ElevatorBox currentElevator;
    float elevatorTime;

    bool skipShopEndlessIntro;

    /// <summary>
    /// Re-entering while already in an elevator is ignored. The method records floor time (zeroed
    /// first in offline endless), ends timed modes, uses up the key, and resets upgrades at
    /// checkpoint or skip elevators or asks for a save otherwise. It then freezes the player and
    /// starts sub-state 0.
    /// </summary>
    private void EnterElevatorMode(ElevatorBox elevatorBox)
    {

        newWeaponEquippedAfterShop = false;

        Debug.Log("Player reached elevator " + elevatorBox + " currentState is elevator: " + (state == st_elevator));
        if (state == st_elevator)
        {
            return;
        }

        if (MMC.instance.IsLevelTutorial() && MMC.GetCurrentChapterIndex() == 0)
        {
            GameDataHelper.FlagAchievCount(2);
        }

        skipShopEndlessIntro = false;
        if (MadMulletCopTM.IsEndlessGame() && OnOfflineMode())
        {
            instance.totalStageTime = 0;
        }

        PlayerDataHelper.instance.RecordLevelTime(instance.totalStageTime, false);
        ResetPropertiesOnLevelEnd();

        if (onBerserkMode)
        {
            ExitBerserkMode();
        }

        if (onAnimeMode)
        {
            ExitAnimeMode();
        }

        if (isKilleable)
        {
            MusicPlayer.instance.PlayElevatorMusic();
        }
        UsedElevatorKey();

        if (elevatorBox.isCheckpointElevator)
        {
            Debug.Log("entering checkpoint elevator");
            InGameHud.instance.ShowCheckpointSign();
            PlayerDataHelper.instance.ResetUpgrades(true, true, true);
        }
        else if (elevatorBox.isChapterSkipElevator)
        {
            Debug.Log("entering checkpoint elevator");
            InGameHud.instance.ShowCheckpointSign();
            PlayerDataHelper.instance.ResetUpgrades(true, true, true);
        }
        else
        {
            MMC.instance.CheckIfSaveNeeded();
            InGameHud.instance.ShowCongratulationsSign();
        }


        StreamerScreen.ShowElevatorScreen();

        currentElevator = elevatorBox;
        state = st_elevator;
        wasOnElevatorFlag = true;
        SetBuildingAmbience(false);
        elevatorTime = 0;
        PlayerCameraControl.instance.LockCameraMovement(true);
        ForceShowWeapon(false);
        LockMovement(true);
        EnableControlComponent(false);
        stateElevator = 0;
        EnableCharacterController(false);
        reachedElevatorPos = false;
        EnableOfflineMode(false);
    }

    /// <summary>
    /// Detaches both the elevator and the player, snaps to the stop point, restores control and
    /// starts play. ExitElevatorMode then raises EnteredNewStage and asks the elevator to stop
    /// persisting across loads.
    /// </summary>
    private void ExitElevatorMode()
    {
        currentElevator.transform.parent = null;
        transform.parent = null;

        Debug.Log("exit elevator mode!");

        transform.rotation = currentElevator.playerStopPointRef.rotation;

        Vector3 stopPoint = currentElevator.playerStopPointRef.position;

        SetPosition(stopPoint);
        GetComponent<PlayerControl>().SetYLookRotationFrom(currentElevator.playerStopPointRef);

        ResetMomentum();

        elevatorTime = 0;
        EnableControlComponent(true);
        PlayerCameraControl.instance.LockCameraMovement(false);
        LockMovement(false);

        PlayerFinalKickstartGo();

        if (EnteredNewStage != null)
        {
            EnteredNewStage.Invoke();
        }

        if(currentElevator)
        {
            currentElevator.DestroyOnLoadFalse(); //incase it's not going to be destroyed
        }
        
    }

    void EnableControlComponent(bool enableIt)
    {
        playerControl.enabled = enableIt;
    }

    /// <summary>
    /// True only during elevator sub-states 2 and 3.
    /// </summary>
    public bool ShopCondition()
    {
        if (IsOnElevator())
        {
            if (stateElevator == 3 || stateElevator == 2)
            {
                return true;
            }
        }
        return false;
    }

    bool reachedElevatorPos;

    bool lockPlayerOnKillBossCam;

    private void UpdatePureLoad()
    {
    }

    /// <summary>
    /// Restores control, raises EnteredNewStage and clears the fade. The disable-then-enable pair
    /// makes EnablePlayerObject(true) run LateInitPlayer as the final step.
    /// </summary>
    private void ExitPureLoad()
    {
        Debug.Log("exit pureload mode!");

        ResetMomentum();

        EnableControlComponent(true);
        PlayerCameraControl.instance.LockCameraMovement(false);
        LockMovement(false);


        if (EnteredNewStage != null)
        {
            EnteredNewStage.Invoke();
        }

        EnableCharacterController(true);
        EnablePlayerObject(false);
        InGameHud.instance.fadeControl.SetFade(false, null, true);

        EnablePlayerObject(true);
    }

    bool shopExitFlagged;

    bool isPlayingElevatorSound;

    public void ShowNewChapterTitle()
    {
        InGameHud.instance.cutsceneSys.ShowCutscene("NewChapterTitle", ChapterTitleComplete);
        InGameHud.instance.cutsceneSys.ShowOnTop();
    }

    /// <summary>
    /// By default the player is frozen and invincible for the cutscene, and AfterKillBossCam
    /// releases them.
    /// </summary>
    public void ShowBossKillCam(bool lockPlayer = true)
    {
        InGameHud.instance.cutsceneSys.ShowCutscene("KILL BOSS CAM", AfterKillBossCam);
        InGameHud.instance.cutsceneSys.ShowOnTop();

        lockPlayerOnKillBossCam = lockPlayer;
        if (lockPlayerOnKillBossCam)
        {
            LockMovement(true);
            SetInvencibility(true);
        }
    }

    private void AfterKillBossCam()
    {
        Debug.Log("Disable lock player!");
        if (lockPlayerOnKillBossCam)
        {
            LockMovement(false);
            lockPlayerOnKillBossCam = false;
            SetInvencibility(false);
        }
    }

    public void ShowNewChapterUpgrades()
    {
        InGameHud.instance.cutsceneSys.ShowCutscene("Cards Screen CUT");
        InGameHud.instance.cutsceneSys.ShowOnTop();
    }

    private void ChapterTitleComplete()
    {
        Debug.Log("ChapterTitleComplete!!!");
    }

    /// <summary>
    /// Outside leisure mode health is held full every frame it is called, which covers the
    /// elevator, waiting and loading states.
    /// </summary>
    private void UpdateElevatorHealth()
    {
        if (!MadMulletCopTM.IsLeisureMode())
        {
            SetFullLife();
        }
    }


    /// <summary>
    /// Eases the player toward the stop point at three times frame time per frame and steps the
    /// sub-states: ambience after 0.7 s, a cutscene wait, the shop after 3 s, then loading and
    /// leaving.
    /// </summary>
    void UpdateElevator()
    {
        if (currentElevator)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, currentElevator.playerStopPointRef.rotation, Time.deltaTime * 3);
            
            Vector3 p = currentElevator.playerStopPointRef.position;

            SetPosition(Vector3.Lerp(transform.position, p, Time.deltaTime * 3));
        }
        else
        {
            Debug.Log("no current elevator anymore");
        }

        PlayerCameraControl.instance.SetWalking(0, 0, 0);
        elevatorTime += Time.deltaTime;

        if (stateElevator == 0)
        {
            if (elevatorTime > 0.7f)
            {
                playerSoundHelper.PlayElevatorAmbience(true);
                isPlayingElevatorSound = true;
                stateElevator = 1;
            }
        }
        else if (stateElevator == 1)
        {
            if (cutscenesToGo.Count <= 0)
            {
                elevatorTime = 0;
                stateElevator = 2;
            }
        }
        else if (stateElevator == 2)
        {
            HudPhone.FlagSecondHandOff();

            if (elevatorTime > 3)
            {
                // In endless weapon roulette the pending weapon is random. Index 5 is replaced by
                // 9 with upgrade 0, and the pair is encoded as a two-digit string for the string
                // overload.
                if (MadMulletCopTM.IsEndlessGame() && MadMulletCopTM.IsEndessWeaponRoulette())
                {
                    int wepIndex = Random.Random(0, 9);
                    int wepUpgradeIndex = Random.Random(0, 3);
                    if (wepIndex == 5)
                    {
                        wepIndex = 9;
                        wepUpgradeIndex = 0;
                    }
                    SetWeaponToBeEquippedAfterLoading(wepIndex + "" + wepUpgradeIndex);
                }

                if (skipShopEndlessIntro)
                {
                    elevatorTime = 0;
                    stateElevator = 3;
                    shopExitFlagged = false;
                }
                else if (currentElevator.isCheckpointElevator || currentElevator.isChapterSkipElevator)
                {
                    // Checkpoint and skip elevators do not open the shop here. They move on only
                    // when a shop is already active.
                    if (InGameHud.IsShopActive())
                    {
                        elevatorTime = 0;
                        stateElevator = 3;
                        shopExitFlagged = false;
                    }
                }
                else
                {
                    InGameHud.instance.ShowShop(true);
                    elevatorTime = 0;
                    stateElevator = 3;
                    shopExitFlagged = false;
                }
            }
        }
        else if (stateElevator == 3)
        {
            HudPhone.FlagSecondHandOff();

            // For normal elevators the timer is held at zero while the shop is open, so leaving
            // cannot begin until it closes.
            if (!IsOnCheckpoint() && InGameHud.IsShopActive())
            {
                elevatorTime = 0;
                return;
            }

            UpdateElevatorHealth();
            hudPhone.SetTimeLeft(timeLeft, true);

            // Runs once per ride: the after-shop screen, the chapter flag for skip elevators,
            // clearing unused weapon data for the weapon that will be kept, and loading the next
            // level.
            if (!shopExitFlagged)
            {
                StreamerScreen.ShowAftershopScreen();
                shopExitFlagged = true;

                if (currentElevator.isChapterSkipElevator)
                {
                    MMC.SetTutorialLevelNext();
                    MMC.instance.FlagChapterComplete();
                }


                if (equipWeaponAfterLoading)
                {
                    PlayerDataHelper.instance.ClearUnusedWeaponsData(weaponIndexAfterLoading, PlayerDataHelper.instance.GetWeaponUpgradeIndex(weaponIndexAfterLoading));
                }
                else
                {
                    PlayerDataHelper.instance.ClearUnusedWeaponsData(playerControl.GetSelectedWeaponIndex(), PlayerDataHelper.instance.GetWeaponUpgradeIndex(playerControl.GetSelectedWeaponIndex()));
                }

                MMC.LoadNextCurrentLevel(true);


                currentElevator.UpdateFloorIndicators();
            }

            // Panel sprite index comes from the elapsed seconds rounded up and kept in 1..4. For
            // example, 0.2 s gives 1 and 3.5 s gives 4.
            int timerInt = Mathf.CeilToInt(elevatorTime);
            timerInt = Mathf.Clamp(timerInt, 1, 4);

            elevatorTime += Time.deltaTime;

            currentElevator.ShowPanelScreenSprite((timerInt));

            transform.rotation = currentElevator.playerStopPointRef.rotation;
            Vector3 stopPoint = currentElevator.playerStopPointRef.position;
            SetPosition(stopPoint);

            // Once loading is done, kick-only endless hides all weapons. Otherwise the pending
            // weapon is equipped once, or the current one is shown without duplicating it.
            if (!MMC.IsLoading())
            {
                if (MadMulletCopTM.IsEndessKickOnly())
                {
                    SetKickOnlyMode();
                }
                else
                {
                    if (equipWeaponAfterLoading)
                    {
                        SaySomethingAboutYourWeapon(weaponIndexAfterLoading);
                        ForceSelectWeapon(weaponIndexAfterLoading);
                        equipWeaponAfterLoading = false;
                    }
                    else
                    {
                        ForceShowWeapon(true, true);
                    }
                }

            }

            if (!MMC.IsLoading() && isPlayingElevatorSound)
            {
                isPlayingElevatorSound = false;
                playerSoundHelper.PlayElevatorAmbience(false);
            }

            // The ride ends after four seconds, once loading is done and no elevator lock is set.
            // The shop sequence is reset before play resumes.
            if (elevatorTime > 4 && !MMC.IsLoading() && !ElevatorBox.elevatorLocked)
            {
                if (equipWeaponAfterLoading)
                {
                    ForceSelectWeapon(weaponIndexAfterLoading);
                    equipWeaponAfterLoading = false;
                }
                else
                {
                    ForceShowWeapon(true, true);
                }
                stateElevator = 4;
                currentElevator.isEndLevel = false;
                playerShopState = PlayerShopState.Initial;
                ExitElevatorMode();
            }
        }
    }

    /// <summary>
    /// Selects index -1 directly on PlayerControl, bypassing the negative guard in
    /// ForceSelectWeapon, so that no weapon is selected.
    /// </summary>
    public void SetKickOnlyMode()
    {
        instance.GetComponent<PlayerControl>().ForceHideWeaponsInstantly(false);
        playerControl.ForceSelectWeapon(-1);
        Debug.Log("-=Kick Only Mode Set=-");
    }

    private void SaySomethingAboutYourWeapon(int i)
    {
    }

    private void ElevatorCutscenesCompleted()
    {
        MMC.UnloadCurrentLevel();
    }

    internal static void FlagEnemyKilled(float bonusGranted)
    {
        if (instance)
        {
            instance.GetKillHealthBonus(bonusGranted);
            HudPhone.ShowHeathGain();
        }
    }

    /// <summary>
    /// Negative bonuses are ignored. A negative countdown is first raised to 0, so a kill at -1
    /// with a bonus of 2 leaves 2 s rather than 1. The result is capped at max. The flashbang check
    /// sees the value from before that raise.
    /// </summary>
    private void GetKillHealthBonus(float bonusGranted)
    {
        if (bonusGranted < 0)
        {
            return;
        }

        DoFlashbangCheck(bonusGranted);
        if (timeLeft < 0)
        {
            SetTimeLeft(0);
        }
        timeLeft += bonusGranted;
        if (timeLeft > GetMaxTime())
        {
            SetTimeLeft(GetMaxTime());
        }
    }

    /// <summary>
    /// Fires only when the countdown climbs from below 3 s to above 3 s with the Flashbang upgrade,
    /// for example from 2 to 4.
    /// </summary>
    private void DoFlashbangCheck(float bonusGranted)
    {
        if (timeLeft < 3)
        {
            if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.Flashbang))
            {
                if (timeLeft + bonusGranted > 3)
                {
                    BlastFlashbang();
                }
            }
        }
    }

    internal VentEntrance GetNearbyVent()
    {
        return nearbyVent;
    }

    float lastKillTimer;

    int multiKillCounter;

    /// <summary>
    /// Kills on targets that do not grant multikills are ignored entirely, base call included. Each
    /// counted kill restarts the window, and every kill after the first grants a multikill score of
    /// count - 1.
    /// </summary>
    internal override void KillMadeOn(CharacterZero attackable)
    {
        if (!attackable.grantsMultiKill)
        {
            return;
        }
        base.KillMadeOn(attackable);
        multiKillCounter++;
        lastKillTimer = GameDataHelper.i.timeBetweenMultikills;

        Vector3 posScore = attackable.transform.position + Vector3.up;

        if (multiKillCounter > 1)
        {
            int multiInt = multiKillCounter - 1;
            ScoreSystem.GrantMultikillScore(posScore, multiInt);
        }

        if (carMode)
        {
            PlayerCar.instance.PlayCheer();
        }
    }

    /// <summary>
    /// The combo bar shows the window left as a 0..1 fraction. It is forced to 0 outside standard
    /// mode, in sniper lock, or when that static flag is set.
    /// </summary>
    void UpdateMultiKillCounter()
    {
        lastKillTimer -= Time.deltaTime;

        if (lastKillTimer < 0)
        {
            multiKillCounter = 0;
        }

        float iconTimerIndicator = lastKillTimer / GameDataHelper.i.timeBetweenMultikills;
        if (!IsOnStandardMode())
        {
            iconTimerIndicator = 0;
        }
        if (OnSniperLockMode())
        {
            iconTimerIndicator = 0;
        }
        if (MadMulletCopTM.HiStreetBackGuyNiceToMeetYa)
        {
            iconTimerIndicator = 0;
        }
        
        InGameHud.ShowComboMultiBar(iconTimerIndicator);
    }

    public bool IsOnFatalityMode()
    {
        return onFatalityMode;
    }

    /// <summary>
    /// The timer advances at four times frame time, so the intro lasts at most 0.25 s. It ends
    /// sooner when within 0.55 units of the victim, and exits at once if the victim is gone.
    /// </summary>
    private void UpdateFatalityZoom()
    {
        fatalityZoomTimer += Time.deltaTime * 4;
        if (!currentFatalityVictim)
        {
            Debug.Log("Rare occasion where the target's null during finish-mode zoom/intro");
            ExitFatalityMode();
            return;
        }

        if ((GetFatalityPos() - transform.position).magnitude < 0.55f || fatalityZoomTimer > 1)
        {
            isOnFatalityIntro = false;
            InitFatalityAtOnce();
        }
        else
        {
            SetPositionAt(Vector3.Lerp(transform.position, GetFatalityPos(), Time.deltaTime * 5));
        }
    }

    bool itemlessFatality;

    /// <summary>
    /// A finish is itemless when no fatality pickup is held anywhere in the queue. The method
    /// freezes the player, makes both sides invincible, starts the zoom intro and takes the
    /// victim's weapon drop index for the roulette.
    /// </summary>
    internal void InitFatalityMode(EnemyController nearbyFella, bool fatalityStopAfterHit = false)
    {
        itemlessFatality = !HasFatalityPickup();
        Debug.Log("Init Finish mode on: " + nearbyFella);
        this.fatalityStopAfterHit = fatalityStopAfterHit;
        if (!itemlessFatality)
        {
            ForceShowWeapon(false);
        }
        currentFatalityVictim = nearbyFella;
        currentFatalityVictim.FlagFatalityMade();
        isOnFatalityIntro = true;
        fatalityZoomTimer = 0;
        SetInvencibility(true);
        nearbyFella.character.SetInvencibility(true);
        LockMovement(true);
        EnableCharacterController(false);
        onFatalityMode = true;
        weaponDropIndex = nearbyFella.character.weaponDropIndex; //wont be called 2x, not even with another target
    }

    /// <summary>
    /// Checks for a ceiling within 0.7 units above the victim and lowers the point by the gap. For
    /// example, a hit at 0.5 lowers it by 0.2.
    /// </summary>
    private Vector3 GetFatalityPos()
    {
        Vector3 p = currentFatalityVictim.transform.position;
        RaycastHit rh;
        float heightValue = 0.7f;
        if (Physics.Raycast(p, Vector3.up, out rh, heightValue, (int)LayerData.instance.defaultMask))
        {
            p.y -= heightValue - rh.distance;
        }
        return p;
    }

    /// <summary>
    /// Places the player 1.5 units back from the victim toward the player horizontally. A wall
    /// within one unit in that direction moves the player to 0.25 toward it, or, when the wall is
    /// nearer than 0.25, to a negative offset on the other side of the victim, for example -0.15
    /// for a wall at 0.1.
    /// </summary>
    internal Vector3 GetFatalityFinalPos(EnemyController currentFatalityVictim)
    {
        Vector3 pEnem = currentFatalityVictim.character.GetCenterPos();
        Vector3 p = pEnem;
        RaycastHit rh;
        float heightValue = 0.7f;
        if (Physics.Raycast(p, Vector3.up, out rh, heightValue, (int)LayerData.instance.defaultMask))
        {
            p.y -= heightValue - rh.distance;
        }
        Vector3 dir = p - transform.position;
        dir.y = 0;

        Vector3 finalFatalityPos = p - dir.normalized * 1.5f;

        Vector3 checkDir = finalFatalityPos - pEnem;//direction to check

        dir.y = 0;
        checkDir.Normalize();

        if(Physics.Raycast(pEnem, checkDir, out rh, 1f, (int)LayerData.instance.defaultMask))
        {
            Vector3 dirFromEnemy = (rh.point - pEnem);
            float dis = 0.25f;
            if(dirFromEnemy.magnitude < dis)
            {
                dis = dirFromEnemy.magnitude - dis; //so the player doesnt go really close
            }
            finalFatalityPos = pEnem + (checkDir.normalized * dis);
        }
        
        return finalFatalityPos;
    }

    internal bool kickAndShootBonus;

    internal void FlagKicknShootBonus(bool grantIt = true)
    {
        kickAndShootBonus = grantIt;
    }

    internal void FlagWeaponBuyerShot()
    {
        //on middle screen
        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.WeaponBuyer, 1);
    }

    internal void FlagArtOfWarShot()
    {
        //on middle screen
        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.ArtOfWar, 1);
    }

    internal void FlagNinjaDemon()
    {
        //on middle screen
        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.NinjaDemon, 1);
    }

    internal void FlagGrenadeEnemies()
    {
        //on middle screen
        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.GrenadeEnemies, 1);
    }

    internal void FlagFrostShot()
    {
        //on middle screen
        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.FrostShot, 0.2f);
    }

    /// <summary>
    /// With a fatality pickup, the animator bools are cleared, the one matching the pickup is set,
    /// the pickup is consumed and the kick, roulette and ending are scheduled by Invoke name unless
    /// the finish stops after the hit. Itemless finishes only trigger the weapon's cutscene
    /// animation.
    /// </summary>
    private void InitFatalityAtOnce()
    {
        currentFatalityVictim.GrabbedOnFinish();

        SetPositionAt(GetFatalityFinalPos(currentFatalityVictim));

        if (!itemlessFatality)
        {
            fatalityAnimator.gameObject.SetActive(true);
            foreach (AnimatorControllerParameter a in fatalityAnimator.parameters)
            {
                fatalityAnimator.SetBool(a.name, false);
            }
            // Captured before RemoveFirstPickup consumes it, because KickNow needs it later to
            // pick the cure icon and achievement.
            lastPickupUsedOnFinish = GetFatalityPickup();
            foreach (FatalityDataEntry data in pickupdata.fatalityData)
            {
                if (data.pickupType == GetFatalityPickup())
                {
                    fatalityAnimator.SetBool(data.AnimatorEntry, true);
                }
            }

            RemoveFirstPickup();
            Debug.Log("removing first pickup during finishMode");
            fatalityAnimator.GetComponent<FatalityAnimatorHelper>().SetCharData(currentFatalityVictim.name);

            fatalityAnimator.SetTrigger("NewFatality"); //should be in the middle, to assure it's not only player's animating

            fatalityZoomAnimator.SetTrigger("DoZoom");
            if (!fatalityStopAfterHit)
            {
                Invoke("KickNow", 1.1f * fatalitySpeedRatio);

                // Bosses get no weapon roulette.
                if (!currentFatalityVictim.character.isBoss)
                {
                    Invoke("Roulette", 1.175f * fatalitySpeedRatio);
                }

                Invoke("LateDisableAnimatorFatality", 1.2f * fatalitySpeedRatio);
            }
        }
        else
        {
            //hookshot without boss hp restore
            WeaponBase wb = this.GetCurrentWeapon();
            Debug.Log("Player's current weapon: " + wb);
            wb.griBase.SetAnimatorTrigger("_cutsceneA");
        }
    }

    /// <summary>
    /// Runs the same ending at a tenth of the normal delays: 0.075, 0.13125 and 0.15 s at the
    /// default ratio.
    /// </summary>
    internal void ForceFatalityEnd()
    {
        Invoke("KickNow", 0.1f * fatalitySpeedRatio);
        Invoke("Roulette", 0.175f * fatalitySpeedRatio);
        Invoke("LateDisableAnimatorFatality", 0.2f * fatalitySpeedRatio);
    }

    Pickup.PickupType lastPickupUsedOnFinish;

    /// <summary>
    /// Deals the finish hit: voice, flash, per-enemy achievements, then a full cure using the
    /// pickup captured when the finish started. A boss at 1 health or less counts as a boss
    /// fatality, which skips the full-life sign.
    /// </summary>
    public void KickNow()
    {
        if (PlayerDataHelper.IsTalker())
        {
            JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.Finish);
        }

        InGameHud.ShowPickupFlash(true);
        bool isBossFatality = false;

        FlagFinishHit(2);

        if (currentFatalityVictim && currentFatalityVictim.character)
        {
            if (!currentFatalityVictim.character.isBoss)
            {
                if (currentFatalityVictim.enemyType == EnemyPositionTool.EnemyType.Enemy_BlackSuit)
                {
                    GameDataHelper.FlagAchievCount(31);
                }
                else if (currentFatalityVictim.enemyType == EnemyPositionTool.EnemyType.Enemy_Dog)
                {
                    GameDataHelper.FlagAchievCount(34);
                }
                else if (currentFatalityVictim.enemyType == EnemyPositionTool.EnemyType.Enemy_Zombie)
                {
                    GameDataHelper.FlagAchievCount(33);
                }
                else if (currentFatalityVictim.enemyType == EnemyPositionTool.EnemyType.Enemy_Ghost)
                {
                    GameDataHelper.FlagAchievCount(32);
                }
            }

            if (currentFatalityVictim.character.isBoss && currentFatalityVictim.character.healthCurrent <= 1)
            {
                isBossFatality = true;
            }
        }

        if(lastPickupUsedOnFinish == Pickup.PickupType.SpecialManga)
        {
            GameDataHelper.FlagAchievCount(27);
        }

        DoFullCure(lastPickupUsedOnFinish, isBossFatality); //only checks full life achiev on basic finishes
        PlayerCameraControl.instance.ShowKickLegs(false);
        ShowPartialFullLifeMessage(PlayerCameraControl.instance.transform.position + PlayerCameraControl.instance.transform.forward);

        GameDataHelper.FlagAchievCount(1);
    }

    public void FlagHookshotFinishMade()
    {
        //For hookshot-made finishes situations
        if (PlayerDataHelper.IsTalker())
        {
            JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.Finish);
        }
        DoFullCure(Pickup.PickupType.GrappleHook);
    }

    /// <summary>
    /// Needs the WeaponRoulette upgrade. Auto mode collects a roulette weapon at once. Otherwise
    /// time slows for 0.5 s and a roulette weapon appears 2 units in front of the camera, facing
    /// like the player and sharing its parent.
    /// </summary>
    public void Roulette()
    {
        if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.WeaponRoulette))
        {
            //on middle screen
            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.Roulette, 2);
            ShowWeaponRoulette();
            if (GameDataHelper.i.autoWeaponRoulette) //temporary, for autocollect
            {
                InteractableRoulleteWeapon act = WeaponRoulletePool.GetRoulleteWeapon(PlayerCameraControl.instance.transform.position - PlayerCameraControl.instance.transform.forward * 24, weaponDropIndex).GetComponent<InteractableRoulleteWeapon>();
                playerControl.CollectRoullete(act);
            }
            else
            {
                EngageWeaponRouletteDrop(null);

                GameObject g = WeaponRoulletePool.GetRoulleteWeapon(PlayerCameraControl.instance.transform.position + PlayerCameraControl.instance.transform.forward * 2, weaponDropIndex);
                g.transform.rotation = transform.rotation;
                g.transform.parent = transform.parent;
            }
        }
    }

    private void EngageWeaponRouletteDrop(CharacterBasic cb)
    {
        weaponRouletteTimer = 0.5f;
    }

    public void LateDisableAnimatorFatality()
    {
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.FinishDash, PlayerCameraControl.instance.transform.position + PlayerCameraControl.instance.transform.forward * 2);
        ExitFatalityMode();
    }

    /// <summary>
    /// Returns the weapon and hides the finish animator. The victim is made vulnerable,
    /// reactivated, set to 1 health and kicked for 3, which is that 1 plus 2. Control then returns,
    /// and the player stays locked and invincible if a boss kill cam asked for it.
    /// </summary>
    private void ExitFatalityMode()
    {
        Debug.Log("END FATALITY MODE" + timeLeft + " lfcrr: " + healthCurrent);
        ForceShowWeapon(true);
        fatalityAnimator.gameObject.SetActive(false);
        if (currentFatalityVictim)
        {
            currentFatalityVictim.character.SetInvencibility(false);
            currentFatalityVictim.gameObject.SetActive(true);
            CharacterBasic cb = currentFatalityVictim.GetComponent<CharacterBasic>();
            cb.healthCurrent = 1;
            cb.DashFinishReceived();
            cb.ReceiveKick(cb.healthCurrent + 2, transform.position, DamageType.FatalityKick, PlayerCameraControl.instance.transform.forward);
            PlayerCameraControl.instance.SetScreenShake(2.5f);
        }
        EnableCharacterController(true);

        GetComponent<PlayerControl>().EndFatalityMode();

        LockMovement(false);
        onFatalityMode = false;

        if (isOnFatalityIntro)
        {
            Debug.Log("RARE case of early finished finish move");
        }
        isOnFatalityIntro = false;

        if (lockPlayerOnKillBossCam)
        {
            LockMovement(true);
            SetInvencibility(true);
        }
        else
        {
            SetInvencibility(false);
        }
    }
}
