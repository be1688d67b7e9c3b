/*
 * Drives the first-person player each frame: it reads PlayerInput and turns it into walking,
 * jumping, crouch slides and air dashes, wall runs, vent and desk travel, grappling, kicks and
 * fatalities, and passes trigger state to the equipped weapon. Update is the hub and returns early
 * for pause, death, fatality, vent travel and hook states, so at most one of those modes runs per
 * frame; otherwise it runs UpdateCrouch, smoothed walking, jumping, UpdateCamera and then attack
 * or equip handling. Weapon switching takes two steps: the new index is stored in nextWeapon and
 * the current weapon is unequipped, then UpdateWeaponEquipRoutines equips nextWeapon once the old
 * weapon's GameObject has gone inactive. The mode flags (crouchState, isOnCrouchSlide,
 * onVentTravelState, onDeskTravelState, onGrableHook, onWallrunState) are shared by these routines
 * and cleared together by ResetStuff.
 */
using FMODUnity;
using System.Collections.Generic;
using UnityEngine;
using pelderen;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// MainPlayer on the same GameObject, fetched in Awake; it receives every Move, height, gravity
    /// and position call this class makes.
    /// </summary>
    private MainPlayer player;

    public float mouseSensivity = 100f;

    /// <summary>
    /// Seconds after leaving the ground during which a jump still counts as a ground jump.
    /// DoCommonJump sets lastGroundedTime to exactly this value, and the test in Update is strict
    /// less-than, so a jump closes the window at once.
    /// </summary>
    private const float NO_FLOOR_TIME_JUMP_TOLERANCE = 0.5f;
    /// <summary>
    /// Body yaw in degrees, accumulated by UpdateCamera and applied as localRotation. It is not
    /// wrapped to 0..360; only sniper lock clamps it, relative to currentSniperLockCenter.
    /// </summary>
    private float xRotation;
    public Transform playerView;
    public PlayerCameraControl playerCameraControl;
    private bool attacksLocked;
    private bool movementLocked;
    /// <summary>
    /// Stamina in 0..1. UpdateCrouch drains it when a dash starts and refills it at
    /// dashRequiredRecoverRatio per second, clamped with Clamp01.
    /// </summary>
    public float dashBarLeft = 1f;
    private bool sniperLockMode;
    private bool carLockMode;
    /// <summary>
    /// Yaw captured when sniper lock starts; UpdateCamera keeps xRotation within sniperBounds of
    /// it.
    /// </summary>
    private float currentSniperLockCenter;
    /// <summary>
    /// Seconds spent airborne since the last grounded frame; reset to 0 on the frame the player
    /// leaves the ground.
    /// </summary>
    private float lastGroundedTime;
    public HandyReg[] handyRefs;
    private WallRunThing wallRunThing;
    /// <summary>
    /// True until a grounded crouch starts a slide. Holding crouch then cannot restart the slide
    /// every frame; standing up through SetUncrounchingValues sets it again.
    /// </summary>
    private bool wasStanding = true;
    /// <summary>
    /// False means an air jump is still available. ResetWallJump clears it only when the player has
    /// the double-jump ability, and using the air jump sets it back to true.
    /// </summary>
    private bool doubleJumpFlag = true;
    public float initialSlideStrengthRatio = 1.5f;
    /// <summary>
    /// Index into PlayerDataHelper's weapons. -1 means nothing equipped; values at or above
    /// FLASHLIGHT_INDEX are the flashlight and other non-weapon items.
    /// </summary>
    private int currentWeaponIndex;
    /// <summary>
    /// Weapon held at death, stored by SetKilled and reselected by RetryPlayer.
    /// </summary>
    private int lastweaponBeforeGetKilled = -1;
    /// <summary>
    /// Weapons may be shown. UpdateWeaponEquipRoutines equips nextWeapon only while this is true.
    /// </summary>
    private bool isShowing = true;
    private float dashRequiredRecoverRatio = 1f;
    /// <summary>
    /// Stamina that may still be drained while a dash is held, after the upfront cost. UpdateCrouch
    /// sets it to 0.06875 when a dash starts and lowers it as it drains.
    /// </summary>
    private float dashWasteLimiter = 1f;
    private WeaponBase currentWeapon;
    /// <summary>
    /// Index waiting to be equipped after the current weapon's unequip finishes; -1 blocks any
    /// re-equip.
    /// </summary>
    private int nextWeapon;
    /// <summary>
    /// First PlayerControl to wake; later instances disable themselves in Awake.
    /// </summary>
    private static PlayerControl pc;
    private bool isGrounded;
    /// <summary>
    /// Slide state: 0 none, 1 grounded crouch slide, 2 air dash.
    /// </summary>
    private int isOnCrouchSlide = 0;
    /// <summary>
    /// Current slide speed factor. It decays by 10 per second in UpdateCrouch, scales slide
    /// movement and gravity, and sets the desk-dash speed.
    /// </summary>
    private float crouchSlideCharge = 0;
    private Vector3 slideDirection;
    /// <summary>
    /// Set when an air dash starts, so only one air dash happens per airborne stretch; cleared on
    /// landing, on entering a wall run and when the hook ends.
    /// </summary>
    private bool airDashFlag;
    private bool onGrableHook;
    private bool killed;
    public int ricochetLevel;
    public int slowBulletsLevel;
    internal bool playerObjectStarted;
    public bool forceSlowPickupFlag;
    private bool isJumpLocked;
    private bool isDashLocked;
    private bool isKickLocked;
    private const int FLASHLIGHT_INDEX = 10;
    public const float sniperBounds = 45f;
    public TimedPickupData[] timedPickups;
    public float ventTravelSpeed = 5f;
    private bool crouchState;
    /// <summary>
    /// Seconds crouch or dash has been held; the dash-reload upgrade fires once it passes 0.25.
    /// </summary>
    private float currentDashTime = 0f;
    public float grabbleSpeed = 15f;
    private bool usedDashReload = false;
    /// <summary>
    /// Seconds since crouch was last released or last counted. With the dashHasCooldown setting, a
    /// new crouch is refused until it reaches 0.125.
    /// </summary>
    private float dashCooldown;
    /// <summary>
    /// Minimum stamina needed to start a new dash when stamina is in use. It equals the upfront
    /// cost 0.20625 plus the held drain 0.06875.
    /// </summary>
    public const float dashRequiredVal = 0.275f;
    private bool staminaDepleted;
    /// <summary>
    /// Extra-jump window in seconds. GrantExtraJumpFromMario opens it for 0.335 s; while it is
    /// positive, Update allows a jump in the air.
    /// </summary>
    private float marioTime;
    /// <summary>
    /// Charge an air dash started with, used to scale the dash-lines effect from full to empty as
    /// the charge decays.
    /// </summary>
    private float dash2chargeval;
    /// <summary>
    /// Counts down every frame in Update; DoDashReload does nothing while it is positive and sets
    /// it to 1 second on success.
    /// </summary>
    private float dashReloadTimer;
    /// <summary>
    /// Smoothed horizontal axis, eased toward the stick value in Update; yInput is the forward
    /// axis, eased the same way.
    /// </summary>
    private float xInput;
    private float yInput;
    /// <summary>
    /// Death-crouch progress from 0 to 1, advanced while killed and reset by ResetStuff.
    /// </summary>
    private float killrat;
    /// <summary>
    /// Whether an air dash may start. It is set whenever crouch is released and cleared when a jump
    /// leaves a slide.
    /// </summary>
    private bool airDashEnablerFlag;
    /// <summary>
    /// Seconds left of the post-wall-jump steering lock, set from afterWalljumpMovLockTime and
    /// decreased every unpaused frame.
    /// </summary>
    private float afterWallrunMovLock;
    /// <summary>
    /// Multiplier on grabbleSpeed during a hook pull; it starts at 1 and rises to at most 2.5.
    /// </summary>
    private float grabbleSpeedAccel = 1f;
    internal bool isHookAvailable;
    public TimedPickupData ninjaReloadData;
    private bool isUsingM4WithGrenades;
    /// <summary>
    /// Seconds during which trigger and reload input are not passed to the weapon, set after
    /// attacks are unlocked.
    /// </summary>
    private float weaponOffTime;
    /// <summary>
    /// Index of the vent waypoint being travelled toward; 0 means the segment from the entrance to
    /// waypoint 0.
    /// </summary>
    private int currentVentIndex;
    /// <summary>
    /// Progress from 0 to 1 along the current vent segment.
    /// </summary>
    private float ventRatio;
    private VentEntrance currentVent;
    private bool onVentTravelState;
    private bool onDeskTravelState;
    private bool onWallrunState;
    private bool onFatalityState;
    public GameObject ductSoundObj;
    public GameObject wallrunSoundObj;
    /// <summary>
    /// Weapon index to restore when the flashlight is put away; -1 until a flashlight is first
    /// equipped.
    /// </summary>
    private int weaponBeforeFlashlight = -1;

    private Vector3 ventDir;
    private DashableObject currentDashable;
    private Vector3 deskDashDir;
    private EnemyController currentGrableEnemy;
    private Vector3 lastGrabbleDir;
    public LineRenderer grableChainLineRenderer;
    /// <summary>
    /// True after UnequipCurrentWeapon and false once UpdateWeaponEquipRoutines equips the next
    /// weapon; EquipFlashlight reads it.
    /// </summary>
    private bool unequippingWeapon;

    internal bool MovementsLocked()
    {
        return movementLocked;
    }

    /// <summary>
    /// Without an equipped weapon the call is ignored.
    /// </summary>
    internal void SetPlayerAttack(bool triggerDown)
    {
        if (currentWeapon)
        {
            currentWeapon.SetTriggerDown(triggerDown);
        }
    }

    /// <summary>
    /// Unlocking also starts the 0.5 s weaponOffTime, so a trigger held while locked is not passed
    /// on the same frame.
    /// </summary>
    internal void LockPlayerAttacks(bool lockPlayerAttacks)
    {
        
        Debug.Log("-Lock PlayerAttacks: " + lockPlayerAttacks);

        attacksLocked = lockPlayerAttacks;
        if (!attacksLocked)
        {
            SetWeaponOffTime();
        }

    }

    public bool IsAttacksLocked()
    {
        return attacksLocked;
    }

    /// <summary>
    /// Locking zeroes the smoothed input so the player does not keep gliding, and releases all
    /// three triggers so a held fire stops.
    /// </summary>
    internal void LockPlayerMovement(bool lockIt)
    {
        movementLocked = lockIt;
        if (movementLocked)
        {
          // Unlocking does not restore input; Update rebuilds xInput and yInput from the stick.
          xInput = yInput = 0;
        }

        if (lockIt && currentWeapon)
        {
            currentWeapon.SetTriggerDown(false);
            currentWeapon.SetAltTriggerDown(false);
            currentWeapon.SetThirdTriggerDown(false);
        }
    }

    /// <summary>
    /// Gives back the air jump only to players with the double-jump ability; others keep
    /// doubleJumpFlag true and have no air jump.
    /// </summary>
    private void ResetWallJump()
    {
        doubleJumpFlag = true;
        if(MainPlayer.instance.HasDoubleJump())
        {
            doubleJumpFlag = false;
        }
    }

    /// <summary>
    /// Entering a wall run restores the air jump, allows a new air dash and hands character
    /// movement to the wall-run object; Update drives it while onWallrunState is set.
    /// </summary>
    internal void EnterWallRunMode(WallRunThing wallRunThing)
    {
        onWallrunState = true;
        ResetWallJump();
        airDashFlag = false;
        this.wallRunThing = wallRunThing;
        player.lockMovement = true;
    }

    /// <summary>
    /// A wall run needs forward input and no wall run already in progress.
    /// </summary>
    internal bool HaveConditionToEnterWallRun(WallRunThing wallRunThing)
    {
        if (onWallrunState) return false;
        if (PlayerInput.player.GetMovement().y <= 0) return false;
        return true;
    }

    /// <summary>
    /// Only the flag and the weapons layer change; the weapon is re-equipped later by the equip
    /// routine or ForceShowWeapon.
    /// </summary>
    public void SetShowWeaponsFlag()
    {
        isShowing = true;
        Debug.Log("<color=green>un-force hide weapons!</color>");
        PlayerDataHelper.instance.ShowWeaponsLayer();
    }

    /// <summary>
    /// Clearing isShowing stops UpdateWeaponEquipRoutines from re-equipping until
    /// SetShowWeaponsFlag or ForceShowWeapon sets it again.
    /// </summary>
    internal void ForceHideWeaponsInstantly(bool alsoDisableNOW = false)
    {
        isShowing = false;
        Debug.Log("<color=green>force hide weapons!</color>");
        PlayerDataHelper.instance.ForceHideWeaponsInstantly(alsoDisableNOW);
    }

    internal void ForceHideWeapons()
    {
        isShowing = false;
        PlayerDataHelper.instance.ForceHideWeapons();
    }

    
    internal bool PressedTrigger()
    {
        return PlayerInput.player.GetFireTrigger();
    }

    /// <summary>
    /// Besides returning the weapon at currentWeaponIndex, it updates isUsingM4WithGrenades, which
    /// the timed-pickup loop in UpdateAttackControls reads; so each call also refreshes that flag.
    /// </summary>
    public WeaponBase GetCurrentWeapon()
    {
       

        WeaponBase wb = PlayerDataHelper.instance.GetCurrentWeapon(currentWeaponIndex);
        if (wb)
        {
            SetUsingM4WithGrenades(wb.IsEquippedWithM4GrenadeLauncher());
        }
        else
        {
            SetUsingM4WithGrenades(false);
        }
        return wb;
    }






    public bool IsWeaponLoadedAndActive()
    {
        return PlayerDataHelper.instance.IsWeaponLoadedAndActive(currentWeaponIndex);
    }

    /// <summary>
    /// Expects a weapon to be equipped; currentWeapon is read without a check.
    /// </summary>
    internal bool CurrentWeaponHasInfiniteAmmo()
    {
        return currentWeapon.infiniteAmmo;
    }



    /// <summary>
    /// Only the first instance stays enabled; a second one switches itself off before touching any
    /// state.
    /// </summary>
    private void Awake()
    {
        if (pc)
        {
            enabled = false;
            return;
        }
        pc = this;

        player = GetComponent<MainPlayer>();
        // Default weapon until Start loads the stored choice.
        currentWeaponIndex = 1;
        if (currentWeaponIndex >= FLASHLIGHT_INDEX)
        {
            currentWeaponIndex = weaponBeforeFlashlight;
            if (currentWeaponIndex < 0)
            {
                currentWeaponIndex = 1;
            }
        }
    }

    /// <summary>
    /// Only the MainPlayer.instance's controller runs this setup.
    /// </summary>
    private void Start()
    {



        if (player != MainPlayer.instance)
        {
            return;
        }
        Quaternion rotation = transform.rotation;
        Debug.Log("player localrot euler Start: " + rotation.eulerAngles);
        // Seeding xRotation from the current yaw stops the first UpdateCamera from snapping the
        // body back to zero rotation.
        xRotation = rotation.eulerAngles.y;


        // Equips at once rather than through nextWeapon, because no weapon exists yet to be
        // unequipped.
        nextWeapon = PlayerDataHelper.instance.LoadStoredValuesAndGetCurrentWeapon(currentWeaponIndex);
       
        
        EquipWeapon(nextWeapon);
        InGameHud.instance.newWeaponIndicator.ShowNewWeapon();

        DashLinesManager.instance.enabled = true;
        DashLinesManager.SetValue(0, false);

        PlayerDataHelper.instance.AddFirstCardWeaponByIndex(GetWeaponIndex());

        playerObjectStarted = true;
    }


    /// <summary>
    /// SetSniperOnlyLock runs first because turning it off clears carLockMode; the assignment
    /// afterwards sets the car flag to match v.
    /// </summary>
    public void SetCarLockMode(bool v)
    {
        SetSniperOnlyLock(v);
        carLockMode = v;
    }
    /// <summary>
    /// Both branches leave attacks unlocked. Enabling locks movement but not looking, since
    /// UpdateCamera still reads look input while sniperLockMode is set, and it records the yaw the
    /// ±45 degree clamp is centred on.
    /// </summary>
    internal void SetSniperOnlyLock(bool v)
    {
        Debug.Log("LOCK SNIPER VIEW: "+v);
        sniperLockMode = v;
        if (!v)
        {
            carLockMode = false;
        }
        if (v)
        {
            LockPlayerMovement(true);
            LockPlayerAttacks(false);
            currentSniperLockCenter = xRotation;            
        }
        else
        {
            LockPlayerMovement(false);
            LockPlayerAttacks(false);
        }
        // Lets the crosshair reflect the new lock state; GetCurrentWeapon also refreshes the M4
        // grenade flag.
        if (GetCurrentWeapon())
        {
            GetCurrentWeapon().RefreshCrosshairState();
        }

    }

    /// <summary>
    /// Forced crouch uses height 1.5 instead of the 1.75 of a normal crouch; releasing it goes
    /// through the normal stand-up path.
    /// </summary>
    internal void SetForcedCrouch(bool v)
    {
        if(v)
        {
            player.SetCharHeight(1.5f, 0.25f);
        } else
        {
            SetUncrounchingValues();
        }
    }

    /// <summary>
    /// Example: walkSpeed 6 with a speed boost of 1.5 gives 9; every slide and dash charge is
    /// derived from this.
    /// </summary>
    internal float GetWalkSpeed()
    {
        return player.walkSpeed * PlayerDataHelper.instance.GetSpeedBoost();
    }

    /// <summary>
    /// With avoidDuplicate set, a request for the state already in place does nothing. Hiding
    /// unequips; showing equips the current index immediately and uses up forceSlowPickupFlag.
    /// </summary>
    internal void ForceShowWeapon(bool showIt, bool avoidDuplicate = false)
    {
        if(avoidDuplicate && isShowing == showIt)
        {
            return;
        }
        Debug.Log("!!!! force wep show "+showIt);
        isShowing = showIt;
        if (!showIt)
        {
            if (currentWeaponIndex >= 0)
            {
                UnequipCurrentWeapon();
            }
            

        }else
        {
            EquipWeapon(currentWeaponIndex, forceSlowPickupFlag);
            forceSlowPickupFlag = false;
        }
    }

    /// <summary>
    /// Unlike SelectWeaponByIndex, this also equips right away instead of waiting for the unequip
    /// to finish.
    /// </summary>
    internal void ForceSelectWeapon(int v, bool forceSlowPickup = false)
    {
        SelectWeaponByIndex(v);
        EquipWeapon(v, forceSlowPickup);
        isShowing = true;
    }

    internal void LockDash(bool v)
    {
        isDashLocked = v;
    }
     internal void LockJump(bool v)
    {
        isJumpLocked = v;
    }
    internal void LockKick(bool v)
    {
        isKickLocked = v;
    }

    internal void SwitchBerserkMode(bool onBerserkMode)
    {
        if (currentWeapon)
        {
            currentWeapon.SwitchBerserkMode(onBerserkMode);
        }
        PlayerCameraControl.instance.SwitchBerserkView(onBerserkMode);
    }

    /// <summary>
    /// Anime mode hides the weapon and shows the anime attack object together with the berserk
    /// view.
    /// </summary>
    internal void SwitchAnimeMode(bool onAnimeMode)
    {
        ForceShowWeapon(!onAnimeMode);
        ShowAnimeMode(onAnimeMode);
    }

    private void ShowAnimeMode(bool onAnimeMode)
    {
        PlayerCameraControl.instance.animeAttackObj.SetActive(onAnimeMode);
        PlayerCameraControl.instance.SwitchBerserkView(onAnimeMode);
    }

    /// <summary>
    /// Clears every movement mode, input, trigger, timed pickup charge and sound loop so a retry
    /// starts from a neutral state.
    /// </summary>
    public void ResetStuff()
    {
        ShowAnimeMode(false);

        PlayerCameraControl.instance.SetScopedMode(0);
        grableChainLineRenderer.gameObject.SetActive(false);
        onDeskTravelState = false;
        // Vent mode is left through EnterVentMode(null) only when it is active.
        if(onVentTravelState)
        {
            PlayerCameraControl.instance.EnterVentMode(null);
            onVentTravelState = false;
        }
        onGrableHook = false;
        xInput = yInput = 0;
        playerCameraControl.SetOnSlide(false);
        PlayerCameraControl.instance.ShowSlideLegs(false);
        PlayerCameraControl.instance.ShowDashTiltEffect(false);
        onWallrunState = false;
        isOnCrouchSlide = 0;
        killrat = 0;

        DashLinesManager.SetValue(0, false);
        if (currentWeapon)
        {
            currentWeapon.SetTriggerDown(false);
            currentWeapon.SetAltTriggerDown(false);
            currentWeapon.SetThirdTriggerDown(false);
        }
        foreach (TimedPickupData tp in timedPickups)
        {
            tp.Reset();
        }
        PlayDuctSound(false);
        PlayWallRunSound(false);
        ResetMarioTime();
    }

    /// <summary>
    /// SetKilled left nextWeapon at -1; selecting the stored weapon restores nextWeapon so the
    /// equip routine brings it back. Re-enabling the component and unlocking movement come last,
    /// after the state is reset.
    /// </summary>
    internal void RetryPlayer()
    {
        SelectWeaponByIndex(lastweaponBeforeGetKilled);
        killed = false;
        PlayerCameraControl.instance.SetDead(false);        
        PlayerCameraControl.instance.LockCameraMovement(false, true);
        ResetStuff();
        enabled = true;
        player.lockMovement = false;
    }

    /// <summary>
    /// Outside the cases below the raw slideNormal is returned. On a slide it is flattened and
    /// normalized; desk travel uses the desk direction and vent travel the camera's forward.
    /// </summary>
    internal Vector3 GetDashLegsDir()
    {
        Vector3 value = player.slideNormal;
        if (player.isOnSlide)
        {
            value = player.slideNormal;
            value.y = 0;
            value.Normalize();
            
        } else
        if (onDeskTravelState)
        {
            value = deskDashDir;
        }
        else if (onVentTravelState)
        {
            value = PlayerCameraControl.instance.transform.forward;
        }
        return value;
    }

    /// <summary>
    /// Runs once per death. nextWeapon is set to -1 before the weapon change so nothing is
    /// re-equipped while dead; the game-over screen is shown 0.5 s later by name through Invoke.
    /// </summary>
    public void SetKilled()
    {
        if(killed)
        {
            return;
        }
        killed = true;

        PlayDuctSound(false);
        PlayWallRunSound(false);

        PlayerCameraControl.instance.SetDead(true);
        PlayerCameraControl.AddScreenShake(2.2f);
        
        lastweaponBeforeGetKilled = currentWeaponIndex;
        nextWeapon = -1;
        PlayerCameraControl.instance.LockCameraMovement(true, true);
        TriggerWeaponChange();
        JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.Killed);
        
        player.Move(Vector3.zero);
        Invoke("ShowGameoverScreen", .5f);

        DashLinesManager.SetValue(0, false);
        PlayerCameraControl.instance.ShowSlideLegs(false);
    }

    /// <summary>
    /// Skipped when not in game mode, so a delayed call after leaving play does nothing.
    /// </summary>
    public void ShowGameoverScreen()
    {
        if (!MadMulletCopTM.instance.OnGameMode())
        {
            return;
        }
        StreamerScreen.ShowGameoverScreen();
     
    }

    private bool IsDashLocked()
    {
        return isDashLocked;
    }
    internal float GetDashLeft()
    {
        return dashBarLeft;
    }

    public bool IsStaminaDepleted()
    {
        return staminaDepleted;
    }

    /// <summary>
    /// Depletion triggers at 0.05 or less; UpdateCrouch clears it only once stamina is above 0.95
    /// again.
    /// </summary>
    private void CheckForStaminaDepleted()
    {
        if(dashBarLeft<=0.05f)
        {
            staminaDepleted = true;
            Debug.Log("Stamina depleted");
        }
    }

    /// <summary>
    /// Decides this frame's crouch or dash state from input, cooldown and stamina, starts or
    /// continues a grounded slide or an air dash, moves the player by the slide charge, triggers
    /// kicks, and handles vent entry.
    /// </summary>
    private void UpdateCrouch()
    {
        
        // Holds last frame's crouchState, so "!needsShowDash && crouchState" marks the first frame
        // of a new crouch and "needsShowDash && !crouchState" marks a release.
        bool needsShowDash = crouchState;

        crouchState = PlayerInput.player.GetCrouchButton() || PlayerInput.player.GetJustDashButton();

        // In no-dash mode the crouch button alone does not count; the dash button still does.
        if(player.NoDashMode() && PlayerInput.player.GetCrouchButton() && !PlayerInput.player.GetJustDashButton())
        {
            crouchState = false;
        }

        if (needsShowDash && !crouchState)
        {
            dashCooldown = 0f;
        }
       
        // With cooldown on, a crouch within 0.125 s of the last release is refused; dashCooldown
        // grows by deltaTime further down while not crouching.
        if((GameDataHelper.i.dashHasCooldown && crouchState && dashCooldown < 0.125f))
        {
            crouchState = false;
        }

       if(IsDashLocked())
        {
            crouchState = false;
        }

       if(GameDataHelper.i.usesStamina && staminaDepleted && GetDashLeft()>0.95f)
        {
            staminaDepleted = false;
        }

        // Starting a new dash needs at least dashRequiredVal stamina; while staminaDepleted is set
        // any crouch is refused, until recovery above 0.95 clears it.
        if (GameDataHelper.i.usesStamina && (!needsShowDash && GetDashLeft()<dashRequiredVal) || staminaDepleted)
        {
            crouchState = false;
        }

        // The flashlight stub trigger can force crouch on while a non-weapon item is held.
        if (!crouchState && isUsingFlashlightSomewhat() && WeaponStubExecute.stubTrigger)
        {
            crouchState = true;
        }

        if (IsOnCarLockMode())
        {
            crouchState = false;
        }

        // Releasing crouch re-allows an air dash and clears the hold timer and the once-per-dash
        // reload flag.
        if (!crouchState)
        {
            airDashEnablerFlag = true;
            currentDashTime = 0;
            usedDashReload = false;
        } else
        {
            currentDashTime += Time.deltaTime;
        }

        // Stamina refills while not crouching or once the slide charge is below 8. Example at 60
        // fps after depletion: 1/60 × 0.333 ≈ 0.0056 per frame, so going from 0.05 to 0.95 takes
        // about 2.7 s instead of 0.9 s.
        if (!crouchState || crouchSlideCharge < 8f)
        {
            dashCooldown += Time.deltaTime;
            dashBarLeft += Time.deltaTime * dashRequiredRecoverRatio * (staminaDepleted?0.333f:1f);
            dashBarLeft = Mathf.Clamp01(dashBarLeft);
        }

        // No crouch is allowed while MainPlayer reports an environment slide.
        if(NotCrouch_able())
        {
            crouchState = false;
        }
        

        // Becomes 1 only on the frame a grounded slide starts; the handy-pickup check at the end
        // of this method reads it.
        float dashWasteFrame = 0f;
        // On the first dash frame 0.20625 is paid at once and up to 0.06875 more is drained at 2
        // per second while held, about 0.034 s. The total 0.275 is exactly dashRequiredVal.
        if (!needsShowDash && crouchState)
        {
            DoNonDashReload();
            if (GameDataHelper.i.usesStamina)
            {
                dashBarLeft -= 0.20625001f;
                dashWasteLimiter = 0.06875f;
                CheckForStaminaDepleted();
            }
        }
        else if (GameDataHelper.i.usesStamina && crouchState && dashWasteLimiter > 0)
        {
            float dw = Time.deltaTime * 2;
            if (dw > dashWasteLimiter)
            {
                dw = dashWasteLimiter;
            }
            dashBarLeft -= dw;
            dashWasteLimiter -= dw;
            CheckForStaminaDepleted();
        }
        // The crouch pose is used only when crouch comes from the crouch button, not the dash
        // button.
        player.SetAsCrouchState(crouchState && !PlayerInput.player.GetJustDashButton());
            // Grounded start: crouch height 1.75 and a type-1 slide. wasStanding goes false, so
            // holding crouch does not restart it.
            if (crouchState && wasStanding && isGrounded)
            {
                if(!needsShowDash)
                {
                    dashWasteFrame = 1f;
                }
                player.SetCharHeight(1.75f, 0.125f);


                if (wasStanding)
                {
                    wasStanding = false;
                    SetCrouchSlideStart(1);
                }
            }
            else if (airDashEnablerFlag && crouchState && wasStanding && !isGrounded && !airDashFlag || isOnCrouchSlide == 2)
            {
                airDashFlag = true;

                if (isOnCrouchSlide != 2)
                {
                    SetCrouchSlideStart(2);
                }
            }
            else if (!crouchState)
            {
                SetUncrounchingValues();
                Kickdoors();
            }

            // Slide progress: the dash-lines value, the charge decay, the movement and kicks.
            if (isOnCrouchSlide != 0)
            {
                if(isOnCrouchSlide == 2)
                {
                    DashLinesManager.SetValue(Mathf.Clamp01(crouchSlideCharge / dash2chargeval), false);
                } else
                {
                    // A ground slide starts at walkSpeed × ratio, so this ratio starts at 2 and is
                    // clamped to 1. Example walk 6, ratio 1.5: charge 9, and the lines stay full
                    // until the charge falls to 4.5.
                    DashLinesManager.SetValue(Mathf.Clamp01(crouchSlideCharge / (GetWalkSpeed() * initialSlideStrengthRatio)*2f),false);
                }
                if (!player.IsHoldingABulldozer())
                {
                    // Charge falls by 10 per second unless a bulldozer is held; a charge of 9
                    // reaches zero after 0.9 s.
                    crouchSlideCharge -= Time.deltaTime * 10;
                }
                if (crouchSlideCharge < 0)
                {
                    crouchSlideCharge = 0;
                }
                Vector3 deltaMov = slideDirection * crouchSlideCharge * 1.5f;
                // The dash-reload upgrade fires once per dash, after it has been held 0.25 s.
                if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.DashReloading))
                {
                    if(currentDashTime > 0.25f && !usedDashReload)
                    {
                        DoDashReload();
                        usedDashReload = true;
                    }
                }
                if (isOnCrouchSlide == 2)
                {
                   
                    // An air dash moves eight times as far per unit of charge. With walk speed 6
                    // it starts at charge 2.4 and ends at charge 1 after 0.14 s of decay, when the
                    // player stands again.
                    deltaMov *= 8f;
                    if (crouchSlideCharge <= 1)
                    {
                        player.SetCharHeight(2, 0);
                        isOnCrouchSlide = 0;
                        wasStanding = true;
                    }
                    else
                    {
                        UpdateCheckForDronesToKick(false, false, 0);
                    }
            }
                else
            if(isOnCrouchSlide == 1 && crouchSlideCharge > 0.5f)
            {
                // While carrying a bulldozer the slide follows the body's facing, keeping its
                // speed, and anything kicked is killed with killMode 2.
                if (player.IsHoldingABulldozer())
                {
                    float mag = deltaMov.magnitude;
                    deltaMov = transform.forward * mag;
                    slideDirection = transform.forward;
                    if(UpdateCheckForDronesToKick(true, true, 2))
                        {
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.Bulldozer);
                        }
                } else
                {
                    UpdateCheckForDronesToKick(false, false, 0);
                }
                }

                player.Move(deltaMov);
            } else
            {
                // Not sliding: dash lines are off, or full while in anime mode.
                if (!player.isOnSlide)
                {
                    bool chargingdash = false;
                    if (player.OnAnimeMode()) chargingdash = true;
                    DashLinesManager.SetValue(chargingdash?1:0, false);
                }
                
            }

        // The vent command is crouch held or a jump press. The vent must be within 3 units and
        // near the view centre (0.75).
        if (EnterVentCommand())
        {
            if (MainPlayer.instance.GetNearbyVent() != null)
            {
                VentEntrance vs = MainPlayer.instance.GetNearbyVent();
                if (PlayerCameraControl.TargetIsOnView(MainPlayer.instance.GetNearbyVent().GetRefPosition(), 0.75f) && Utils.Dis(player.GetCenterPos(), vs.transform.position) < 3)
                {
                    if (vs.entranceBlocked)
                    {
                        // A blocked entrance shows the wrong-way marker only on the press frame,
                        // placed one unit along the first segment when the vent has at least two
                        // waypoints.
                        if (PlayerInput.player.CrouchButtonWasPressed() || PlayerInput.player.DashButtonWasPressed())
                        {

                            Vector3 enterPos = transform.position;
                            if(vs.waypoints.Length >= 2)
                            {
                                enterPos = vs.waypoints[0].position + (vs.waypoints[1].position - vs.waypoints[0].position).normalized;
                            }

                            MainPlayer.ShowWrongWay(enterPos);
                        }
                    }
                    else
                    {
                        InitVentPass(MainPlayer.instance.GetNearbyVent());
                    }
                }
            }

        }

        // On the grounded slide's first frame, and only when not pressing dash and not in a busy
        // mode, a held pickup may be used.
        if (!IsDashBusy() && dashWasteFrame > 0 && !PlayerInput.player.GetJustDashButton())
        {
            CheckHandyPickupUseCondition(true);
        }
    }

    /// <summary>
    /// Returns whether the window was already open, then reopens it for 0.335 s and gives back the
    /// air jump.
    /// </summary>
    internal bool GrantExtraJumpFromMario()
    {
        doubleJumpFlag = false;
        bool value = marioTime > 0;
        marioTime = 0.335f;
        return value;
    }

    private void ResetMarioTime()
    {
        marioTime = 0f;
    }

    /// <summary>
    /// Uses the first HandyReg that matches the held pickup. A rifle grenade is never fired from a
    /// dash and a shuriken never from a reload; isDash tells which trigger called.
    /// </summary>
    private void CheckHandyPickupUseCondition(bool isDash = true)
    {
        if (player.GetCurrentPickup() != Pickup.PickupType.Nothing)
        {
            for (int i = 0; i < handyRefs.Length; i++)
            {
                HandyReg hr = handyRefs[i];
                if (hr.pickupType == player.GetCurrentPickup())
                {
                    if(isDash && hr.pickupType == Pickup.PickupType.RifleGrenade)
                    {
                        return;
                    }
                    if (!isDash && hr.pickupType == Pickup.PickupType.Shuriken)
                    {
                        return;
                    }
                    Vector3 usePos = PlayerCameraControl.instance.transform.position;

                    if (player.GetCurrentPickup() == Pickup.PickupType.RifleGrenade)
                    {
                        GetCurrentWeapon().PlayAltFire();
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.RifleGrenade, 1f, true);
                    }
                    else if (player.GetCurrentPickup() == Pickup.PickupType.Shuriken)
                    {
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.Shuriken, 1f, true);
                    }
                    player.GetCurrentPickup(true, true);

                    // The object is spawned at the camera with the camera's rotation, under the
                    // player's parent.
                    Instantiate(hr.objRef, usePos, PlayerCameraControl.instance.transform.rotation, transform.parent);
                    return;
                }
            }
        }
    }

    internal void AnimeModeTick()
    {
        UpdateCheckForDronesToKick(true, true, 2);
    }
    

    /// <summary>
    /// Jump input is ignored in car lock mode and while jumps are locked.
    /// </summary>
    private bool JumpWasPressed()
    {
        if (IsOnCarLockMode())
        {
            return false;
        }
        if(isJumpLocked)
        {
            return false;
        }
        return PlayerInput.player.JumpWasPressed();
    }

    /// <summary>
    /// Reads crouchState as computed earlier in the same UpdateCrouch pass.
    /// </summary>
    private bool EnterVentCommand()
    {
        return crouchState || JumpWasPressed();
    }

    private bool NotCrouch_able()
    {
        
       
        
        return player.isOnSlide;
    }

    /// <summary>
    /// Standing up at height 2, ending any slide and allowing a new grounded slide.
    /// </summary>
    private void SetUncrounchingValues()
    {
        player.SetCharHeight(2f, 0f);
        isOnCrouchSlide = 0;
        wasStanding = true;
    }

   
    /// <summary>
    /// Starts a slide: ground slides get charge walkSpeed × initialSlideStrengthRatio, air dashes
    /// walkSpeed × 0.4. Example walk 6: 9 and 2.4. The direction is built from the stick relative
    /// to the body, or forward with no input, and flattened.
    /// </summary>
    private void SetCrouchSlideStart(int dashState)
    {
        MainPlayer.instance.DashStarted();
        isOnCrouchSlide = dashState;
        Vector2 input = PlayerInput.player.GetMovement();
        crouchSlideCharge = 1 * GetWalkSpeed() * initialSlideStrengthRatio;
        if(dashState == 2)
        {
            PlayerSoundHelper.PlayDashSound();
            crouchSlideCharge = GetWalkSpeed() * 0.4f;
            dash2chargeval = crouchSlideCharge;
            if (input.magnitude == 0)
            {
                slideDirection = transform.forward;
            }
            else
            {
                slideDirection = transform.forward * input.y + transform.right * input.x;
                if (GameDataHelper.i.normalizeMoveVector)
                {
                    slideDirection.Normalize();             
                }
            }
        } else { 

        // A ground slide uses the stick direction only with the multidirectional dash setting; an
        // air dash always does.
        if (!GameDataHelper.i.usesMultidirectionalDash)
        {
            slideDirection = transform.forward;
        }
        else if (input.magnitude == 0)
        {
            slideDirection = transform.forward;
        }
        else
        {
            slideDirection = transform.forward * input.y + transform.right * input.x;
            if (GameDataHelper.i.normalizeMoveVector)
            {
                slideDirection.Normalize();
            }
        }
        }
        slideDirection.y = 0;
    }

    /// <summary>
    /// Refills by dash only if the weapon is not already full and the 1 s timer has run out; with
    /// an index of 0 or more it expects currentWeapon to be set.
    /// </summary>
    internal void DoDashReload()
    {
        if(dashReloadTimer>0f)
        {
            return;
        }
        if (currentWeaponIndex >= 0)
        {
            if (!currentWeapon.HasFullAmmo())
            {
                currentWeapon.SetDashReload();
                PlayerSoundHelper.instance.PlayDashReload(true);
                dashReloadTimer = 1f;
            }
        }
    }

    internal void DoNonDashReload()
    {
        PlayerSoundHelper.instance.PlayDashReload(false);
    }

    internal void SetPositionAt(Vector3 position)
    {
        MainPlayer.SetPositionAt(position);
    }

    /// <summary>
    /// Disabling the component drops smoothed input so nothing carries over when it is enabled
    /// again.
    /// </summary>
    private void OnDisable()
    {
        xInput = yInput = 0;
    }

    /// <summary>
    /// Modes that move the player by script; unlike IsOnDash this ignores plain crouch.
    /// </summary>
    public bool IsDashBusy()
    {
        return onFatalityState || onVentTravelState || onDeskTravelState;
    }


    /// <summary>
    /// Includes crouch held this frame, even with no slide running.
    /// </summary>
    public bool IsOnDash()
    {
        return onFatalityState || onVentTravelState || onDeskTravelState || crouchState;
    }

    /// <summary>
    /// Includes any running slide or air dash, whether or not crouch is still held.
    /// </summary>
    public bool IsOnDashEffect()
    {
        return onFatalityState || onVentTravelState || onDeskTravelState || isOnCrouchSlide!=0;
    }

    /// <summary>
    /// Per-frame driver: the order of the checks decides which single mode owns the frame.
    /// </summary>
    private void Update()
    {
        if (MadMulletCopTM.instance.GameIsPaused()) return;

        afterWallrunMovLock -= Time.deltaTime;
        // The crouch pose is cleared every frame and re-applied by UpdateCrouch when crouching.
        player.SetAsCrouchState(false);
        // While dead the player only sinks: height goes from 1.75 toward 1 at 0.75 per second,
        // about 1.33 s, and nothing else runs.
        if (killed)
        {            
            player.Move(Vector3.zero);
            player.SetCharHeight(Mathf.Lerp(1.75f, 1f,killrat), 0.125f);
            killrat += Time.deltaTime * 0.75f;
            killrat = Mathf.Clamp01(killrat);
            return;
        }
        if(MadMulletCopTM.IsGamePaused())
        {
            return;
        }

        dashReloadTimer -= Time.deltaTime;
        if (onFatalityState)
        {
            UpdateFatality();
            return;
        }

        // Vent travel moves the player itself; during it only attacks run, with a light camera
        // shake.
        UpdateVentAction();
        if (onVentTravelState)
        {
            UpdateAttackControls();
            PlayerCameraControl.AddScreenShake(0.2f);
            return;
        }
        if(onGrableHook)
        {
            UpdateGrableHook();
            return;
        }

        UpdateDeskAction();
        // Desk travel and locked movement both skip UpdateCrouch, walking and jumping, but not the
        // camera.
        bool updateMovementControls = !movementLocked;
        if (onDeskTravelState)
        {
            updateMovementControls = false;
        }

        PlayerCameraControl.instance.SetOnWallrun(onWallrunState);


        if (onWallrunState)
        {
            PlayWallRunSound(true);
            DashLinesManager.SetValue(1, false);
            float vertMove = PlayerInput.player.GetMovement().y;

            bool escape = false;
            // The wall run continues only while forward is held; releasing it, the wall-run object
            // ending it, or a jump press leaves it.
            if (vertMove > 0)
            {
                    updateMovementControls = false;
                    player.lockMovement = true;
                    if (!wallRunThing.UpdatePlayerWallrun(this))
                    {
                        JumpFromWallrun();
                        escape = true;
                    }

                    if (JumpWasPressed())
                    {
                        JumpFromWallrun();
                        escape = true;
                    }
            }else
            {
                escape = true;
            }
            // Leaving returns for the whole frame, so camera and attacks skip one frame.
            if (escape)
            {
                player.lockMovement = false;
                onWallrunState = false;
                PlayWallRunSound(false);
                ResetMarioTime();
                return;
            }
        }

        if (updateMovementControls)
        {
            UpdateCrouch();
        }
        else
        {
            xInput = yInput = 0;
        }

        // UpdateCrouch can start a fatality through kicks or vent travel through InitVentPass, so
        // both are checked again before walking.
        if (onFatalityState)
        {
            return;
        }

        if(onVentTravelState)
        {
            return;
        }
        

        UpdateInteraction();
        
        float gravityRatio = 1f;

        // A slide lightens gravity: 1 − charge × 0.085. Example charge 9 gives 0.235; any charge
        // above about 11.8 gives zero gravity. A bulldozer restores full gravity.
        if (isOnCrouchSlide != 0)
        {
            gravityRatio = 1 - crouchSlideCharge * 0.085f;
            gravityRatio = Mathf.Clamp01(gravityRatio);
        }

        if(player.IsHoldingABulldozer())
        {
            gravityRatio = 1;
        }

        player.SetGravityRatio(gravityRatio);

        if (updateMovementControls)
        {
            
            bool isgroundedNow = player.IsGrounded();

            // When the extra-jump window runs out in the air, the air jump is taken away.
            if (marioTime > 0)
            {
                marioTime -= Time.deltaTime;

                if (marioTime <= 0) {
                    //no 3rd jump while walking stuff
                    if(!isgroundedNow)
                    {
                        doubleJumpFlag = false;
                    }
                }

                
            }

            // lastGroundedTime restarts on the frame the player leaves the ground and grows while
            // airborne.
            if (!isgroundedNow && isGrounded)
            {
                lastGroundedTime = 0;
            }
            else if (!isgroundedNow)
            {
                lastGroundedTime += Time.deltaTime;
            }

            isGrounded = isgroundedNow;
            if (isGrounded)
            {
                ResetWallJump();
                airDashFlag = false;
            }

            Vector2 movement = PlayerInput.player.GetMovement();


            // After a wall jump, steering is blended toward straight ahead, (0,1), by the lock
            // time left. Right after the jump the input is fully forward, and it is halfway back
            // when half the time remains.
            if(afterWallrunMovLock > 0)
            {
                float amount = afterWallrunMovLock / GameDataHelper.i.afterWalljumpMovLockTime;
                if (amount > 1) amount = 1;
                movement = Vector3.Lerp(movement, Vector3.up, amount);
            }
            if (GameDataHelper.i.normalizeMoveVector && movement.magnitude > 1)
            {
                movement.Normalize();
            }

            // Smoothing: axes ease toward the stick at 10 per second and back to zero at 8 per
            // second. From 0 to full takes 0.1 s and release from 1 takes 0.125 s. On x the 0
            // bound makes a reversal start from zero.
            float pullBackSpeed = 8;
            float returnSpeed = 10;

            if (movement.x == 0)
            {
                if (xInput > 0)
                {
                    xInput -= Time.deltaTime * pullBackSpeed;
                    if (xInput < 0)
                    {
                        xInput = 0;
                    }
                }
                else if (xInput < 0)
                {
                    xInput += Time.deltaTime * pullBackSpeed;
                    if (xInput > 0)
                    {
                        xInput = 0;
                    }
                }
            }
            else if (movement.x > 0)
            {
                xInput += Time.deltaTime * returnSpeed;
                xInput = Mathf.Clamp(xInput, 0, movement.x);
            }
            else
            {
                xInput -= Time.deltaTime * returnSpeed;
                xInput = Mathf.Clamp(xInput, movement.x, 0);
            }

            if (movement.y == 0)
            {
                if (yInput > 0)
                {
                    yInput -= Time.deltaTime * pullBackSpeed;
                    if (yInput < 0)
                    {
                        yInput = 0;
                    }
                }
                else if (yInput < 0)
                {
                    yInput += Time.deltaTime * pullBackSpeed;
                    if (yInput > 0)
                    {
                        yInput = 0;
                    }

                }
            }
            else if (movement.y > 0)
            {
                yInput += Time.deltaTime * returnSpeed;
                yInput = Mathf.Clamp(yInput, yInput, movement.y);
            }
            else
            {
                yInput -= Time.deltaTime * returnSpeed;
                yInput = Mathf.Clamp(yInput, movement.y, yInput);
            }

            Vector3 direction = transform.right * xInput + transform.forward * yInput;
            playerCameraControl.SetOnSlide(isOnCrouchSlide != 0 || player.isOnSlide);

            // During a crouch slide or air dash, walking is suppressed and only the slide moves
            // the player.
            if (isOnCrouchSlide != 0)
            {
                direction = Vector3.zero;
            }
            else
            {
                player.Move(direction * GetWalkSpeed());
            }

            PlayerCameraControl.instance.ShowSlideTiltEffect(player.isOnSlide);
            // On an environment slide anything in front is hit with killMode 1.
            if (player.isOnSlide)
            {
                UpdateCheckForDronesToKick(true, true, 1);
                DashLinesManager.SetValue(1, true);
                PlayerCameraControl.instance.ShowSlideLegs(true);
            } else
            {
                PlayerCameraControl.instance.ShowSlideLegs(false);
            }

            // Camera bob uses the walk amount only when grounded and not sliding; on iron sights
            // the sway input is cut to a tenth.
            float playerWalkRatio = 0;
            if (isGrounded && isOnCrouchSlide == 0 && !player.isOnSlide)
            {
                playerWalkRatio = direction.magnitude;
                
            }

            if (IsCurrentWeaponOnIronSights())
            {
                playerCameraControl.SetWalking(playerWalkRatio, xInput*0.1f, yInput*0.1f);
            } else
            {
                playerCameraControl.SetWalking(playerWalkRatio, xInput, yInput);
            }

            // A ground jump works while grounded or within 0.5 s of leaving the ground. An air
            // jump works when doubleJumpFlag is false or the extra-jump window is open; it sets
            // the flag and closes the window.
            bool isNearGround = isGrounded || lastGroundedTime < NO_FLOOR_TIME_JUMP_TOLERANCE;
            if (JumpWasPressed())
            {
                if (isNearGround || (!doubleJumpFlag) || (marioTime > 0))
                {
                    if(!isNearGround)
                    {
                        if(MainPlayer.instance.HasDoubleJump())
                        {
                            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.DoubleJump);
                        }
                        marioTime = 0;
                        doubleJumpFlag = true;
                    }
                    DoCommonJump();
                    isGrounded = false;
                }
            }

            // During an air dash gravity is reset every frame, so the dash stays level.
            if (isOnCrouchSlide == 2)
            {
                player.ResetGravity();
            }           

        }

        UpdateCamera();

        // With attacks locked, the equip routine still runs so pending weapon changes complete.
        if (attacksLocked)
        {
            UpdateWeaponEquipRoutines();
            return;
        }
            UpdateAttackControls();
    }

    internal bool IsOnSniperLockMode()
    {
        return sniperLockMode;
    }

    internal bool IsOnCarLockMode()
    {
        return carLockMode;
    }

    /// <summary>
    /// Setting the charge to zero ends a slide through the normal decay path on the next
    /// UpdateCrouch.
    /// </summary>
    internal void HaltDash()
    {
        if(isOnCrouchSlide!=0)
        {
            crouchSlideCharge = 0;
        }
    }

    /// <summary>
    /// Setting lastGroundedTime to 0.5 closes the ground-jump window at once. Jumping out of a
    /// slide blocks a new air dash until crouch is released.
    /// </summary>
    private void DoCommonJump()
    {
        lastGroundedTime = 0.5f;
        player.Jump();
        if (isOnCrouchSlide != 0)
        {
            SetUncrounchingValues();
            airDashEnablerFlag = false;
        } else
        {
            airDashEnablerFlag = true;
        }
        ResetMarioTime();
    }

    /// <summary>
    /// These checks test only the index and expect currentWeapon to be set when it is 0 or more.
    /// </summary>
    internal bool IsCurrentWeaponOnIronSights()
    {
        if (currentWeaponIndex < 0) return false;
        return currentWeapon.IsOnIronSights();
    }

    internal bool IsCurrentWeaponMelee()
    {
        if (currentWeaponIndex < 0) return false;
        return currentWeapon.IsSword();
    }

    internal bool IsCurrentWeaponFirearm()
    {
        if (currentWeaponIndex < 0) return false;
        return currentWeapon.IsFirearm();
    }

    /// <summary>
    /// Weapons with infinite ammo and swords never warn.
    /// </summary>
    internal bool NeedsAmmoWarning()
    {
        if (currentWeaponIndex >= 0)
        {
            if (currentWeapon)
            {
                if(currentWeapon.infiniteAmmo || currentWeapon.IsSword())
                {
                    return false;
                }
                if (currentWeapon.IsAmmoUnderWarning())
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Leaves any slide, locks steering for afterWalljumpMovLockTime and pushes the player forward.
    /// </summary>
    private void JumpFromWallrun()
    {
        SetUncrounchingValues();
        crouchSlideCharge = 0;
        crouchState = false;
        afterWallrunMovLock = GameDataHelper.i.afterWalljumpMovLockTime;
        player.JumpToForward();
        isGrounded = false;
    }

    /// <summary>
    /// Handles car scope, hook targeting, timed pickups, equip routines, debug weapon keys and
    /// finally passes trigger and reload input to the weapon.
    /// </summary>
    private void UpdateAttackControls()
    {
        if (IsOnCarLockMode())
        {
            // In car lock the alt trigger switches scope mode between 2 and −1.
            if (PlayerInput.player.GetFireAltTrigger())
            {
                PlayerCameraControl.instance.SetScopedMode(2);
            }
            else
            {
                PlayerCameraControl.instance.SetScopedMode(-1);
            }
        }
        isHookAvailable = false;
        // Hook targeting looks for the enemy nearest the view centre within 64 units. Bosses are
        // never hookable, and anything on the default mask between camera and enemy blocks the
        // hook.
        if (!onFatalityState && !player.IsHoldingABulldozer() && 
            player.IsGrableHookAvailable() && !onVentTravelState && !MainPlayer.instance.NoDashMode())
        {
            Vector3 rayDir = PlayerCameraControl.instance.transform.forward;
            Vector3 rayOr = PlayerCameraControl.instance.transform.position;
            float maxGrabbleCheck = 64;
            EnemyController ec = EnemyController.GetNearestEnemyOnCenter(rayOr, rayDir, maxGrabbleCheck, false, 0.975f, false);
            if (ec)
            {
                Vector3 tPos = ec.character.GetCenterPos();
                RaycastHit hit;
                bool wasSomethingHit = false;
                if(ec.character.isBoss)
                {
                    wasSomethingHit = true;
                }
                Vector3 disVector = tPos - rayOr;
                float dis = disVector.magnitude;
                if (Physics.Raycast(rayOr, disVector, out hit, dis, LayerData.instance.defaultMask))
                {
                    wasSomethingHit = true;

                }
                if (!wasSomethingHit)
                {
                    Debug.DrawLine(rayOr, tPos, Color.red);
                    isHookAvailable = true;
                    ec.HighlightThis();
                }
                // A crouch press (not dash) on a clear target fires the hook and returns, so no
                // trigger input reaches the weapon that frame.
                if(!wasSomethingHit && PlayerInput.player.GetCrouchButton() && !PlayerInput.player.GetJustDashButton())
                {
                    Debug.Log("Initializing hook shot. Crouch bt: " + PlayerInput.player.GetCrouchButton()+" j.dash bt: "+PlayerInput.player.GetJustDashButton());
                    InitGrableHookAt(ec);
                    player.GetCurrentPickup(true, true);
                    
                    return;
                }
            }
        }

        // Timed pickups charge by one per second. The M4 grenade charges only while the M4 with
        // launcher is held and otherwise resets to zero; when full it waits for a reload press and
        // shows a warning, while the others fire automatically and restart.
        if(!onFatalityState && MainPlayer.instance.IsOnStandardMode() && !MovementsLocked() && !MainPlayer.instance.NoDashMode())
        {
            foreach (TimedPickupData tp in timedPickups)
            {

                if (PlayerDataHelper.instance.HasGeneralUpgrade(tp.upgradeType) || 
                    ( tp.upgradeType == HeroUpgradeGeneral.HeroUpgradeType.M4Grenade && isUsingM4WithGrenades))
                {
                    if (tp.upgradeType == HeroUpgradeGeneral.HeroUpgradeType.M4Grenade && !isUsingM4WithGrenades)
                    {
                        tp.chargeAmount = 0;
                    }
                    else
                    {
                        tp.chargeAmount += Time.deltaTime;
                        if (tp.chargeAmount >= tp.timeToDischarge)
                        {
                            bool shouldDisCharge = true;
                            if (tp.upgradeType == HeroUpgradeGeneral.HeroUpgradeType.M4Grenade)
                            {
                                if (!PlayerInput.player.isReloadPressed())
                                {
                                    shouldDisCharge = false;
                                    InstructionTexts.instance.ShowGrenadeWarning();
                                }
                            }
                            if (shouldDisCharge)
                            {
                                DischargeTimedAttack(tp);
                                tp.chargeAmount = 0;
                            }
                        }

                        // The HUD gets the fill fraction; example charge 5 of 10 gives 0.5.
                        InGameHud.instance.UpdateTimedHud(tp.upgradeType, tp.chargeAmount / tp.timeToDischarge);
                    }
                }

                

            }
        }

        UpdateWeaponEquipRoutines();

        // Debug keys: 1–8 select indices 0–7, 9 selects 19, 0 selects 20, and F toggles the
        // flashlight. Pressing the key of the current weapon advances its iteration.
        if (GameDataHelper.i.weaponKeyboardShortcuts) {
            if(Input.GetKeyDown(KeyCode.Alpha1))
            {
                Debug.Log("seleciona arma 1 cheat");
                SelectWeaponByIndex(0, true);
            } else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                Debug.Log("seleciona arma 2 cheat");
                SelectWeaponByIndex(1, true);
            } else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                Debug.Log("seleciona arma 3 cheat");
                SelectWeaponByIndex(2, true);
            } else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                Debug.Log("seleciona arma 4 cheat");
                SelectWeaponByIndex(3, true);
            } else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                Debug.Log("seleciona arma 5 cheat");
                SelectWeaponByIndex(4, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                Debug.Log("seleciona arma 6 cheat");
                SelectWeaponByIndex(5, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                Debug.Log("seleciona arma 7 cheat");
                SelectWeaponByIndex(6, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                Debug.Log("seleciona arma 8 cheat");
                SelectWeaponByIndex(7, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                Debug.Log("seleciona arma 9 cheat");
                SelectWeaponByIndex(19, true);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                Debug.Log("seleciona arma 10 cheat");
                SelectWeaponByIndex(20, true);
            }

            else if (Input.GetKeyDown(KeyCode.F))
            {
                Debug.Log("seleciona arma flashlight swap cheat");
                SwitchFlashlight();
            }

            if (Input.GetKeyDown(KeyCode.Y))
            {
                JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.RandomKills);
            }

        }

        // Input reaches the weapon only while one is equipped and weaponOffTime has run out.
        if (currentWeaponIndex >= 0 && weaponOffTime <= 0 && currentWeapon)
        {
                currentWeapon.SetTriggerDown(PlayerInput.player.GetFireTrigger());
                currentWeapon.SetAltTriggerDown(PlayerInput.player.GetFireAltTrigger());
                currentWeapon.SetThirdTriggerDown(PlayerInput.player.GetFireThirdTrigger());
                if (PlayerInput.player.isReloadPressed())
                {
                    // A reload press also tries a reload-triggered pickup; when the reload is
                    // accepted and the upgrade is owned, the ninja-reload attack fires with a 30%
                    // chance.
                    bool done = currentWeapon.SetReload();

                    CheckHandyPickupUseCondition(false);

                    if(done && PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.NinjaReload))
                    {
                        if(Utils.Random(0f, 1f) < 0.3f)
                        {
                            DischargeTimedAttack(ninjaReloadData);
                        }
                        
                    }
                }
        }
        else if (weaponOffTime > 0)
        {
            weaponOffTime -= Time.deltaTime;
        }
    }

    private void SetUsingM4WithGrenades(bool hasit)
    {
        isUsingM4WithGrenades = hasit;
    }

    /// <summary>
    /// Spawns the attack's object at the camera; shuriken and ninja reload spawn 0.1 units below
    /// the view line.
    /// </summary>
    private void DischargeTimedAttack(TimedPickupData tp)
    {
        Vector3 usePos = PlayerCameraControl.instance.transform.position;

        if (tp.upgradeType == HeroUpgradeGeneral.HeroUpgradeType.M4Grenade)
        {
            GetCurrentWeapon().PlayAltFire();
            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.RifleGrenade);
        }
        else if (tp.upgradeType == HeroUpgradeGeneral.HeroUpgradeType.Shuriken)
        {
            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.Shuriken);
            usePos -= PlayerCameraControl.instance.transform.up * 0.1f;
        }else if (tp.upgradeType == HeroUpgradeGeneral.HeroUpgradeType.NinjaReload)
        {
            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.NinjaReload);
            usePos -= PlayerCameraControl.instance.transform.up * 0.1f;
        }

        Instantiate(tp.objRef, usePos, PlayerCameraControl.instance.transform.rotation, transform.parent);

    }

    internal void SetWeaponOffTime()
    {
        weaponOffTime = 0.5f;
    }

    /// <summary>
    /// Second half of a weapon switch: equips nextWeapon when no weapon object exists or the
    /// current one has gone inactive, provided nextWeapon is valid and weapons are shown.
    /// </summary>
    private void UpdateWeaponEquipRoutines()
    {
        if ((currentWeaponIndex >= 0 && currentWeapon == null && nextWeapon >= 0 && isShowing) || (currentWeapon != null && !currentWeapon.gameObject.activeSelf && nextWeapon >= 0 && isShowing))
        {
            EquipWeapon(nextWeapon);
            unequippingWeapon = false;
        }
    }

    /// <summary>
    /// Used after a scripted turn so UpdateCamera keeps the new yaw instead of rotating back.
    /// </summary>
    internal void SetYLookRotationFrom(Transform tref)
    {
        xRotation = tref.rotation.eulerAngles.y;
    }

    /// <summary>
    /// Within 3 units on the interactable layer, a roulette weapon shows a prompt; pressing
    /// interact collects it, otherwise it gets its rollover call.
    /// </summary>
    private void UpdateInteraction()
    {
        RaycastHit hit;
        Vector3 origin = PlayerCameraControl.instance.transform.position;
        Vector3 dir = PlayerCameraControl.instance.transform.forward;
        
        if (Physics.Raycast(origin, dir, out hit, 3, LayerData.instance.GetInteractableLayer() ))
        {
            InteractableRoulleteWeapon irw = hit.collider.gameObject.GetComponent<InteractableRoulleteWeapon>();
            if(irw)
            {
                InGameHud.instance.ShowRouletteText("[E] PICK");
                if (PlayerInput.GetDefaultPlayer().isInteractPressing())
                {
                    CollectRoullete(irw);
                    return;
                }
                irw.OnRollover();
            }
            
        }
    }

    internal void CollectRoullete(InteractableRoulleteWeapon irw)
    {
        // The pickup object is destroyed before the weapon is selected through MainPlayer.
        Destroy(irw.gameObject);
        MainPlayer.ForceSelectWeapon(irw.weaponIndex);
    }

    internal void PlaySwordDeflectAnimation(Vector3 contactPoint, Vector3 hitDirection)
    {
        currentWeapon.SetDeflect();
    }

    internal bool IsUsingASword()
    {
        if (currentWeaponIndex < 0) return false;
        return currentWeapon.IsSword();
    }

    internal bool IsUsingSniper()
    {
        if (currentWeaponIndex < 0) return false;
        return currentWeapon.isSniperWeapon;
   
    }

    internal bool IsUsingBulletLeadType()
    {
        if (currentWeaponIndex < 0) return false;
        return currentWeapon.IsUsingBulletLeadType();
    }

    /// <summary>
    /// Starts vent travel at the entrance, heading for waypoint 0; UpdateVentAction moves the
    /// player from here on.
    /// </summary>
    private void InitVentPass(VentEntrance ventEntrance)
    {
        PlayerCameraControl.instance.EnterVentMode(ventEntrance);
        currentVentIndex = 0;
        ventRatio = 0;
        currentVent = ventEntrance;
        SetPositionAt(ventEntrance.transform.position);
        player.lockMovement = true;
        onVentTravelState = true;
        MainPlayer.instance.RemoveVentRef();
    }

    private void PlayDuctSound(bool pit)
    {
        ductSoundObj.SetActive(pit);
    }

    private void PlayWallRunSound(bool pit)
    {
        wallrunSoundObj.SetActive(pit);
    }

    /// <summary>
    /// Moves the player along the vent path. Segment 0 runs from the entrance to waypoint 0, then
    /// from waypoint to waypoint.
    /// </summary>
    private void UpdateVentAction()
    {
        if (!onVentTravelState)
        {
            return;
        }
        PlayDuctSound(true);
        DashLinesManager.SetValue(1, true);
        PlayerCameraControl.instance.ShowSlideLegs(true);

        Vector3 prev;
        Vector3 curr;
        if(currentVentIndex == 0)
        {
            prev = currentVent.transform.position;
            curr = currentVent.waypoints[0].position;
        } else
        {
            prev = currentVent.waypoints[currentVentIndex-1].position;
            curr = currentVent.waypoints[currentVentIndex].position;
        }
        float dist = Vector3.Distance( prev, curr);
        // Progress grows by ventTravelSpeed / length × 1.5 per second, so the speed is constant.
        // Example speed 5: 7.5 units per second, and a 10-unit segment takes 1.33 s.
        float timetowait = ventTravelSpeed / dist;

        float speeduppy = 1;
        if(PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.FastSlide))
        {
            speeduppy = GameDataHelper.i.fastSlideBoostRatio;
            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.FastSlide);
        }

        ventRatio += timetowait * Time.deltaTime * 1.5f * speeduppy;
        // Progress past 1 moves to the next segment and the overshoot is carried over. After the
        // last waypoint the player is placed 0.5 units beyond it along the last segment and travel
        // ends.
        if (ventRatio > 1)
        {
            currentVentIndex++;
            Debug.Log("Vent - go to next node!"+currentVentIndex);
            if (currentVentIndex >= currentVent.waypoints.Length)
            {
                Vector3 ventexit = (curr - prev).normalized;
                player.SetPosition( curr +  ventexit*0.5f);
                EndVentTravel();
            }
            ventRatio -= 1;
            return;
            
        } else {
            // The player rides 0.125 below the path and faces the target until 80% of the segment.
            player.SetPosition(Vector3.Lerp(prev, curr, ventRatio) + Vector3.up*-0.125f);
            if(ventRatio < 0.8f)
            {
                transform.LookAt(curr);
            }
            }
        ventDir = transform.forward;
        UpdateCheckForDronesToKick(true, true, 1);

    }

    private void EndVentTravel()
    {
        PlayerCameraControl.instance.EnterVentMode(null);
        player.lockMovement = false;
        onVentTravelState = false;
        PlayDuctSound(false);
    }

    /// <summary>
    /// The player turns to the enemy and character movement is locked; UpdateGrableHook does the
    /// pull from the next frame.
    /// </summary>
    private void InitGrableHookAt(EnemyController ec)
    {
        Vector3 ecPos = ec.character.GetCenterPos();
        player.LookAt(ecPos);

        currentGrableEnemy = ec;
        onGrableHook = true;

        player.LockJustCharMovement(true);

        UpdateChainRender(ecPos);

        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.GrapplingHook);

        grabbleSpeedAccel = 1;
    }

    private void UpdateChainRender(Vector3 targetPos)
    {
        grableChainLineRenderer.gameObject.SetActive(true);
        Vector3 playerPos = player.GetCenterPos();


        grableChainLineRenderer.SetPosition(0, targetPos);
        grableChainLineRenderer.SetPosition(1, playerPos);
        grableChainLineRenderer.useWorldSpace = true;
    }

    /// <summary>
    /// The hook ends if the target is destroyed or no longer huntable. Within 3 units the enemy is
    /// kicked with killMode 2.
    /// </summary>
    private void UpdateGrableHook()
    {
        if(currentGrableEnemy == null)
        {
            EndGrableHook();
            return;
        }

        if(!currentGrableEnemy.IsAvailableForHunt())        
        {
            EndGrableHook();
            return;
        }

        if(Vector3.Distance(transform.position, currentGrableEnemy.transform.position)<3)
        {

            KickedFella(currentGrableEnemy, false,2);
            player.FlagHookshotFinishMade();
            EndGrableHook();
            return;
        } else
        {
            player.ResetGravity();
            lastGrabbleDir = (currentGrableEnemy.transform.position - transform.position);
            lastGrabbleDir.Normalize();
            player.SetForceVector(lastGrabbleDir);
            // The pull speed is grabbleSpeed × accel, and accel rises by 1.5 per second up to 2.5.
            // Example: 15 units per second at first and 37.5 after one second.
            player.SetPosition(player.transform.position + lastGrabbleDir * (Time.deltaTime * grabbleSpeed * grabbleSpeedAccel));
            
                grabbleSpeedAccel = Mathf.Clamp(grabbleSpeedAccel + Time.deltaTime * 1.5f, 1, 2.5f);
        }
        UpdateChainRender(currentGrableEnemy.character.GetCenterPos());
    }

    /// <summary>
    /// Ending gives back the air jump (with the ability) and the air dash, and throws the player on
    /// with five times the last pull direction.
    /// </summary>
    private void EndGrableHook()
    {
        grableChainLineRenderer.gameObject.SetActive(false);

        if(MainPlayer.instance.HasDoubleJump())
        {
            doubleJumpFlag = false;
        }
        
        airDashFlag = false;
        player.LockJustCharMovement(false);
        Debug.Log("CABOU GRAB!");
        player.SetForceVector(lastGrabbleDir * 5);
        onGrableHook = false;
    }

    /// <summary>
    /// An existing slide charge is kept and otherwise refreshed. The character controller is
    /// disabled so the transform can be moved directly.
    /// </summary>
    private void InitDeskDash(DashableObject dashableObj)
    {
        currentDashable = dashableObj;
        deskDashDir = transform.forward;
        if (crouchSlideCharge <= 0)
        {
            crouchSlideCharge = GetWalkSpeed() * initialSlideStrengthRatio;
        }
        PlayerCameraControl.instance.ShowDashTiltEffect(true);
        onDeskTravelState = true;
        MainPlayer.instance.EnableCharacterController(false);
        PlayerCameraControl.instance.ShowSlideLegs(true);
    }

    /// <summary>
    /// Moves the player at crouchSlideCharge units per second until it leaves the dashable volume.
    /// UpdateCrouch does not run during desk travel, so the charge stays constant.
    /// </summary>
    private void UpdateDeskAction()
    {
        if (!onDeskTravelState)
        {
            return;
        }
        PlayerCameraControl.instance.ShowSlideLegs(true);
        if (currentDashable == null || !currentDashable.IsPointInside(transform.position))
        {

            EndDeskTravel();
            return;
        }

        transform.position = transform.position + deskDashDir * Time.deltaTime * crouchSlideCharge * 1f;
        UpdateCheckForDronesToKick(true,true,0);
    }

    /// <summary>
    /// Timeline: locked and invincible now, message at 0.5 s, area attack at 1.5 s, and unlocked
    /// 1.5 s after that.
    /// </summary>
    internal void InitDesperateSamurai()
    {
        player.LockMovement(true);
        LockPlayerAttacks(true);
        player.SetInvencibility(true);
        GetCurrentWeapon().InitSpecialAttack();
        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.DesperateSamurai);
        Invoke("ShowDesperateSamuraiMessage", 0.5f);
        Invoke("DoDesperateSamuraiAttackFinal", 1.5f);
    }

    public void ShowDesperateSamuraiMessage()
    {
        if (MadMulletCopTM.instance.OnGameMode())
        {
            MessageLiveSystem.ShowWarningMessageOnWorld(StringMap.getText("CARD_DESPERATE_SAMURAI"), playerCameraControl.transform.position + playerCameraControl.transform.forward * 5.5f, Color.red, true, true);
        }
    }

    internal void DebugControlConditions()
    {
        Debug.Log("Controls Debug. gamepaused: "+MadMulletCopTM.instance.GameIsPaused());
    }

    /// <summary>
    /// Hits every enemy within 12 units; an ice melee weapon freezes them instead of cutting.
    /// </summary>
    public void DoDesperateSamuraiAttackFinal()
    {
        bool ice = false;
        WeaponBase cw = GetCurrentWeapon();
        if (cw)
        {
            WeaponMelee wm = cw as WeaponMelee;
            if(wm)
            {
                ice = wm.isIceVersion;
            }
        }


        bool isSlow = MadMulletCopTM.IsLeisureMode();
        List<EnemyController> ecs = EnemyController.GetEnemiesClose(transform.position, 12);
        playerCameraControl.ShowScreenBlinkDesperateSamurai();
        foreach (EnemyController ec in ecs)
        {
            if (ice)
            {
                ec.ReceiveSamuraiAttack(CharacterZero.DamageType.Freeze);
            }        
            else
            {
                ec.ReceiveSamuraiAttack(CharacterZero.DamageType.Sword);
            }
        }

        Debug.Log("Desperate samurai final");
        Invoke("DesperateLateVulnerability", 1.5f);
    }

    public void DesperateLateVulnerability()
    {
        player.SetInvencibility(false);
        player.LockMovement(false);
        LockPlayerAttacks(false);

    }

    /// <summary>
    /// Expects currentWeapon to be set when the index is 0 or more.
    /// </summary>
    internal void PlayerWasDamaged()
    {
        if(currentWeaponIndex>=0)
        {
            currentWeapon.OwnerWasDamaged();
        }
    }

    /// <summary>
    /// Gives the player a small push along the dash direction after re-enabling the character
    /// controller.
    /// </summary>
    private void EndDeskTravel()
    {
        PlayerCameraControl.instance.ShowDashTiltEffect(false);
        MainPlayer.instance.EnableCharacterController(true);
        transform.position = transform.position + deskDashDir * Time.deltaTime * 4;
        onDeskTravelState = false;
        PlayerCameraControl.instance.ShowSlideLegs(false);
    }

    



    /// <summary>
    /// Tries a fatality on an enemy within 3.5 units in view, with crouch held. It needs a fatality
    /// pickup, a clear line to the enemy and nothing within 0.5 below the final position. A slide
    /// forces a full kick instead, and false lets the caller kick normally.
    /// </summary>
    private bool CheckFatality(bool forceKickAll = false, bool avoidShowingKick = false, bool forceFullKick = false)
    {
        //FATALITY && HARD KICKS
        if (!PlayerInput.player.GetCrouchButton())
        {
            return false;
        }
        if(player.NoDashMode())
        {
            return false;
        }
        EnemyController ec = EnemyController.GetNearestEnemyOnViewForFatality(transform.position, transform.forward, 3.5f, forceKickAll);
        if (ec)
        {
            Vector3 posEC = ec.transform.position;
            posEC.y = transform.position.y;

            if (player.isOnSlide)
            {
                forceFullKick = true;
            }
 
            bool wasFlashlight = MainPlayer.instance.GetFatalityPickup() != Pickup.PickupType.Nothing;
        
            if (!forceFullKick && wasFlashlight && !onDeskTravelState && !onVentTravelState && MainPlayer.instance.IsPossibleFinishMove())
            {

              

                Vector3 targ = ec.character.GetCenterPos() -player.GetCenterPos();
                float dis = targ.magnitude;
                Debug.Log("Fatality Attempt 0 with " + ec);
                RaycastHit hit;
                bool wasSomethingHit = false;
                if (Physics.Raycast(player.GetCenterPos(), targ, out hit,dis, LayerData.instance.defaultMask))
                {
                    Debug.DrawLine(player.GetCenterPos(), hit.point, Color.red, 5f);
                    Debug.Log("Fatality Attempt but, first test hit a " + hit.collider);
                    wasSomethingHit = true;
                }

                if (wasSomethingHit)
                {
                    return false;
                }
               
                Vector3 fp = player.GetFatalityFinalPos(ec);

                if (Physics.Raycast(fp, -Vector3.up, out hit, 0.5f, LayerData.instance.defaultMask))
                {                    
                    Debug.Log("Fatality Attempt but, second test hit a " + hit.collider + " at dis: " + hit.distance);
                    Debug.DrawLine(fp,hit.point,Color.blue,5f);
                    wasSomethingHit = true;
                }

                if (wasSomethingHit)
                {
                    return false;
                }

                InitFatalityMode(ec,MainPlayer.instance.GetFatalityPickup());
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// A fatality that starts takes over and returns false. Otherwise the nearest enemy within 1.5
    /// is kicked, or else the nearest kickable object, whose return code picks the sound. Returns
    /// true only for an object kick.
    /// </summary>
    private bool UpdateCheckForDronesToKick(bool forceKickAll = false, bool avoidShowingKick = false, int killMode = 0)
    {
        //Hard kick
        if (isKickLocked)
        {
            return false;
        }
        // killMode 1 (environment slide or vent) forces a full kick instead of a fatality.
        if(CheckFatality(forceKickAll, avoidShowingKick, (killMode == 1)))
        {
            
            return false;
        }
        bool t = false;
        EnemyController nearbyFella = EnemyController.GetNearestEnemyOnView(transform.position, transform.forward, 1.5f, forceKickAll);
        if (!KickedFella(nearbyFella, avoidShowingKick, killMode))
        {
            IKickable kickable = Kickable.GetNearestKickable(transform.position, transform.forward,1.5f,!crouchState);
            if (kickable != null)
            {
                int kickSomeshit = kickable.ReceiveKick(666, transform.position, CharacterZero.DamageType.Kick, transform.forward);
                
                if (kickable.ShowKickAnimation() && !avoidShowingKick)
                {
                    PlayerCameraControl.instance.SetScreenShake(2.5f);
                    ShowKickLegs();
                    ShowKickResults(kickable);
                } else
                {
                    PlayerCameraControl.instance.SetScreenShake(2.25f);
                }
                KickedSomethingSound(kickSomeshit);
                t = true;
            }
        }
        return t;
    }

    /// <summary>
    /// A slide always kills (killMode 1), with a longer spin on spinnable enemies. A nonzero
    /// killMode kills outright; killMode 0 is a plain kick, which can be blocked, and a block ends
    /// the slide charge. Returns true whenever an enemy was given.
    /// </summary>
    private bool KickedFella(EnemyController nearbyFella, bool avoidShowingKick = false, int killMode = 0)
    {
        if(!nearbyFella)
        {
            return false;
        }
        
        
        Vector3 posEC = nearbyFella.transform.position;
        posEC.y = transform.position.y;
        
        bool wasBlocked = false;

        float overdriveRatioTiming = 1f;



        if (player.isOnSlide)
        {
            killMode = 1;
            JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.Slider);
            if (nearbyFella.IsSlideSpinnable())
            {
                overdriveRatioTiming = 1.5f;
            }
        }
        if(player.isOnSlide)
        {
            GameDataHelper.FlagAchievCount(29);
        }
            if (killMode != 0)
        {
            nearbyFella.KillByPlayerVentKick(transform.position, PlayerCameraControl.instance.transform.forward, overdriveRatioTiming);
        }else
        {
            wasBlocked = nearbyFella.HitByPlayerKick(transform.position, PlayerCameraControl.instance.transform.forward);
            PlayerKickedAnEnemy();
        }        

        playerCameraControl.ShowKickHitEffect();
        PlayerCameraControl.instance.SetScreenShake(2.5f);
        if (!avoidShowingKick)
        {
            ShowKickLegs(nearbyFella.character.materialType == CharacterZero.MaterialType.flesh);
        }

        KickedSomethingSound();

        if (wasBlocked)
        {
            MessageLiveSystem.ShowKickBlockedMessage(transform.position + transform.forward * 5.5f, false, nearbyFella.character);
            crouchSlideCharge = 0;    
            
        }
        return true;
       
    }

    private void PlayerKickedAnEnemy()
    {
        if (!player.isOnSlide)
        {
            GameDataHelper.FlagAchievCount(30);
        }
        if(PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.KicknShoot))
        {
            MainPlayer.instance.FlagKicknShootBonus();
        }
    }

    /// <summary>
    /// Stands the player up, turns the body to face the enemy on the horizontal plane and syncs
    /// xRotation so UpdateCamera keeps that facing, then locks the camera.
    /// </summary>
    internal void InitFatalityMode(EnemyController nearbyFella,Pickup.PickupType currentPickup, bool stopAfterHit = false)
    {

        onFatalityState = true;
        SetUncrounchingValues();

        Vector3 posEC = nearbyFella.transform.position;
        posEC.y = transform.position.y;        
        transform.LookAt(posEC);

        SetYLookRotationFrom(transform);

        PlayerCameraControl.instance.LockCameraMovement(true, false);

        MainPlayer.instance.InitFatalityMode(nearbyFella, stopAfterHit);
    }

    private void UpdateFatality()
    {
    }

    /// <summary>
    /// Update returns right after UpdateFatality while onFatalityState is set, so this call is what
    /// gives control back.
    /// </summary>
    public void EndFatalityMode()
    {
        PlayerCameraControl.instance.LockCameraMovement(false, true);
        onFatalityState = false;
    }

    
    private void ShowKickResults(IKickable kickable)
    {
        kickable.IsFrozen();
    }

    public void ShowKickEffectAndAll(bool showEffect = true)
    {
        PlayerCameraControl.instance.SetScreenShake(2.5f);
        ShowKickLegs(showEffect);
        PlayerSoundHelper.PlayKickedSomething();
    }

    private void ShowKickLegs(bool showKickEffect = false)
    {
        PlayerCameraControl.instance.ShowKickLegs(showKickEffect);
    }

    /// <summary>
    /// Runs on each UpdateCrouch frame without crouch, kicking the nearest kickable within 1.5
    /// units in front.
    /// </summary>
    public void Kickdoors()
    {        
        if (isKickLocked)
        {
            return;
        }
        IKickable kickable = Kickable.GetNearestKickable(transform.position, transform.forward,1.5f,!crouchState);
        if (kickable != null)
        {
            int kickSomeshit = kickable.ReceiveKick(666, transform.position, CharacterZero.DamageType.Kick, transform.forward);
            ShowKickResults(kickable);
            if (kickable.ShowKickAnimation())
            {
                PlayerCameraControl.instance.SetScreenShake(2.5f);
                ShowKickLegs();
            }
            KickedSomethingSound(kickSomeshit);
        }        
    }

    /// <summary>
    /// A positive code means something was hit; zero or less plays the miss sound.
    /// </summary>
    private void KickedSomethingSound(int kickCode = 1)
    {
        if(kickCode > 0)
        {
            PlayerSoundHelper.PlayKickedSomething();
        }else
        {
            PlayerSoundHelper.PlayKickedNothing();
        }
        
    }

    private void KickedNothingSound()
    {
        PlayerSoundHelper.PlayKickedNothing();
    }

    public int GetSelectedWeaponIndex()
    {
        return currentWeaponIndex;
    }

    public int GetDefaultWeaponIndex()
    {
        return PlayerDataHelper.instance.GetDefaultWeaponIndex();
    }

    /// <summary>
    /// Returns the weapon behind the flashlight while a non-weapon item is held.
    /// </summary>
    public int GetWeaponIndex()
    {
        if(currentWeaponIndex<FLASHLIGHT_INDEX)
        {
            return currentWeaponIndex;
        }
        return weaponBeforeFlashlight;
    }

    /// <summary>
    /// Switches at once instead of waiting for the unequip. A negative index unequips and leaves
    /// nothing equipped.
    /// </summary>
    public void EquipWeaponWithSlowPickup(int nextWeapon, bool usingSlowPickup = true)
    {       
        //unequip first!
        if (currentWeaponIndex >= 0)
        {            
            UnequipCurrentWeapon();
            
        }


        Debug.Log("equip weapon with slow pickup. wep: "+nextWeapon);
        currentWeaponIndex = nextWeapon;
        this.nextWeapon = currentWeaponIndex;
        currentWeapon = GetCurrentWeapon();
        if (nextWeapon < 0) return;
        currentWeapon.GetComponent<GRI_Base>().SetFastIntro(!usingSlowPickup);
        currentWeapon.gameObject.SetActive(true);
        currentWeapon.EquipIt(this, playerCameraControl);
    }

    internal bool IsPlayerArmedWithM4RifleAndGrenadeLauncher()
    {
        WeaponBase wb = GetCurrentWeapon();
        if (!wb) return false;
        return wb.IsEquippedWithM4GrenadeLauncher();
    }

    /// <summary>
    /// unequippingWeapon tells EquipFlashlight that a change is pending.
    /// </summary>
    private void UnequipCurrentWeapon()
    {
        Debug.Log("!---- unequip current weapon ----!");
        if (currentWeapon)
        {
            Debug.Log("!---- current weapon to unequip: " + currentWeapon + "----!");
            currentWeapon.UnequipIt();
            unequippingWeapon = true;
        }
        PlayerSoundHelper.PlayPlayerSound(PlayerSoundHelper.instance.weaponUnequip);
    }

    internal void FlagWeaponNewFloorIsIn()
    {
        if (GetCurrentWeapon() != null)
        {
            GetCurrentWeapon().FlagWeaponNewFloorIsIn();
        }
    }

    /// <summary>
    /// Equips at once: fast pickup unless on an elevator or slow pickup is forced. A negative index
    /// leaves nothing equipped but still informs the phone HUD. Some weapon and upgrade-index
    /// combinations flag achievement counters.
    /// </summary>
    private void EquipWeapon(int nextWeapon, bool forceSlowPickup = false)
    {
        Debug.Log("weapon was unequipped so we're equipping this one " + nextWeapon+" upgrade index: "+PlayerDataHelper.instance.GetUpgradeIndex(nextWeapon));
        isShowing = true;
        currentWeaponIndex = nextWeapon;
        currentWeapon = GetCurrentWeapon();
        HudPhone.instance.FlagPlayerWithWeapon(nextWeapon >= 0);
        if (nextWeapon < 0)
        {
            return;
        }

        Debug.Log("-Equip weapon next" + nextWeapon);

        bool canUseFastPickup = !MainPlayer.IsOnElevator();
        
        if(forceSlowPickup)
        {
            canUseFastPickup = false;
        }


        currentWeapon.GetComponent<GRI_Base>().SetFastIntro(canUseFastPickup);
        currentWeapon.gameObject.SetActive(true);        
        currentWeapon.EquipIt(this, playerCameraControl);
        player.WeaponEquipStart();
        int weapind = nextWeapon;
        int upgrdindx = PlayerDataHelper.instance.GetUpgradeIndex(currentWeaponIndex);
        //achiev!
        if (weapind == 0 || weapind == 8)
        {
            GameDataHelper.FlagAchievCount(6); // swords
        }

        if (weapind == 2)
        {
            GameDataHelper.FlagAchievCount(7); // cane shotguns
        }

        if (weapind == 3)
        {
            GameDataHelper.FlagAchievCount(8); // skullsloadh
        }

        if(weapind == 7)
        {
            GameDataHelper.FlagAchievCount(11);
        }

        if(weapind == 5)
        {
            GameDataHelper.FlagAchievCount(12);
        }

        if(weapind == 9)
        {
            GameDataHelper.FlagAchievCount(13);
        }

        if(weapind == 2 && upgrdindx >0)
        {
            GameDataHelper.FlagAchievCount(15);
        }
        if (weapind == 3 && upgrdindx > 1)
        {
            GameDataHelper.FlagAchievCount(16);
        }
        if (weapind == 7 && upgrdindx > 1)
        {
            GameDataHelper.FlagAchievCount(19);
        }

        Debug.Log("<color=red>wep " + weapind + "-" + upgrdindx + "</color>");

        if( (weapind == 1 && upgrdindx > 1) ||
            (weapind == 7 && upgrdindx > 0) ||
            (weapind == 4 && upgrdindx > 0) ||
            (weapind == 6 && upgrdindx > 0))
        {
            GameDataHelper.FlagAchievCount(14);
        }
        
    }

    public static bool IsPistol(int i)
    {
        return i == 1;
    }

    public static bool IsSword(int i)
    {
        return i == 0 || i == 8;
    }

    public static bool IsShotgun(int i)
    {
        return i == 2;                
    }
    public static bool IsSMG(int i)
    {
        return i == 3 || i == 6;
    }
    public static bool IsRailgun(int i)
    {
        return i == 7;
    }

    public static bool IsFingerGun(int i)
    {
        return i == 9;
    }

    /// <summary>
    /// A negative extraIndex only restores the remembered weapon index and equips nothing.
    /// Otherwise it switches to or from the flashlight when the state differs, and repeats the
    /// equip if a change is pending.
    /// </summary>
    internal void EquipFlashlight(bool v, int extraIndex = 0)
    {
        if (extraIndex < 0)
        {
            currentWeaponIndex = weaponBeforeFlashlight;
            return;
            
        }
        SetShowWeaponsFlag();
        bool isFl = currentWeaponIndex >= FLASHLIGHT_INDEX;

        Debug.Log("is using flashlight"+isFl+" v: "+v+" curr wep index "+currentWeaponIndex + " fl index: "+FLASHLIGHT_INDEX + " extraI"+ extraIndex+" weaponBeforeFlashlight: "+ weaponBeforeFlashlight);
        if (isFl != v)
        {
            if (v)
            {
                EquipFlashLightAtOnce(extraIndex);
                return;
            }
            else
            {
                SelectWeaponByIndex(weaponBeforeFlashlight);

            }
            
        }else
        {
            if (unequippingWeapon & v)
            {
                EquipFlashLightAtOnce(extraIndex);
            }
        }
    }

    private bool isUsingFlashlightSomewhat()
    {
        return currentWeaponIndex >= FLASHLIGHT_INDEX;
    }

    /// <summary>
    /// The weapon is remembered only when a real weapon is held, so switching between non-weapon
    /// items keeps the original weapon. Example extraIndex 1 selects index 11.
    /// </summary>
    public void EquipFlashLightAtOnce(int extraIndex = 0)
    {
        Debug.Log("equip non weapon at once "+extraIndex);
        bool isFl = isUsingFlashlightSomewhat();
        if (currentWeaponIndex < FLASHLIGHT_INDEX)
        {

            Debug.Log("WBFL set" + currentWeaponIndex);
            weaponBeforeFlashlight = currentWeaponIndex;
        } else
        {
            Debug.Log("CURRENT WEAPON IS FLASHLIGHT! " + currentWeaponIndex + " wow! " + GetCurrentWeapon());
        }
        int nextindex = FLASHLIGHT_INDEX + extraIndex;
        SelectWeaponByIndex(nextindex);
    }

    /// <summary>
    /// Toggles between the flashlight and the remembered weapon.
    /// </summary>
    private void SwitchFlashlight(int extraIndex = 0)
    {
        if (currentWeaponIndex < FLASHLIGHT_INDEX)
        {
            EquipFlashLightAtOnce(extraIndex);
        }else
        {
            SelectWeaponByIndex(weaponBeforeFlashlight);
        }
    }

    /// <summary>
    /// With nothing equipped the weapon is equipped at once; otherwise the current one is
    /// unequipped and UpdateWeaponEquipRoutines equips the new one later.
    /// </summary>
    public void SelectWeaponByIndex(int index, bool checkNextIteration = false)
    {
        Debug.Log("SELECT WEAPON BY INDEX: " + index);

        //if it's the same, just next card iteration
        if(checkNextIteration && index == currentWeaponIndex)
        {
            PlayerDataHelper.instance.NextWeaponIteration(index);
        }

        nextWeapon = index;
        if (currentWeaponIndex < 0)
        {
            EquipWeapon(index);
        } else
        {
            TriggerWeaponChange();
        }
       

    }

    /// <summary>
    /// Cycles nextWeapon through 0–4 and wraps to 0.
    /// </summary>
    internal void SelectNextWeapon(bool v)
    {
        nextWeapon++;
        if (nextWeapon >= 5)
        {
            nextWeapon = 0;
        }
        TriggerWeaponChange();
    }

    /// <summary>
    /// Without a weapon object nothing happens here; nextWeapon is then picked up by
    /// UpdateWeaponEquipRoutines.
    /// </summary>
    private void TriggerWeaponChange()
    {
        if (!currentWeapon)
        {
            return;
        }
        UnequipCurrentWeapon();
    }

    /// <summary>
    /// Look input is ignored while movement is locked, except in sniper lock. Scoping cuts it to an
    /// eighth. Example: look 2 with sensitivity 100 gives 2 degrees, or 0.25 scoped.
    /// </summary>
    private void UpdateCamera()
    {
        Vector2 lookData = PlayerInput.player.GetLook();
        if (movementLocked && !sniperLockMode)
        {
            lookData = Vector2.zero;
        }

        float zoomRatio = 1;
        if(PlayerCameraControl.instance.IsOnScopeMode())
        {
            zoomRatio = 0.125f;
        }

        float mouseX = lookData.x * mouseSensivity * 0.01f * zoomRatio;
        float mouseY = lookData.y * mouseSensivity * 0.01f * zoomRatio;
        // With time stopped, look is zeroed so the view does not move during a freeze.
        if(Time.timeScale == 0)
        {
            mouseX = 0;
            mouseY = 0;
        }
        playerCameraControl.UpdateMouseLook(mouseY, mouseX);

        xRotation += mouseX;

        // Sniper lock keeps the yaw within 45 degrees of the captured centre, unless camera input
        // is locked.
        if (sniperLockMode)
        {
            if(!PlayerCameraControl.instance.IsPlayerCameraInputLocked())
            {
                if (xRotation < currentSniperLockCenter - sniperBounds)
                {
                    xRotation = currentSniperLockCenter - sniperBounds;
                }
                else if (xRotation > currentSniperLockCenter + sniperBounds)
                {
                    xRotation = currentSniperLockCenter + sniperBounds;
                }
            }
        }

        // Only yaw is applied to the body; pitch goes to the camera control through
        // UpdateMouseLook.
        transform.localRotation = Quaternion.Euler(0, xRotation, 0);
    }
}
