/*
 * Runs one weapon. Update counts down the fire-rate timer (currentROF) and the reload timer, then
 * UpdateWeaponInners turns the trigger state into shots. A shot goes through ShootBullet, then
 * DoShoot, then MakeBullet, which spawns or pools a bullet, aims it with spread and optional
 * auto-aim, and applies damage modifiers and player upgrades. Outside input arrives through
 * SetTriggerDown and SetAltTriggerDown. Berserk mode clones this GameObject as a mirrored second
 * weapon in berserkComp and alternates shots between the two hands. EquipIt must run before
 * camera-based aiming works, because it stores cameraControl.
 */
using FMODUnity;
using System;
using UnityEngine;
using UnityEngine.Events;
using static UnityEngine.ParticleSystem;

public class WeaponBase : MonoBehaviour
{
    public float shootRange = 128f;
    /// <summary>
    /// Loaded into currentROF after each shot and counted down with Time.deltaTime, so the unit is
    /// seconds: 0.2 allows at most five shots per second.
    /// </summary>
    public float msBetweenShots = 0.2f;
    /// <summary>
    /// Seconds that reloadTimer blocks firing after CallWeaponReload, measured with Time.deltaTime
    /// like msBetweenShots.
    /// </summary>
    public float msToReload = 1f;
    public float screenShakeIntensity = 1f;
    /// <summary>
    /// EquipIt loads this into reloadTimer, so a freshly equipped weapon cannot fire for half a
    /// second.
    /// </summary>
    const float equipTime = 0.5f;
    public GameObject bulletObjRef;
    public GameObject bulletObjRefAlt;
    public PanPoolable poolableBulletRef;
    public float spreadRatio;
    public int magazineSize = 10;
    /// <summary>
    /// Applied in DoShoot only when it differs from 1, and always scaled from the bullet's
    /// originalDamage.
    /// </summary>
    internal float damageRatio = 1f;
    public bool isBulletLeadType = true;
    public bool isFirearm = true;
    /// <summary>
    /// A negative value skips the HandChainAmmo animation in DoShoot; EquipIt passes the value to
    /// HandChainAmmo.ChangeAmmoCode.
    /// </summary>
    public int chainAmmoCode = -1;
    public bool isMainWeapon = true;
    public bool isAutomatic = false;
    public GameObject automaticSoundObject;
    private bool useAutoSoundObj;
    /// <summary>
    /// Set when IsTriggerDown hands out a shot and cleared once the trigger is released, so a
    /// non-automatic weapon fires once per press.
    /// </summary>
    private bool dogWasUsed = true;
    /// <summary>
    /// Seconds left before the next shot is allowed; zero or below means ready.
    /// </summary>
    internal float currentROF;
    internal float specialTime = 3f;
    public GRI_Base griBase;
    public int currentMagazine;
    public bool infiniteAmmo;
    public bool isDeflectableBuffSword = false;
    /// <summary>
    /// Chooses which hand fires next in berserk mode; it flips after every berserk shot.
    /// </summary>
    internal bool berserkone = true;
    internal CharacterBasic owner;
    internal bool isPlayerWeapon;
    public bool avoidShotRepeat;
    public bool useLoopingShots;
    /// <summary>
    /// Non-null only on the main weapon while berserk mode is active, and holds the mirrored clone.
    /// </summary>
    public WeaponBase berserkComp;
    public bool blockDashTilt;
    public bool hasChargedShot;
    private float chargeShotAmount;
    private bool isCharging;

    public Pickup.PickupType pickupAfterElevatorExit;
    public float kickOnShoot = 0f;

    public ParticleSystem extraMuzzle;
    private bool usesExtraMuzzle;
    public bool usingCenteredVer = false;
    private bool triggerIsOn;
    private bool triggerChargeIsOn;
    internal float specialTimeEvent = 0;
    public bool usesAim;
    private bool onIronSights;
    private bool triggerWasOn;
    public bool forceGRIShootingEffects = false;

    public CartridgeSoundOnShot cartridgeSoundOnShot;
    public enum CartridgeSoundOnShot { Nothing, Bullet, Cartridge }

    /// <summary>
    /// Plays the griBase shooting effects without firing, unless playShootingEffects is off.
    /// </summary>
    public void ForceShootingEffects()
    {
        if (playShootingEffects)
        {
            griBase.PlayShootingEffects();
        }        
    }

    /// <summary>
    /// Each bonus is checked on its own, so one bullet can meet several. Each met condition calls
    /// SetDoubleDamage and then its MainPlayer flag method, which turns the bonus off or records
    /// it. Frost needs a full magazine, as in CheckFrostShotCondition.
    /// </summary>
    internal void ProcessBulletUpgrades(Bullet b)
    {
        if (MainPlayer.instance.kickAndShootBonus)
        {
            b.SetDoubleDamage(2f);
            MainPlayer.instance.FlagKicknShootBonus(false);
        }
        if (MainPlayer.instance.WeaponBuyerCondition())
        {
            b.SetDoubleDamage(2f);
            MainPlayer.instance.FlagWeaponBuyerShot();
        }
        if (MainPlayer.instance.ArtOfWarCondition())
        {
            b.SetDoubleDamage(2f);
            MainPlayer.instance.FlagArtOfWarShot();
        }
        if (MainPlayer.instance.NinjaDemonCondition())
        {
            b.SetDoubleDamage(2f);
            MainPlayer.instance.FlagNinjaDemon();
        }
        if (CheckFrostShotCondition())
        {
            b.SetFrostShot();
        }
    }

    /// <summary>
    /// Spawns through DoShoot and applies player-only upgrades. Weapons with looping shots get only
    /// the shooting effects here, because UpdateWeaponInners drives their fire animation through
    /// the "_trigger" animator bool. Centered weapons on iron sights use SetFireAnimationC unless
    /// griBase.avoidInstantShotState is set.
    /// </summary>
    public virtual Bullet ShootBullet(bool forceAnimation = false)
    {
        Bullet b = DoShoot();
        if (MainPlayer.IsMainPlayer(owner.gameObject))
        {
            ProcessBulletUpgrades(b);
        }
        PlayBulletDropSound();
        if (griBase && !useLoopingShots) 
        {
            if (usingCenteredVer && !griBase.avoidInstantShotState && onIronSights)
            {
                griBase.SetFireAnimationC();
            }
            else
            {
                if(playShootingEffects)
                {
                    griBase.SetFireAnimation(); 
                }

            }            
        }
        else
        {
            if (playShootingEffects)
            {
                if(griBase)
                {
                    griBase.PlayShootingEffects();
                }
            }
        }
        return b;
    }

    /// <summary>
    /// The cartridge or casing sound plays only when the owner is the main player.
    /// </summary>
    private void PlayBulletDropSound()
    {
        if(owner && owner == MainPlayer.instance)
        {
            PlayerSoundHelper.instance.PlayBulletDropSound(cartridgeSoundOnShot);
        }
    }

    /// <summary>
    /// Has a side effect, so it is called once per frame in UpdateWeaponInners. An automatic weapon
    /// reports true for the whole time the trigger is held. A semi-automatic one held for three
    /// frames reports true, false, false, and stays false until a release clears dogWasUsed.
    /// </summary>
    internal bool IsTriggerDown()
    {
        bool w = (isAutomatic || !dogWasUsed) && triggerIsOn;
        if (w)
            dogWasUsed = true;

        return w;
    }

    internal bool IsTriggerSpecial()
    {
        return false;
    }

    /// <summary>
    /// True on the main weapon while it has a clone, and also on the clone itself, whose
    /// isMainWeapon is false.
    /// </summary>
    public bool OnBerserkMode()
    {
        return berserkComp || !isMainWeapon;
    }

    /// <summary>
    /// Refuses to reload during berserk mode, or while the main player is in car lock mode.
    /// </summary>
    internal bool SetReload()
    {
        if( berserkComp )
        {
            return false;
        }
        if (OwnerIsMainPlayer() && MainPlayer.OnCarLockMode())
        {
            return false;
        }
        return CallWeaponReload();
    }

    /// <summary>
    /// Fails while reloadTimer is still running, which includes the equip delay. The magazine
    /// refills at once, and reloadTimer then keeps the weapon from firing for msToReload seconds.
    /// </summary>
    internal virtual bool CallWeaponReload()
    {
        if (reloadTimer > 0f)
        {
            return false;
        }
        reloadTimer = msToReload;
        // GetMagazineSize is used here rather than magazineSize, so the bigger-clips upgrade
        // applies.
        currentMagazine = GetMagazineSize();
        griBase.CallReloadAnimation();
        return true;
    }

    public bool HasFullAmmo()
    {
        return currentMagazine == GetMagazineSize();
    }

    /// <summary>
    /// Refills the magazine instantly, with no reload timer, and shows the dash-reload perk message
    /// for one second.
    /// </summary>
    internal void SetDashReload()
    {
        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.DashReload, 1f, false);
        currentMagazine = GetMagazineSize();
    }

    internal void SwitchBerserkMode(bool triggerBerserkMode)
    {
        bool full = HasFullAmmo();
        // Parsed as (berserkComp != null) != triggerBerserkMode, so something happens only when
        // the requested state differs from the current one.
        if(berserkComp!=null!= triggerBerserkMode)
        {
            if (triggerBerserkMode)
            {
                // The whole GameObject is cloned while berserkComp is still null, so the copy gets
                // the same parent and components but no clone of its own.
                GameObject o = Instantiate(gameObject, transform.position, transform.rotation, transform.parent);
                berserkComp = o.GetComponent<WeaponBase>();
                berserkComp.SetAsBerserkWeapon();

                Vector3 scale = o.transform.localScale;
                // Negating the x scale and the local x position mirrors the clone into the other
                // hand.
                scale.x *= -1f;
                o.transform.localScale = scale;

                Vector3 localPos = o.transform.localPosition;
                localPos.x *= -1f;
                o.transform.localPosition = localPos;


                berserkComp.GotEquippedBy(owner);
                // Passes a null PlayerControl and shares this weapon's camera control; EquipIt
                // also makes MainPlayer the clone's owner.
                berserkComp.EquipIt(null, cameraControl);               
                // Leaves iron sights, because SetIronSights forces the animator to no-aim once
                // berserkComp is set.
                if (IsOnIronSights())
                {
                    SetIronSights(false);
                }
            }
            else
            {
                berserkComp.UnequipIt();
                // Unequips first, then destroys the clone one second later.
                Destroy(berserkComp.gameObject, 1f);
                berserkComp = null;
            }
        }
    }

    /// <summary>
    /// With isMainWeapon false, the clone spends no ammo (see FiniteAmmoCondition) and skips the
    /// looping-shot animation block.
    /// </summary>
    private void SetAsBerserkWeapon()
    {
        isMainWeapon = false;
        griBase.SetAsBerserkWeapon();
    }

    /// <summary>
    /// Scales the base size by the bigger-clips ratio and rounds up: 10 × 1.25 = 12.5 gives 13.
    /// Returns 1 when there is no PlayerDataHelper instance.
    /// </summary>
    internal int GetMagazineSize()
    {
        if (!PlayerDataHelper.instance)
        {
            return 1;
        }
        return Mathf.CeilToInt(magazineSize * PlayerDataHelper.instance.GetBiggerClipsRatio());
    }

    /// <summary>
    /// Always makes MainPlayer the owner. Camera, crosshair, magazine and the equip delay are set
    /// up before the pickup logic. A pending floor pickup is granted now; otherwise a weapon with
    /// no bonus pickup clears the weapon pickups. Dashing is disabled for weapons that can aim.
    /// </summary>
    internal virtual void EquipIt(PlayerControl playerControl, PlayerCameraControl playerCameraControl)
    {
        cameraControl = playerCameraControl;
        PlayerCameraControl.instance.SetDashTiltBlock(blockDashTilt);
        owner = MainPlayer.instance;
        isPlayerWeapon = true;
        playerCameraControl.ChangeCrosshair(crosshairName);
        playerCameraControl.ShowCrosshair(UsesCrosshair());
        reloadTimer = equipTime;
        currentMagazine = GetMagazineSize();
        HandChainAmmo.ChangeAmmoCode(chainAmmoCode);
        if (IsAimPossible())
        {
            MainPlayer.instance.ShowSniperInstruction();
        }
        if (MainPlayer.instance.readyToEquipSwordFloorPickup)
        {
            EquipBonusPickup();
        }
        else if (pickupAfterElevatorExit == Pickup.PickupType.Nothing)
        {
            MainPlayer.instance.ResetWeaponPickups();
        }
        MainPlayer.SetNoDashMode(IsAimPossible());
    }

    internal void RefreshCrosshairState()
    {
        if (PlayerCameraControl.instance)
        {
            PlayerCameraControl.instance.RefreshCrosshairState();
        }
    }

    /// <summary>
    /// Sniper weapons hide the crosshair while sniper lock mode is on; other weapons only follow
    /// usesCrosshair.
    /// </summary>
    public bool UsesCrosshair()
    {
        return usesCrosshair && (!isSniperWeapon || isSniperWeapon && !MainPlayer.OnSniperLockMode());
    }

    public float aimYIncreasePerShot;
    public Transform muzzleRef;
    internal bool alignBulletWithWeaponRotation;
    private bool usingPoolableBullet;

    public void InitSpecialAttack()
    {
        griBase.SetAnimatorTrigger("_special");
    }
    /// <summary>
    /// Gives 0 right after a shot and 1 when ready. With msBetweenShots 0.2 and currentROF 0.05: 1
    /// − 0.05/0.2 = 0.75.
    /// </summary>
    internal float GetPoweringUpRatio()
    {
        return 1f-Mathf.Clamp(currentROF,0,msBetweenShots)/msBetweenShots;
    }

    /// <summary>
    /// Caches the null checks that later frames rely on, fills the magazine, and hides the
    /// automatic sound object until the trigger is pressed.
    /// </summary>
    void Start()
    {
        usesExtraMuzzle = extraMuzzle != null;
        currentMagazine = GetMagazineSize();
        if (avoidShotRepeat)
        {
            griBase.SetAnimatorBool("_useRepeat",false);
        }
        usingPoolableBullet = poolableBulletRef != null;
        useAutoSoundObj = automaticSoundObject != null;
        if (useAutoSoundObj)
        {
            automaticSoundObject.gameObject.SetActive(false);
        }
    }

    public bool GetTrigger()
    {
        return triggerIsOn;
    }
    GameObject bret;
    internal void SetDamageRatio(float v)
    {
        damageRatio = v;
    }

    internal void SetThirdTriggerDown(bool v)
    {
    }

    /// <summary>
    /// Car lock mode makes aiming possible for centered weapons even when usesAim is off.
    /// </summary>
    private bool IsAimPossible()
    {
        return usesAim || (usingCenteredVer && MainPlayer.OnCarLockMode());
    }
    
    /// <summary>
    /// The alt button does two things: it toggles iron sights only when the requested state
    /// changes, and it feeds the charge input that Update reads.
    /// </summary>
    internal void SetAltTriggerDown(bool v)
    {
        if (IsAimPossible())
        {
            if (v != onIronSights)
            {
                onIronSights = v;
                SetIronSights(onIronSights);
            }
        }
        triggerChargeIsOn = v;
    }

    /// <summary>
    /// A press while not charging starts a charge at zero. Holding adds Time.deltaTime each frame
    /// and shows the radial meter. A release while charging passes the accumulated seconds to
    /// ReleaseChargedShot. Does nothing unless hasChargedShot is set.
    /// </summary>
    private void SetChargedButtonDown(bool v)
    {
        if (hasChargedShot)
        {
            if (!isCharging & v)
            {
                chargeShotAmount = 0f;
                isCharging = true;
            }
            else
            {
                if (isCharging & v)
                {
                    chargeShotAmount += Time.deltaTime;
                    PlayerCameraControl.instance.ShowRadialCharge(chargeShotAmount);
                }
                else
                {
                    if (isCharging && !v)
                    {
                        ReleaseChargedShot(chargeShotAmount);
                        chargeShotAmount = 0f;
                    }
                    else
                    {
                        chargeShotAmount = 0f;
                    }
                }
            }
        }
    }

    private void ReleaseChargedShot(float chargeShotAmount)
    {
        Debug.Log("Release charge: " + chargeShotAmount.ToString() + "!");
    }

    /// <summary>
    /// The field keeps the requested state, but with berserkComp set the animator always receives
    /// false. Centered weapons use the "Centered" bool and others use "_isOnAim".
    /// </summary>
    private void SetIronSights(bool onIronSights)
    {
        this.onIronSights = onIronSights;
        if (berserkComp)
        {
            onIronSights = false;
        }
        if (usingCenteredVer)
        {
            griBase.SetAnimatorBool("Centered", onIronSights);
        }
        else
        {
            griBase.SetAnimatorBool("_isOnAim", onIronSights);
        }
    }

    /// <summary>
    /// A release clears dogWasUsed so the next press can fire a semi-automatic weapon. The looping
    /// automatic sound object stays active only while the trigger is held.
    /// </summary>
    public virtual void SetTriggerDown(bool newTriggerState)
    {
        triggerIsOn = newTriggerState;
        if (!newTriggerState)
        {
            dogWasUsed = false;
        }

        if (useAutoSoundObj)
        {
            automaticSoundObject.SetActive(newTriggerState);
        }
    }
    /// <summary>
    /// Passes the trigger state on to the berserk clone, if one exists.
    /// </summary>
    public void LateCompShoot(bool newTrigger)
    {
        if (berserkComp)
        {
            berserkComp.SetTriggerDown(newTrigger);
        }
    }

    /// <summary>
    /// Timers tick before the firing logic, so a shot can fire in the same frame a timer reaches
    /// zero. The first-shot perk message is shown for as long as that bonus condition holds.
    /// </summary>
    void Update()
    {
        if(currentROF>0)
        {
            currentROF -= Time.deltaTime;
        }
        if (reloadTimer>0)
        {
            reloadTimer -= Time.deltaTime;
        }
        SetChargedButtonDown(triggerChargeIsOn);
        if (dogWasUsed && !triggerIsOn)
        {
            dogWasUsed = false;
        }
        UpdateWeaponInners();
        if(OwnerIsMainPlayer())
        {
            InGameHud.instance.perksHud.ShowMessage(PerksHud.PerkHudMessage.FirstShot, CheckFirstShotCondition());
        }
    }
    void OnDisable()
    {
    }

    float playerWasDamaged = 0;
    private bool playerDamagedFlag = false;

    /// <summary>
    /// Clearing playShootSound each frame lets PlayShootSoundNow sound at most once per frame for
    /// this weapon. The "_onDamage" trigger set by OwnerWasDamaged is reset once its 0.25-second
    /// countdown runs out.
    /// </summary>
    private void LateUpdate()
    {
        playShootSound = false;
        if(playerDamagedFlag)
        {
            if (playerWasDamaged > 0)
            {
                playerWasDamaged -= Time.deltaTime;
            }
            else
            {
                griBase.animator.ResetTrigger("_onDamage");
                playerDamagedFlag = false;
            }
        }
    }

    /// <summary>
    /// Both the fire-rate timer and the reload timer must be done.
    /// </summary>
    public bool IsShootAble()
    {
        return currentROF <= 0 && reloadTimer <= 0;
    }

    /// <summary>
    /// No magazine is spent while berserk mode is on, in car lock mode, on a clone, or with
    /// infiniteAmmo.
    /// </summary>
    public bool FiniteAmmoCondition()
    {
        return !infiniteAmmo && !berserkComp && isMainWeapon && isMainWeapon && !MainPlayer.OnCarLockMode();
    }

    /// <summary>
    /// Runs every frame from Update. Looping-shot weapons set the "_trigger" animator bool and fire
    /// "_singleShot" on the frame firing becomes possible, for both hands. Shots happen only once
    /// currentROF and reloadTimer are done. An empty player weapon starts a reload instead.
    /// </summary>
    internal virtual void UpdateWeaponInners()
    {
        bool triggerIsDown = IsTriggerDown();
        if (IsAimPossible() && !onIronSights)
        {
            // Flags the sniper tutorial when an aimable weapon is off iron sights and either timer
            // has run out.
            if (currentROF <= 0f || reloadTimer <= 0f)
            {
                MainPlayer.FlagSniperTutorial();
            }
        }
        if (berserkComp)
        {
            HudPhone.FlagSecondHandOff();
        }
        if(useLoopingShots && isMainWeapon)
        {
            bool b = triggerIsDown && currentMagazine > 0 && reloadTimer <= 0;
            griBase.SetAnimatorBool("_trigger", b);

            if (berserkComp)
            {
                berserkComp.griBase.SetAnimatorBool("_trigger", b);
            }
            if ( !triggerWasOn && b)
            {
                griBase.SetAnimatorTrigger("_singleShot");
                if (berserkComp)
                {
                    berserkComp.griBase.SetAnimatorTrigger("_singleShot");
                }
            }
            triggerWasOn = b;
        }

        // The griBase trigger is cleared every frame and set again further down only for an
        // automatic weapon that still has ammo.
        if(griBase && griBase.avoidInstantShotState)
        {
            griBase.SetTrigger(false);
        }
        if (triggerIsDown)
        {
            if (currentROF <= 0 && reloadTimer <= 0)
            {
                if (currentMagazine > 0)
                {
                    currentROF = msBetweenShots;
                    if(berserkComp)
                    {
                        // Berserk halves the interval and alternates hands: with 0.2 s, a shot
                        // leaves every 0.1 s and each hand fires every 0.2 s.
                        currentROF = msBetweenShots * 0.5f;
                        if (berserkone)
                        {
                            ShootBullet();
                        }
                        else
                        {
                            berserkComp.ShootBullet();
                        }
                        berserkone = !berserkone;
                    }
                    else
                    {
                        ShootBullet();
                    }
                    // Ammo is spent after the shot, so DoShoot's first-shot check still sees a
                    // full magazine on the first bullet.
                    if( FiniteAmmoCondition() )
                    {
                        currentMagazine--;
                    }
                }
                else
                {
                    // Player weapons begin a reload and skip the rest of the frame. Enemy weapons,
                    // or weapons without griBase, get their magazine set straight to 66 and never
                    // reload.
                    if (griBase && !griBase.isEnemy)
                    {
                        CallWeaponReload();
                        return;
                    }
                    currentMagazine = 66;
                }
            }


            if (isAutomatic && currentMagazine>0 )
            {                
                if(griBase && griBase.avoidInstantShotState )
                {
                    griBase.SetTrigger(true);
                }
            }

        }
    }

    /// <summary>
    /// Sets only the owner. EquipIt does the full player setup and replaces the owner with
    /// MainPlayer.
    /// </summary>
    internal virtual void GotEquippedBy(CharacterBasic character)
    {
        owner = character;
    }

    public Action OnFireEvent { get; internal set; }
    public bool isSniperWeapon;
    public UnityEvent EventOnBulletHit;
    private bool playShootSound;

    internal void OwnerWasKilled()
    {
        if (griBase)
        {
            griBase.OwnerWasKilled();
        }
    }

    /// <summary>
    /// Skips if a sound already played this frame or playFmodSound is off. Prefers an
    /// FMOD_AnimationEvents component on the same object and falls back to AudioManager at this
    /// transform.
    /// </summary>
    private void PlayShootSoundNow()
    {
        if (playShootSound)
        {
            return;
        }
        if (!playFmodSound)
        {
            return;
        }
        
        if(!fmodShootSound.IsNull)
        {
            if (!fmodinit)
            {
                fmodhelper = GetComponent<FMOD_AnimationEvents>();
            }
            if (!fmodhelper)
            {
                AudioManager.instance.PlayAudio(fmodShootSound, transform);
            }
            else
            {
                fmodhelper.FMOD_PlayAudioEvent(fmodShootSound);
            }
        }
        playShootSound = true;
    }

    /// <summary>
    /// Only non-enemy weapons pass the unequip on to griBase.
    /// </summary>
    internal virtual void UnequipIt()
    {
        if(griBase && !griBase.isEnemy)
        {
            griBase.UnequipIt();
        }
    }

    /// <summary>
    /// Used by DoShoot only when there is no camera control; subclasses can override it.
    /// </summary>
    internal virtual Vector3 GetBulletSpawnPos()
    {
        return transform.position;
    }

    /// <summary>
    /// Pooled bullets are moved, rotated, activated and unparented; otherwise bulletObjRef is
    /// instantiated. bret keeps the last bullet made.
    /// </summary>
    private GameObject MakeBullet(Vector3 spawnPos, Quaternion rotation)
    {
        if (usingPoolableBullet)
        {
            PanPoolable bull = PanPoolManager.GetObj(poolableBulletRef);
            bull.transform.position = spawnPos;
            bull.transform.rotation = rotation;
            bull.gameObject.SetActive(true);
            bull.transform.parent = null;
            bret = bull.gameObject;
        }
        else
        {
            bret = Instantiate(bulletObjRef, spawnPos, rotation);
        }
        return bret;
    }

    /// <summary>
    /// Player weapons spawn from the camera and other weapons from GetBulletSpawnPos. Alt shots
    /// always instantiate bulletObjRefAlt without the pool. The bullet is aimed, owned, given the
    /// weapon reference and told to ignore the owner's colliders before OnFireEvent and camera
    /// feedback run.
    /// </summary>
    internal virtual Bullet DoShoot(bool altShot = false)
    {
        if (chainAmmoCode >= 0)
        {
            HandChainAmmo.PlayAnimation();
        }

        Transform reference;
        Vector3 spawnPos;
        if (cameraControl )
        {
            reference = cameraControl.transform;
            spawnPos = reference.position;                        
        }
        else
        {
            reference = transform;
            spawnPos = GetBulletSpawnPos();

        }

        if(usesExtraMuzzle)
        {
            extraMuzzle.Play();
        }
        

        GameObject o;
        if (!altShot)
        {
            o = MakeBullet(spawnPos, reference.rotation);
        }
        else
        {
            o = Instantiate(bulletObjRefAlt, spawnPos, reference.rotation);
        }


        if(forceGRIShootingEffects)
        {
            griBase.PlayShootingEffects();
        }
        PlayShootSoundNow();

        // Non-player owners add 1.5 to the spread when the cockeye chance hits. A sniper fired
        // off-sight in sniper lock mode sets the bonus to 0.5, replacing any earlier value.
        float aimBonus = 0f;
        if (!OwnerIsMainPlayer())
        {
            if (PlayerDataHelper.instance.GetCockeyeChance())
            {
                aimBonus = 1.5f;
            }
        }

        if( owner )
        {
            // Pushes the owner back along the weapon's forward axis; in berserk mode the push is
            // halved.
            float kickVal = kickOnShoot * ( OnBerserkMode() ? 0.5f : 1f);
            owner.AddExtraForceVector(transform.forward * -kickVal );
        }

        if(usesAim && !IsOnIronSights() && GameDataHelper.i.sniperRifleNoPrecisionWithoutAim && MainPlayer.OnSniperLockMode() )
        {
            aimBonus = 0.5f;
        }

        // spreadRatio plus aimBonus is passed to u.RR once for each axis.
        Vector3 spreadVector = new Vector3(u.RR(spreadRatio + aimBonus), u.RR(spreadRatio + aimBonus), u.RR(spreadRatio + aimBonus));
        Vector3 targetVector = reference.forward;
        if (OwnerIsMainPlayer() )
        {
            if ( MainPlayer.AutoaimCondition() )
            {
                CharacterZero targ = EnemyController.GetNearestEnemyOnCenterAutoAimVer( PlayerCameraControl.instance.transform.position , PlayerCameraControl.instance.transform.forward , 99, false, 0.99f, true );
                if ( targ )
                {
                    // The new direction runs from the bullet to the target's auto-aim point and is
                    // normalised, so the 32-unit look distance below still applies.
                    targetVector = targ.GetAutoaimTargetpos( PlayerCameraControl.instance.transform.position, PlayerCameraControl.instance.transform.forward ) - o.transform.position;
                    targetVector.Normalize();
                }
            }
        }
        // Looks at a point 32 units along the aim, offset by 4 × spread: a spread component of 1
        // moves the point 4 units sideways at 32 units out.
        o.transform.LookAt(o.transform.position + targetVector * 32f + spreadVector * 4f);
        Bullet b = o.GetComponent<Bullet>();
        b.SetBulletOwner(owner);
        if (muzzleRef)
        {
            b.AddMuzzleRef(muzzleRef);
        }

        if(damageRatio!=1f)
        {
            // Computed from originalDamage, so the ratio does not build on damage already changed
            // on the bullet.
            b.damage = b.originalDamage * damageRatio;
        }

        if (CheckFirstShotCondition())
        {
            b.SetDoubleDamage(2f);
        }

        b.GetWeaponRef(this);
        b.IgnoreCollidersFrom( owner ); 

        if (OnFireEvent != null)
        {
            OnFireEvent.Invoke();
        }
        if (cameraControl)
        {
            cameraControl.SetScreenShake( screenShakeIntensity );
            if (aimYIncreasePerShot!=0f)
            {
                cameraControl.AddYIncrease(aimYIncreasePerShot);
            }
        }

        // Applied after LookAt, so it replaces the aimed and spread direction with the weapon's
        // rotation.
        if( alignBulletWithWeaponRotation )
        {
            b.transform.rotation = transform.rotation;
        }

        return b;
    }

    internal bool OwnerIsMainPlayer()
    {
        return owner && owner.isMainPlayer;
    }

    /// <summary>
    /// Needs a main-player owner, finite ammo, a non-sword weapon, the FirstShot upgrade and a
    /// magazine at or above full size.
    /// </summary>
    internal bool CheckFirstShotCondition()
    {
        return OwnerIsMainPlayer() && !infiniteAmmo && !IsSword() && PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.FirstShot) && !(currentMagazine < GetMagazineSize() );
         
    }

    /// <summary>
    /// Same guards as the first-shot check, with MainPlayer's frost condition in place of the
    /// upgrade.
    /// </summary>
    internal bool CheckFrostShotCondition()
    {
        return OwnerIsMainPlayer() && !infiniteAmmo  && !IsSword() && MainPlayer.instance.FrostShotCondition() && !(currentMagazine < GetMagazineSize());
    }

    internal void PlayAltFire()
    {
        griBase.ChangeAnimationState("shot alt", "");
    }

    /// <summary>
    /// Fires the given prefab without the pool. It leaves out the owner, damage modifiers,
    /// auto-aim, kick and fire event that DoShoot applies, and shakes the camera before spawning.
    /// </summary>
    internal virtual Bullet ShootBullet(GameObject bulletObjRef)
    {
        Transform reference;
        if (cameraControl)
        {
            reference = cameraControl.transform;
            cameraControl.SetScreenShake(screenShakeIntensity);
        }
        else
        {
            reference = transform;
        }

        GameObject o = bret = Instantiate(bulletObjRef, reference.position, reference.rotation);
        
        if (!fmodShootSound.IsNull)
        {
            if(!fmodinit)
            {
                fmodhelper = GetComponent<FMOD_AnimationEvents>();
            }
            fmodhelper.FMOD_PlayAudioEvent(fmodShootSound);
        }
            
        Vector3 spreadVector = new Vector3(u.RR(spreadRatio), u.RR(spreadRatio), u.RR(spreadRatio));
        o.transform.LookAt(o.transform.position + reference.forward * 32f + spreadVector * 4f);
        Bullet b = o.GetComponent<Bullet>();
        b.GetWeaponRef(this);
        if (muzzleRef)
        {
            b.AddMuzzleRef(muzzleRef);
        }
        return b;
    }

    internal bool IsInSpecialMove()
    {
        return specialTimeEvent > 0;
    }

    /// <summary>
    /// Stores the duration for IsInSpecialMove. Only the default "weapond" mode sets the special
    /// animator trigger; other modes only store the time.
    /// </summary>
    internal void SetSpecialEvent( float time, string mode = "weapond")
    {
        specialTimeEvent = time;
        switch (mode)
        {
            case "weapond":
                griBase.SetAnimatorTrigger(GRI_Base.SpecialTrigger);
            break;
            case "killMove-Katana":
                break;
            default:
                break;
        }
    }

    internal bool IsSword()
    {
        return isDeflectableBuffSword;
    }

    internal bool IsUsingBulletLeadType()
    {
        return isBulletLeadType;
    }

    /// <summary>
    /// The sword flag overrides isFirearm.
    /// </summary>
    public bool IsFirearm()
    {
        if (IsSword())
        {
            return false;
        }
        else
        {
            return isFirearm;
        }
    }

    internal void SetDeflect()
    {
        PlayerSoundHelper.instance.PlaySwordDeflect();
        griBase.SetAnimatorTrigger("SetDeflect");
    }

    internal void ReplayIntro(bool v)
    {
        griBase.ReplayIntro(v);
    }

    public bool playShootingEffects = true;
    public bool playFmodSound = true;
    public bool usesCrosshair = true;
    public string crosshairName = "";
    internal float reloadTimer;
    internal PlayerCameraControl cameraControl;
    public FMODUnity.EventReference fmodShootSound;
    private bool fmodinit;
    private FMOD_AnimationEvents fmodhelper;

    /// <summary>
    /// Float division, true below 30%: 2 of 10 gives 0.2 (warning), 3 of 10 gives 0.3 (no warning).
    /// </summary>
    internal bool IsAmmoUnderWarning()
    {
        return (currentMagazine+0f)/(GetMagazineSize()+0f) < 0.3f;
    }

    /// <summary>
    /// Only aimable weapons react. LateUpdate resets "_onDamage" after 0.25 s if nothing has used
    /// it.
    /// </summary>
    internal void OwnerWasDamaged()
    {
        if(usesAim)
        {
            griBase.SetAnimatorTrigger("_onDamage");
            playerDamagedFlag = true;
            playerWasDamaged = 0.25f;
        }
    }
    internal bool IsOnIronSights()
    {
        return usesAim && onIronSights;
    }

    internal void FlagWeaponNewFloorIsIn()
    {
        EquipBonusPickup();
    }
    /// <summary>
    /// Grants the weapon's bonus pickup unless the player already holds it. Weapons without one
    /// clear the weapon pickups instead. Either way, the pending floor-pickup flag is cleared.
    /// </summary>
    private void EquipBonusPickup()
    {
        if(pickupAfterElevatorExit!=Pickup.PickupType.Nothing)
        {
            if (!MainPlayer.instance.pickups.Contains(pickupAfterElevatorExit))
            {
                MainPlayer.instance.CollectPickup(pickupAfterElevatorExit, false, false);
            }
        }
        else
        {
            MainPlayer.instance.ResetWeaponPickups();
        }
        MainPlayer.instance.readyToEquipSwordFloorPickup = false;

    }

    internal virtual bool IsOnDeflectWindow()
    {
        return false;
    }

    internal bool IsEquippedWithM4GrenadeLauncher()
    {
        return equippedWithM4GrenadeLauncher;
    }

    public bool equippedWithM4GrenadeLauncher;

    /// <summary>
    /// Scoped mode 1 turns the scope on; SetScopeOff passes 0.
    /// </summary>
    public void SetScopeOn()
    {
        cameraControl.SetScopedMode(1);
    }

    public void SetScopeOff()
    {
        cameraControl.SetScopedMode(0);
    }

    /// <summary>
    /// EventOnBulletHit is raised only when the hit actually dealt damage.
    /// </summary>
    public virtual void FlagTargetHit( CharacterZero attackable , bool attackTookDamage = false, bool isMelee = false)
    {
        if (attackTookDamage)
        {
            if(EventOnBulletHit!=null)
            {
                EventOnBulletHit.Invoke();
            }
        }
    }
}
