/*
 * Drives the first-person camera rig: it handles pitch from mouse input, screen and gamepad shake,
 * roll tilt during dashes, slides and wallruns, FOV changes for scopes, hand-model sway, and a set
 * of camera filter effects and HUD prompts. A single static instance is set up in Initialize,
 * which Awake calls, and other gameplay code reaches it through that instance and the static
 * helpers. Update advances timers and effects every frame. When the game is not paused, LateUpdate
 * then writes the final local rotation from pitch, shake and tilt, replacing whatever
 * UpdateMouseLook wrote earlier in the frame. Short-lived effects such as prompts, shock, glow,
 * drunk and walk animation are started by a call that sets a timer and are ended by Update when
 * that timer runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;
using FMOD.Studio;
using TMPro;
using System.Diagnostics;

public class PlayerCameraControl : MonoBehaviour {

    public Animator mainAnimator;
    public Animator macroAnimator;
    public Animator legsAnimator;
    public GameObject animeAttackObj;
    public Animator gameHudAnimator;
    public Animator shieldBallisticAnimator;
    public BossLifeBar shieldHealthbar;
    /// <summary>
    /// Assigned in Initialize by the first component to initialize. The static helpers below
    /// dereference it without a check, so they need a live instance.
    /// </summary>
    public static PlayerCameraControl instance;

    private float lookYRotation = 0f;

    public Transform handWeapon = null;
    public Transform handPhone = null;
    private Vector3 handWeaponPos;
    private Vector3 handPhonePos;
    private Quaternion handWeaponRot;
    private Quaternion handPhoneRot;
    public Camera mainCamera;
    public Camera weaponCamera;
    public RenderTexture streamerRendertexture;

    internal void ChangeForceCrosshair(bool v) {
        hudCrosshair.ForceCrosshair(v);
    }

    public void RefreshCrosshairState() {
        hudCrosshair.Refresh();
    }

    internal void ChangeCrosshairVisibility(bool v) {
    }

    private int lastDoubleKick = 1;
    /// <summary>
    /// Car mode pushes the main camera's far clip plane out to 512 units from the 356 used
    /// otherwise.
    /// </summary>
    internal void EnableCarMode(bool v) {
        if (v) {
            mainCamera.farClipPlane = 512;
        }
        else {
            mainCamera.farClipPlane = 356;
        }
    }

    /// <summary>
    /// Static so that a choice made before any camera exists is kept and applied later, when
    /// Initialize calls UpdateVhsFilters.
    /// </summary>
    static bool isUsingVHSFilter = false;
    internal static void SwitchVHSFilter(bool usesVhsFilter) {
        isUsingVHSFilter = usesVhsFilter;
        if (instance) {
            instance.UpdateVhsFilters();
        }
    }

    public void EnablePlayerCameras(bool enable) {
        mainCamera.enabled = enable;
        weaponCamera.enabled = enable;
    }

    private void UpdateVhsFilters() {
        GetComponent<CameraFilterPack_Real_VHS>().enabled = isUsingVHSFilter;
    }

    public ParticleSystem kickHitEffect;
    public ScreenBlinkerControl screenblinkcontrol;
    public GameObject whiteBlinkDesperateSamurai;
    public ScreenBlinkerControl screenBlinkerControl;
    CameraFilterPack_FX_Drunk drunk;
    CameraFilterPack_Blur_Focus focusEffect;
    CameraFilterPack_Colors_Adjust_PreFilters berserkFilter;
    CameraFilterPack_Vision_SniperScore sniperScope;
    public ParticleSystem shockDamageEffect;
    CameraFilterPack_Glow_Glow_Color glowEffect;

    public HudCrosshair hudCrosshair;

    public GameObject vrDeffectOnScreen;
    private StudioListener fmodStudioListener;

    /// <summary>
    /// The buut flag makes this run at most once, whether Awake or another caller gets here first.
    /// A second copy finds instance already set, disables itself, clears the existing instance's
    /// shock effect and stops before caching anything. While disabled it gets no Update or Start.
    /// </summary>
    internal void Initialize() {
        if (buut)
            return;
        buut = true;
        if (instance) {
            enabled = false;
            instance.ShowShockEffect(false);
            return;
        }
        fmodStudioListener = GetComponent<StudioListener>();
        playerFiltersManager = GetComponent<PlayerFiltersManager>();
        playerFiltersManager.Initialize();
        legsAnimator.writeDefaultValuesOnDisable = true;
        dashFinishText.SetActive(false);
        ShowInteractText(false);
        ShowInteractTextCentered("");
        instance = this;
        // The hand poses cached here are the rest targets that Update lerps the hands back to
        // whenever no slide is active.
        handWeaponPos = handWeapon.transform.localPosition;
        handWeaponRot = handWeapon.transform.localRotation;
        handPhonePos = handPhone.transform.localPosition;
        handPhoneRot = handPhone.transform.localRotation;
        drunk = GetComponent<CameraFilterPack_FX_Drunk>();
        focusEffect = GetComponent<CameraFilterPack_Blur_Focus>();
        berserkFilter = GetComponent<CameraFilterPack_Colors_Adjust_PreFilters>();
        sniperScope = GetComponent<CameraFilterPack_Vision_SniperScore>();

        UpdateVhsFilters();
    }

    private float shockEffectTimer = 0;

    private void Awake() {
        Initialize();
    }

    /// <summary>
    /// Registers this listener with AudioManager so that 3D audio is heard from the camera.
    /// Disabling passes null instead, leaving no listener registered.
    /// </summary>
    private void EnableSoundListener(bool enableIt) {
        UnityEngine.Debug.Log("enable player sound listener: " + enableIt);
        if (!fmodStudioListener) {
            fmodStudioListener = GetComponent<StudioListener>();
        }
        fmodStudioListener.enabled = enableIt;
        if (enableIt) {
            AudioManager.instance.SetNewStudioListener(fmodStudioListener);
        }
        else {
            AudioManager.instance.SetNewStudioListener(null);
        }
    }

    /// <summary>
    /// Only the registered instance unregisters the listener, so destroying a disabled duplicate
    /// does not cut audio for the live camera.
    /// </summary>
    private void OnDestroy() {
        if (instance == this)
            EnableSoundListener(false);
    }
    /// <summary>
    /// On every enable, the camera FOV is re-applied through MadMulletCopTM.instance, if one
    /// exists.
    /// </summary>
    private void OnEnable() {
        if (MadMulletCopTM.instance) {
            MadMulletCopTM.instance.ApplyCamFov();
        }
    }
    
    /// <summary>
    /// The red-blood setting and the audio listener are applied here rather than in Initialize, so
    /// MadMulletCopTM.instance must already exist when Start runs.
    /// </summary>
    private void Start() {
        ChangeRedBloodSettings(MadMulletCopTM.instance.UsesRedBloodSetting());
        EnableSoundListener(true);
    }

    bool usingRedBlood = true;
    /// <summary>
    /// Red blood on turns the blood LUT remover off, and red blood off turns it on. The null check
    /// allows a rig that has no remover assigned.
    /// </summary>
    internal void ChangeRedBloodSettings(bool v) {
        usingRedBlood = v;
        if(redBloodRemoverEffect)
            redBloodRemoverEffect.enabled = !v;
    }

    const float generalDrunkTime = 10;
    /// <summary>
    /// When the game data allows the effect, this restarts the drunk filter for a full 10 seconds,
    /// even if it is already running. UpdateDrunk counts the time down and turns the filter off
    /// through ResetDrunk.
    /// </summary>
    public void SetDrunk() {
        if (!GameDataHelper.i.showsDrunkEffect) {
            return;
        }
        drunkTime = generalDrunkTime;
        drunkRatio = 0;
        drunk.enabled = true;
    }

    private void UpdateDrunk() {
        if (drunkTime > 0) {
            drunkTime -= Time.deltaTime;

            if (drunkTime <= 0) {
                ResetDrunk();
            }
        }
    }

    /// <summary>
    /// Recoil is applied as pitch input through UpdateMouseLook, so it follows the same clamps and
    /// the same look lock as mouse input.
    /// </summary>
    internal void AddYIncrease(float aimYIncreasePerShot) {
        UpdateMouseLook(aimYIncreasePerShot, 0);
    }

    public void ResetDrunk() {
        drunkTime = 0;
        drunk.enabled = false;
    }

    /// <summary>
    /// The 0.1 s timer means a caller must keep calling this with true every frame to keep the
    /// prompt up. Update hides it after 0.1 s without a refresh.
    /// </summary>
    public void ShowInteractText(bool showIt = false) {
        if (interactTextTMP) {
            if (showIt) {
                interactionTextTimer = 0.1f;
                interactTextTMP.transform.parent.gameObject.SetActive(true);
            }
            else {
                interactTextTMP.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    internal void SetDashTiltBlock(bool blockDashTilt) {
        tiltBlocked = blockDashTilt;
    }

    bool actualBallisticShieldState;
    /// <summary>
    /// The enter and exit animator triggers fire only when the shown state changes. The health bar,
    /// however, is updated on every call while the shield is shown.
    /// </summary>
    internal void UpdateCrouchState(bool showBallistic, float ratio = 1) {
        if (actualBallisticShieldState != showBallistic) {
            actualBallisticShieldState = showBallistic;
            ShowBallisticShield(showBallistic);
        }
        if (showBallistic) {
            shieldHealthbar.UpdateBar(ratio);
        }
    }

    float DefaultFov() {
        return initialFOV;
    }

    bool camBoot = false;
    bool currentScope = false;
    int currentScopeMode = 0;

    /// <summary>
    /// The weapon camera either follows the new FOV or goes back to defFOV, which is the weapon
    /// camera's own FOV read at boot. This keeps the hands from zooming along with the scope.
    /// </summary>
    void SetCameraFOV(float newFov, bool wepCamToo = false) {
        BootCamValues();
        mainCamera.fieldOfView = newFov;
        if (wepCamToo) {
            ChangeWepCamFov(newFov);
        }
        else {
            ChangeWepCamFov(defFOV);
        }
    }

    /// <summary>
    /// initialFOV and defFOV start as placeholders. The first FOV-related call replaces both with
    /// the weapon camera's current FOV, and later calls leave them alone.
    /// </summary>
    void BootCamValues() {
        if (camBoot == false) {
            camBoot = true;
            initialFOV = weaponCamera.fieldOfView;
            defFOV = initialFOV;
        }
    }

    void ChangeWepCamFov(float newFov) {
        weaponCamera.fieldOfView = newFov;
    }

    float GetCameraFOV() {
        return mainCamera.fieldOfView;
    }

    /// <summary>
    /// Mode 1 is the sniper scope: it turns the overlay on unless trailer mode is set and narrows
    /// the FOV to 5 offline or 15 otherwise. Mode 2 and mode -1 are animated in Update. Mode 0
    /// restores initialFOV, but when the previous mode was 2 the FOV is left as it is.
    /// </summary>
    internal void SetScopedMode(int type) {
        BootCamValues();
        sniperScope.enabled = type == 1 && !AvoidSniperScope();

        if (type == 1) {
            if (currentScope == false) {
                // The fade restarts from 0 only when entering the scope, so that Update can ramp
                // it in.
                sniperScope.Fade = 0f;
            }
            if (MainPlayer.instance.offlineMode) {
                SetCameraFOV(5);
            }
            else {
                SetCameraFOV(15);
            }
        }
        else if (type == 2) {
            //big fov
        }
        else if (type == 0) {
            if (currentScopeMode != 2) {
                SetCameraFOV(initialFOV);
            }
        }

        currentScope = type == 1;
        currentScopeMode = type;
    }

    internal void ChangeCrosshair(string crosshairName) {
        hudCrosshair.ChangeCrosshair(crosshairName);
    }
    public void ChangeCrosshair(int i) {
        if (i < 0) {
            ShowCrosshair(false);
        }
        else {
            ShowCrosshair(true);
            hudCrosshair.ChangeCrosshair(i);
        }
    }

    public void ShowRadialCharge(float ratio) {
        hudCrosshair.ShowRadialCharge(ratio);
    }

    internal void ShowCrosshair(bool v) {
        hudCrosshair.ShowCrosshair(v);
    }

    /// <summary>
    /// An empty string hides the centered prompt. Any other text shows it for 0.1 s, unless the
    /// call is repeated. The string itself is not written to the text component here.
    /// </summary>
    public void ShowInteractTextCentered(string t) {
        if (interactTextCentered) {
            if (t != "") {
                interactionTextTimerCentered = 0.1f;
                interactTextCentered.gameObject.SetActive(true);
            }
            else {
                interactTextCentered.gameObject.SetActive(false);
            }
        }
    }


    public bool OnScopeMode() {
        return currentScopeMode > 0;
    }

    bool AvoidSniperScope() {
        return GameDataHelper.i.trailerMode;
    }

    private void Update() {

        // Turns off the walking animation once SetWalking has not been called for 0.5 s.
        ResetWalkAni();

        // The scope overlay fades in at 7.5 per second up to 0.25, which takes about 0.033 s. In
        // trailer mode it is held at 0.
        if (currentScope) {
            var fade = sniperScope.Fade;
            fade += Time.deltaTime * 7.5f;
            if (AvoidSniperScope()) {
                fade = Mathf.Clamp(fade, 0, 0f);
            }
            else {
                fade = Mathf.Clamp(fade, 0, 0.25f);
            }
            sniperScope.Fade = fade;
        }

        // Mode -1 widens the FOV by 150 degrees per second until it reaches the default. Mode 2
        // narrows it to the default minus 26. For example, with a default of 90 it goes to 64,
        // which takes about 0.17 s.
        if (currentScopeMode == -1) {
            if (GetCameraFOV() != DefaultFov()) {
                var newFov = GetCameraFOV() + Time.deltaTime * 150;
                if (newFov > DefaultFov()) {
                    newFov = DefaultFov();
                }
                SetCameraFOV(newFov);
            }
        }
        else if (currentScopeMode == 2) {
            var cameraBigFov = DefaultFov() - 26;
            if (GetCameraFOV() > cameraBigFov) {
                var newFov = GetCameraFOV() - Time.deltaTime * 150;
                if (newFov < cameraBigFov) {
                    newFov = cameraBigFov;
                }
                SetCameraFOV(newFov);
            }
        }

        // The speed is reset to 1 every frame, so the 0.75 water slowdown lasts only while the
        // player is on water.
        mainAnimator.speed = 1;
        if (MainPlayer.instance.onWater) {
            mainAnimator.speed = 0.75f;
        }

        if (shockEffectTimer > 0) {
            shockEffectTimer -= Time.deltaTime;
            if (shockEffectTimer <= 0) {
                ShowShockEffect(false);
            }
        }

        // Each prompt timer hides its prompt on the frame it crosses zero. The next show call
        // restarts it.
        if (interactionTextTimer > 0) {
            interactionTextTimer -= Time.deltaTime;
            if (interactionTextTimer <= 0) {
                ShowInteractText(false);
            }
        }
        if (interactionTextTimerCentered > 0) {
            interactionTextTimerCentered -= Time.deltaTime;
            if (interactionTextTimerCentered <= 0) {
                ShowInteractTextCentered("");
            }
        }

        UpdateGlow();
        UpdateDrunk();

        // Depth-of-field focus is on during slow motion (time scale below 0.8) or in berserk mode.
        // It is left unchanged while the game is paused, because pausing also changes the time
        // scale.
        if (!MadMulletCopTM.IsGamePaused()) {
            focusEffect.enabled = Time.timeScale < 0.8f || onBerserkMode;
        }

        // During a dash, slide or wallrun, the roll tilt falls by 100 degrees per second until the
        // clamp of -10 stops it. Otherwise it moves at the same rate toward a strafe lean of 5
        // times minus the sideways input. For example, moving x = 1 gives a target of -5 degrees.
        if (tiltBlocked == false && (onDashTilt || onSlideTilt || onWallrun)) {
            cameraDashTiltValue -= Time.deltaTime * 100;
        }
        else {
            float cameraTilt = 5 * -lastMove.x;
            if (cameraDashTiltValue < cameraTilt) {
                cameraDashTiltValue += Time.deltaTime * 100;
                if (cameraDashTiltValue > cameraTilt) {
                    cameraDashTiltValue = cameraTilt;
                }
            }
            else if (cameraDashTiltValue > cameraTilt) {
                cameraDashTiltValue -= Time.deltaTime * 100;
                if (cameraDashTiltValue < cameraTilt) {
                    cameraDashTiltValue = cameraTilt;
                }
            }
        }
        cameraDashTiltValue = Mathf.Clamp(cameraDashTiltValue, -10, 10);

        // Both hands ease toward the slide reference poses, or back to the cached rest poses, by a
        // fraction of Time.deltaTime times slideLerpSpeed per frame. At 12 and 60 fps that is
        // about 0.2 of the remaining distance each frame.
        if (onSlide && tiltBlocked == false) {
            handWeapon.transform.localPosition = Vector3.Lerp(handWeapon.transform.localPosition, handWeaponSlideRef.transform.localPosition, Time.deltaTime * slideLerpSpeed);
            handWeapon.transform.localRotation = Quaternion.Lerp(handWeapon.transform.localRotation, handWeaponSlideRef.transform.localRotation, Time.deltaTime * slideLerpSpeed);
            handPhone.transform.localPosition = Vector3.Lerp(handPhone.transform.localPosition, handPhoneSlideRef.transform.localPosition, Time.deltaTime * slideLerpSpeed);
            handPhone.transform.localRotation = Quaternion.Lerp(handPhone.transform.localRotation, handPhoneSlideRef.transform.localRotation, Time.deltaTime * slideLerpSpeed);
        }
        else {
            handWeapon.transform.localPosition = Vector3.Lerp(handWeapon.transform.localPosition, handWeaponPos, Time.deltaTime * slideLerpSpeed);
            handWeapon.transform.localRotation = Quaternion.Lerp(handWeapon.transform.localRotation, handWeaponRot, Time.deltaTime * slideLerpSpeed);
            handPhone.transform.localPosition = Vector3.Lerp(handPhone.transform.localPosition, handPhonePos, Time.deltaTime * slideLerpSpeed);
            handPhone.transform.localRotation = Quaternion.Lerp(handPhone.transform.localRotation, handPhoneRot, Time.deltaTime * slideLerpSpeed);
        }
    }

    public float slideLerpSpeed = 12;
    public Transform handWeaponSlideRef;
    public Transform handPhoneSlideRef;
    bool onSlide;
    /// <summary>
    /// Each transform listed here is given the same local rotation as the camera in LateUpdate, so
    /// it shakes and tilts in step with it.
    /// </summary>
    public Transform[] shakeWithMe;

    public RenderTexture screenRenderTexture;

    private void LateUpdate() {
        if (MadMulletCopTM.IsGamePaused()) {
            return;
        }

        // Screen shake decays at 4 units per second of scaled time, so it lingers during slow
        // motion. Gamepad shake decays in unscaled time. The larger of the two is what gets sent
        // as controller shake.
        currentScreenShake -= Time.deltaTime * 4;
        currentGamepadShake -= Time.unscaledDeltaTime * 4;
        if (currentScreenShake < 0)
            currentScreenShake = 0;
        if (currentGamepadShake < 0)
            currentGamepadShake = 0;

        if (currentGamepadShake > currentScreenShake) {
            PlayerInput.FlagShake(currentGamepadShake);
        }
        else {
            PlayerInput.FlagShake(currentScreenShake);
        }

        // Pitch comes from lookYRotation, random offsets from u.RR scaled by shake intensity and
        // the shake setting are added on all three axes, and the tilt roll is also scaled by the
        // shake setting. A setting of 0 therefore removes both shake and tilt.
        var screenshakeByConfig = MadMulletCopTM.instance.GetScreenshakeRatio();
        var newRotation = Quaternion.Euler(lookYRotation + u.RR(currentScreenShake * screenshakeByConfig),
            (u.RR(currentScreenShake * screenshakeByConfig)),
                        (u.RR(currentScreenShake * screenshakeByConfig)) + cameraDashTiltValue * MadMulletCopTM.instance.GetScreenshakeRatio());
        transform.localRotation = newRotation;

        for (int i = 0; i < shakeWithMe.Length; i++) {
            shakeWithMe[i].localRotation = newRotation;
        }
    }

    bool noPlayerLookMode;
    float glowDefaultVal;
    bool glowInitiated = false;
    float glowRatio = 0;
    bool onBerserkMode;
    bool buut;
    public CameraFilterPack_Lut_Simple redBloodRemoverEffect;
    public bool onDashTilt;
    public bool onSlideTilt;
    bool tiltBlocked;
    float drunkTime;
    float drunkRatio;
    static readonly int IsWalking = Animator.StringToHash("IsWalking");

    /// <summary>
    /// The raw input is kept in lastMove for the strafe tilt. The animator receives values blended
    /// with the smoothed mouse delta. The 0.5 s window tells ResetWalkAni how long the walk flag
    /// may stay on without a new call.
    /// </summary>
    public void SetWalking(float walkSpeed, float moveX, float moveZ) {
        lastMove.x = moveX;
        lastMove.y = moveZ;
        moveX += mouseDelta.x * 0.5f;
        moveZ = mouseDelta.y * -0.5f;
        lastWalkUpdate = 0.5f;
        if (mainAnimator) {
            mainAnimator.SetBool(IsWalking, walkSpeed != 0);
            mainAnimator.SetFloat("moveX", moveX);
            mainAnimator.SetFloat("moveZ", moveZ);
        }
    }

    /// <summary>
    /// The early return keeps the walk flag from being cleared again on every frame once the window
    /// has passed.
    /// </summary>
    void ResetWalkAni() {
        if (lastWalkUpdate <= 0) {
            return;
        }
        lastWalkUpdate -= Time.deltaTime;
        if (lastWalkUpdate <= 0) {
            mainAnimator.SetBool(IsWalking, false);
        }
    }

    public void SetDead(bool ded) {
        mainAnimator.SetBool("isDead", ded);
        playerFiltersManager.EnableBrokenGlass(ded);
        if (ded == false) {
            ResetDrunk();
        }
    }

    /// <summary>
    /// A non-null vent enters vent mode: it shows the slide legs, locks look input and levels the
    /// pitch. A null vent undoes all three.
    /// </summary>
    internal void EnterVentMode(VentEntrance ventEntrance) {
        var vent = ventEntrance != null;
        ShowSlideLegs(vent);
        noPlayerLookMode = vent;
        lookYRotation = 0;
    }

    /// <summary>
    /// Locking zeroes look input in UpdateMouseLook and resets pitch to level. Unless
    /// flagPlayerPlayable is false, it also marks the player as not playable, and unlocking marks
    /// the player playable again.
    /// </summary>
    internal void LockCameraMovement(bool lockIt, bool flagPlayerPlayable = true) {
        noPlayerLookMode = lockIt;
        lookYRotation = 0;

        UnityEngine.Debug.Log($"Lock player camera input: {lockIt}");

        if (flagPlayerPlayable) {
            MainPlayer.FlagPlayerIsPlayable(!lockIt);
        }
    }

    public bool IsPlayerCameraInputLocked() {
        return noPlayerLookMode;
    }

    /// <summary>
    /// With smoothLook set, the forward direction is moved toward the target by unscaled
    /// Time.deltaTime times 8 each call, using a point 8 units ahead, so that repeated calls turn
    /// the view gradually even while the game is paused or in slow motion.
    /// </summary>
    public void LookAt(Vector3 pos, bool smoothLook = false) {
        var speed = Time.unscaledDeltaTime * 8;
        if (smoothLook) {
            var newDirection = pos - transform.position;
            newDirection.Normalize();
            var newDir = Vector3.Lerp(transform.forward, newDirection, speed);

            pos = transform.position + newDir * 8;
        }

        transform.LookAt(pos);
        // Euler x comes back in the range 0 to 360, so values above 160 are shifted down, and 350
        // becomes -10. This puts pitch in the same signed range that UpdateMouseLook clamps.
        var preset = transform.rotation.eulerAngles;
        lookYRotation = preset.x;
        if (lookYRotation > 160) {
            lookYRotation -= 360;
        }
    }

    /// <summary>
    /// Mouse Y is subtracted from pitch, which is clamped to ±90. In sniper lock the range narrows
    /// to -45 to 45, and in car lock to -45 to 5.625. Only pitch is applied here; yaw comes from
    /// elsewhere.
    /// </summary>
    internal void UpdateMouseLook(float mouseY, float mouseX) {
        if (noPlayerLookMode) {
            mouseY = 0;
            mouseX = 0;
        }

        // mouseDelta is smoothed at 10 times Time.deltaTime, so SetWalking's sway follows the
        // mouse without jitter. When look is locked it eases back toward zero.
        mouseDelta = Vector2.Lerp(mouseDelta, new Vector2(mouseX, mouseY), Time.deltaTime * 10);

        lookYRotation -= mouseY;
        lookYRotation = Mathf.Clamp(lookYRotation, -90f, 90f);

        var onSniperMode = MainPlayer.OnSniperLockMode();

        if (onSniperMode && noPlayerLookMode == false) {
            var newMax = 45f;
            if (MainPlayer.OnCarLockMode()) {
                newMax = 5.625f;
            }
            lookYRotation = Mathf.Clamp(lookYRotation, -45, newMax);
        }

        transform.localRotation = Quaternion.Euler(lookYRotation, 0f, 0f);
    }

    /// <summary>
    /// These compare the cosine of the angle between the camera forward and the target direction. A
    /// value of 0.75 means within about 41 degrees, and 0.8 within about 37 degrees.
    /// </summary>
    internal static bool TargetIsOnView(Vector3 position, float dotMin = 0.75f) {
        return Vector3.Dot((position - instance.transform.position).normalized, instance.transform.forward) > dotMin;
    }

    internal static bool TargetIsOnCenter(Vector3 position) {
        return Vector3.Dot((position - instance.transform.position).normalized, instance.transform.forward) > 0.8f;
    }
    internal static float TargetIsOnCenterDot(Vector3 position) {
        return Vector3.Dot((position - instance.transform.position).normalized, instance.transform.forward);
    }

    /// <summary>
    /// Raises only the gamepad rumble level and never lowers it. It has no effect on the view.
    /// </summary>
    internal static void AddFakeScreenShake(float screenShakeIntensity) {
        if (instance.currentGamepadShake < screenShakeIntensity)
            instance.currentGamepadShake = screenShakeIntensity;
    }

    /// <summary>
    /// The screen shake level is raised to the intensity when that is larger and is never lowered
    /// here, since LateUpdate handles decay. The intensity is also forwarded right away to the
    /// controller and to any extra camera.
    /// </summary>
    internal void SetScreenShake(float screenShakeIntensity) {
        var ratio = 1f;
        screenShakeIntensity *= ratio;
        if (currentScreenShake < screenShakeIntensity)
            currentScreenShake = screenShakeIntensity;

        PlayerInput.FlagShake(screenShakeIntensity);

        if (CS_EnableExtraCamera.instance) {
            CS_EnableExtraCamera.instance.SetScreenShake(screenShakeIntensity);
        }

    }

    bool onWallrun;

    internal void SetOnWallrun(bool onWallrunState) {
        onWallrun = onWallrunState;
    }

    /// <summary>
    /// A white blink is shown only when the explosion is closer than 16 units. The shake is passed
    /// through AddScreenShake, so a weaker explosion cannot reduce shake that is already running.
    /// </summary>
    internal static void ExplosionHappenedAt(Vector3 position, float dmg, bool showWhiteBlink = true) {
        var dis = (position - instance.transform.position).magnitude;
        dis = 0.35f;
        var displaceMagnitudeMax = 10;
        dis = Mathf.Clamp(dis, 0, displaceMagnitudeMax);
        dis = displaceMagnitudeMax - dis;

        if (showWhiteBlink && Vector3.Distance(position, instance.transform.position) < 16) {
            instance.screenblinkcontrol.ShowWhiteBlink();
        }



        AddScreenShake(dis * dmg * 0.0025f);
    }

    public void ShowScreenBlink() {
        screenblinkcontrol.ShowWhiteBlink();
    }
    public void ShowSingleScreenBlink() {
        screenblinkcontrol.ShowWhiteSingleBlink();
    }

    public void ShowScreenBlinkDesperateSamurai() {
        whiteBlinkDesperateSamurai.SetActive(true);
    }

    internal static void AddScreenShake(float v) {
        instance.SetScreenShake(v);
    }

    /// <summary>
    /// The particle effect plays only when the screen flash setting is above zero, but the sound
    /// and the 0.4 s timer always run. Update then stops the effect.
    /// </summary>
    public void ShowShockEffect(bool showIt = true) {
        if (showIt) {
            if (MadMulletCopTM.instance.GetScreenFlashRatio() > 0) {
                shockDamageEffect.Play();
            }
            PlayerSoundHelper.instance.PlayShockHazardDamage();
            shockEffectTimer = 0.4f;
        }
        else {
            shockEffectTimer = 0;
            shockDamageEffect.Stop();
        }
    }

    /// <summary>
    /// Same timing as ShowShockEffect, but it never starts the particle effect.
    /// </summary>
    public void ShowShockEffectWithoutHud(bool showIt = true) {
        if (showIt) {
            PlayerSoundHelper.instance.PlayShockHazardDamage();
            shockEffectTimer = 0.4f;
        }
        else {
            shockEffectTimer = 0;
            shockDamageEffect.Stop();
        }
    }

    /// <summary>
    /// Placeholders until BootCamValues reads the weapon camera's FOV.
    /// </summary>
    float initialFOV = 666;
    float defFOV = 666;

    /// <summary>
    /// BootCamValues runs first so that its one-time read cannot later overwrite the value set
    /// here. defFOV keeps the weapon camera's original FOV.
    /// </summary>
    internal void SetDefaultFov(float val) {
        BootCamValues();
        initialFOV = val;
        UnityEngine.Debug.Log("<color=cyan>Set default FOV to " + val + " </color>");
        SetCameraFOV(val);
    }

    public void ShowBallisticShield(bool showIt = true) {
        if (showIt) {
            shieldBallisticAnimator.SetTrigger("SetEnter");
        }
        else {
            shieldBallisticAnimator.SetTrigger("SetExit");
        }
    }

    /// <summary>
    /// Both cameras render into the streamer texture when this is on. Passing false sets them back
    /// to render to the screen.
    /// </summary>
    internal void RenderToRendertexture(bool v) {
        UnityEngine.Debug.Log("Render to RenderTexture: " + v);
        if (v) {
            mainCamera.targetTexture = streamerRendertexture;
            weaponCamera.targetTexture = streamerRendertexture;
        }
        else {
            mainCamera.targetTexture = null;
            weaponCamera.targetTexture = null;
        }
    }

    public void SetOnSlide(bool slideState) {
        onSlide = slideState;
    }

    /// <summary>
    /// A landing counts as a water impact only when the last grounded collider is tagged "water". A
    /// null collider is treated as a normal landing.
    /// </summary>
    public void SetTouchGround() {
        macroAnimator.SetTrigger("SetTouchGround");
        bool waterImpact = false;
        if (MainPlayer.instance.lastIsGroundedCollider != null) {
            if (MainPlayer.instance.lastIsGroundedCollider.tag == "water") {
                waterImpact = true;
            }
        }
        PlayerSoundHelper.PlayJumpLandingSound(waterImpact);
    }

    /// <summary>
    /// LookX is 1 minus the dot of the flat camera forward with the dash direction, signed by the
    /// side: forward gives 0, right gives 1, left gives -1 and backward gives 2. LookY is the
    /// fraction of a negative pitch, so -45 gives 0.5. The call also turns the dash tilt on or off.
    /// </summary>
    public void ShowSlideLegs(bool showIt) {
        legsAnimator.SetBool("IsOnLegSlide", showIt);

        if (showIt) {
            var dashLegsDir = MainPlayer.GetDashLegsDir();
            var front = transform.forward;
            front.y = 0;
            front.Normalize();
            // When the camera looks straight along the vertical, forward has no horizontal part,
            // so the up vector's horizontal part is used instead.
            if (front.magnitude == 0) {
                front = transform.up;
                front.y = 0;
                front.Normalize();
            }
            var rightPlayer = transform.right;
            rightPlayer.y = 0;
            rightPlayer.Normalize();

            var b = Vector3.Dot(front, dashLegsDir);
            var a = Vector3.Dot(rightPlayer, dashLegsDir);

            float nX = b;
            nX = 1 - nX;
            float nY = 0;
            if (lookYRotation < 0) {
                nY = lookYRotation / -90;
            }

            if (a < 0) {
                nX *= -1;
            }

            legsAnimator.SetFloat("LookX", nX);
            legsAnimator.SetFloat("LookY", nY);
        }
        ShowDashTiltEffect(showIt);
    }

    public void ShowDashTiltEffect(bool showIt) {
        onDashTilt = showIt;
    }

    public void ShowSlideTiltEffect(bool showIt) {
        onSlideTilt = showIt;
    }

    float currentScreenShake;
    float currentGamepadShake;

    /// <summary>
    /// The counter goes up with each normal kick. Once it exceeds 3, a random roll decides whether
    /// to play the alternate kick, and playing it resets the counter to 0.
    /// </summary>
    public void ShowKickLegs(bool showEffect = false) {
        var alt = false;
        if (lastDoubleKick > 3) {
            alt = pelderen.Utils.Random(0f, 1f) > -0.5f;
        }

        if (alt) {
            legsAnimator.SetTrigger("SetKickAlt");
            lastDoubleKick = 0;
        }
        else {
            legsAnimator.SetTrigger("SetKick");
            lastDoubleKick++;
        }

        if (showEffect) {
            ShowKickHitEffect();
        }
    }

    public void ShowKickHitEffect() {
        kickHitEffect.Play();
    }

    /// <summary>
    /// The glow component and its inspector intensity are cached on the first call. Each hit
    /// restarts the glow at full ratio, scaled by the screen flash setting, and UpdateGlow fades it
    /// out at 2 per second, which takes 0.5 s from 1.
    /// </summary>
    public void ShowDamageGlow() {
        if (glowInitiated == false) {
            glowInitiated = true;
            glowEffect = GetComponent<CameraFilterPack_Glow_Glow_Color>();
            glowDefaultVal = glowEffect.Intensity;
        }

        glowRatio = 1 * MadMulletCopTM.instance.GetScreenFlashRatio();
        glowEffect.Intensity = glowDefaultVal * glowRatio;

        glowEffect.enabled = true;
    }

    internal void SwitchBerserkView(bool onBerserkMode) {
        this.onBerserkMode = onBerserkMode;
        berserkFilter.enabled = onBerserkMode;
    }

    private void UpdateGlow() {
        if (glowRatio > 0) {
            glowRatio -= Time.deltaTime * 2;
            if (glowRatio <= 0) {
                glowEffect.enabled = false;
            }
            else {
                glowEffect.Intensity = glowDefaultVal * glowRatio;
            }
        }
    }

    float cameraDashTiltValue;
    Vector2 lastMove;
    Vector2 mouseDelta;
    Vector2 mouseLast;
    float lastWalkUpdate;
    private PlayerFiltersManager playerFiltersManager;

    internal bool IsOnScopeMode() {
        return currentScope;
    }

    /// <summary>
    /// Gives a point 4 units in front of the camera.
    /// </summary>
    internal static Vector3 GetScorePos() {
        return instance.transform.position + instance.transform.forward * 4;
    }

    public Text interactTextCentered;
    public GameObject dashFinishText;
    public TextMeshProUGUI interactTextTMP;
    float interactionTextTimer;
    float interactionTextTimerCentered;

    internal void ShowInteractionCollectText(string p) {
        ShowInteractText(true);
    }

    /// <summary>
    /// Shows the dash-finish hint when the player has that move and hides it otherwise.
    /// </summary>
    public void ShowDashFinishInstruction(bool playerHasDashFinish) {
        dashFinishText.SetActive(playerHasDashFinish);
    }
}
