/*
 * Owns the player's FMOD sound events and plays them in three ways: as one-shots attached to the
 * shared instance's GameObject, through AudioManager, or as long-lived EventInstances for slides,
 * heartbeat and building ambience. The first object to run Awake or Init becomes instance. Only
 * that object creates the EventInstances in Start, so the static slide, heartbeat and ambience
 * calls need Start to have run on it. Update pauses the building ambience while the game is
 * paused, counts down the shock-sound cooldown and plays queued cartridge drops after their delay.
 */
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class PlayerSoundHelper : MonoBehaviour
{
    public FMODUnity.EventReference soundFootstepStandard;
    public FMODUnity.EventReference soundFootstepMetal;
    public FMODUnity.EventReference soundFootstepWater;
    public FMODUnity.EventReference soundJump, soundJumpLanding, soundJumpLandingWater;
    public FMODUnity.EventReference soundDash, soundSlide, soundSlideDuct, soundSlideOnAirway, soundHeartbeat;
    /// <summary>
    /// Long-lived event instances created once in Start and reused through start, stop or parameter
    /// changes rather than created again for each play.
    /// </summary>
    private EventInstance slideState;
    private EventInstance slideAirwayState;
    private EventInstance slideDuctState;
    private EventInstance heartbeatState;
    public FMODUnity.EventReference soundKickAir, soundKickHit;
    public FMODUnity.EventReference soundSodaDrink;
    public FMODUnity.EventReference soundPain;
    public FMODUnity.EventReference soundDeath;
    public static PlayerSoundHelper instance;
    public FMODUnity.EventReference soundDamageShockHazard;

    public FMODUnity.EventReference soundSwordHitMetal, soundSwordHitMeat;
    public FMODUnity.EventReference soundBatHitMetal, soundBatHitMeat;
    public FMODUnity.EventReference soundSwordDeflect;
    public FMODUnity.EventReference announcerReadyGo;
    public FMODUnity.EventReference announcerFulllife;
    public FMODUnity.EventReference announcerCongratulations;
    public FMODUnity.EventReference announcerGameOver;
    public FMODUnity.EventReference announcerCheckpoint;
    public FMODUnity.EventReference announcerDoubletime;
    public FMODUnity.EventReference announcerWarning;
    public FMODUnity.EventReference announcerOffline;
    public FMODUnity.EventReference announcerTimewarp;
    public FMODUnity.EventReference slowMoIn;
    public FMODUnity.EventReference slowMoOut;
    public FMODUnity.EventReference ambienceBuilding;
    public MyFmodSoudData ambienceElevator = null;

    private EventInstance ambienceBuildingState;

    public FMODUnity.EventReference soundBulletHitGround, soundShellHitGround;

    public FMODUnity.EventReference weaponQuickReload;

    public FMODUnity.EventReference flashbangPiiii;

    public FMODUnity.EventReference weaponUnequip;

    public FMODUnity.EventReference swordChargeReady, swordChargeGrab, swordDeflect;

    public FMODUnity.EventReference pickupFinishCollect;
    public MyFmodSoudData soundFalling = null;

    /// <summary>
    /// IDs of the "SlideLoop" parameter, read from each event description in Start.
    /// </summary>
    private FMOD.Studio.PARAMETER_ID dashLoopId, ductLoopId, airwayLoopId;
    private bool booted;
    private bool isPlayingBuildingAmbience;
    private bool buildingAmbiencePaused;
    /// <summary>
    /// Cooldown in seconds for the shock-hazard sound; Update lowers it every frame and
    /// PlayShockHazardDamage plays only once it reaches zero or less.
    /// </summary>
    private float lastShockScreanTime;
    public FMODUnity.EventReference dashStart;
    private bool slideAirwayPlaying;
    private bool slidePlaying;
    private bool isOnSlowdown;
    private bool isOnHeartbeat;

    /// <summary>
    /// Lets other code make this the instance before Unity calls Awake; the booted flag turns the
    /// second call into a no-op.
    /// </summary>
    public void Init()
    {
        this.Awake();
    }

    void Awake()
    {
        if (booted)
        {
            return;
        }
        booted = true;
        // Later copies keep running but never take over instance, and Start skips event creation
        // for them.
        if (!instance)
        {
            instance = this;
        }
    }
    void Start()
    {
        if (instance == this)
        {
            slideState = RuntimeManager.CreateInstance(soundSlide);
            slideDuctState = RuntimeManager.CreateInstance(soundSlideDuct);
            heartbeatState = RuntimeManager.CreateInstance(soundHeartbeat);
            ambienceBuildingState = RuntimeManager.CreateInstance(ambienceBuilding);
            // "SlideLoop" is looked up on each event's description so it can be set by ID; the
            // duct slide uses its ID, while the standard and airway slides set it by name.
            FMOD.Studio.EventDescription eventDescriptionSlideLoop = RuntimeManager.GetEventDescription(soundSlide);
            eventDescriptionSlideLoop.getParameterDescriptionByName("SlideLoop", out PARAMETER_DESCRIPTION regionParameter);
            dashLoopId = regionParameter.id;

             FMOD.Studio.EventDescription eventDescriptionDuctLoop = RuntimeManager.GetEventDescription(soundSlideDuct);
            eventDescriptionDuctLoop.getParameterDescriptionByName("SlideLoop", out PARAMETER_DESCRIPTION ductRegionParameter);
            ductLoopId = ductRegionParameter.id;

            ////            AIRWAY Slide
            slideAirwayState = RuntimeManager.CreateInstance(soundSlideOnAirway);
            // Only the airway instance is attached here; the slide, duct, heartbeat and ambience
            // instances are attached to the transform each time they are started.
            RuntimeManager.AttachInstanceToGameObject(this.slideAirwayState, GetComponent<Transform>());
            FMOD.Studio.EventDescription eventDescriptionSlideAIrwayLoop = RuntimeManager.GetEventDescription(soundSlideOnAirway);
            eventDescriptionSlideAIrwayLoop.getParameterDescriptionByName("SlideLoop", out PARAMETER_DESCRIPTION airwayRegionParameter);
            airwayLoopId = airwayRegionParameter.id;
        }
    }

    /// <summary>
    /// Queues the cartridge sound at the current position instead of playing it; Update plays it
    /// once the SoundOrder delay runs out, 0.5 seconds by default.
    /// </summary>
    internal void PlayBulletDropSound(WeaponBase.CartridgeSoundOnShot type)
    {
        soundToPlay.Add(new SoundOrder(transform.position, type));
    }

    /// <summary>
    /// Does nothing when no falling sound data is assigned.
    /// </summary>
    public void PlayPlayerFalling(bool playOrStop)
    {
        if (this.soundFalling != null)
        {
            if (playOrStop)
            {
                this.soundFalling.PlayLoop();
            }
            else
            {
                this.soundFalling.StopLoop();
            }
        }
    }

    /// <summary>
    /// Update reads this flag to pause and resume the instance with the game pause state; stopping
    /// lets the event fade out.
    /// </summary>
    public void PlayBuildingAmbience(bool playIt)
    {
        this.isPlayingBuildingAmbience = playIt;
        if (playIt)
        {
            // Attaching on each start keeps the 3D position following the instance's transform.
            RuntimeManager.AttachInstanceToGameObject(this.ambienceBuildingState, instance.transform);
            this.ambienceBuildingState.start();
            buildingAmbiencePaused = false;
        }
        else
        {
            this.ambienceBuildingState.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
    }

    public void PlayElevatorAmbience(bool playIt)
    {
        if (playIt)
        {
            this.ambienceElevator.PlayLoop();
        }
        else
        {
            this.ambienceElevator.StopLoop();
        }
    }

    /// <summary>
    /// After a play the cooldown is 1 second and calls during it are ignored, so two hits 0.4
    /// seconds apart produce one sound.
    /// </summary>
    internal void PlayShockHazardDamage()
    {
        if (lastShockScreanTime <=0)
        {
            lastShockScreanTime = 1f;
            PlayPlayerSound(instance.soundDamageShockHazard);
        }

    }

    internal static void PlayJumpSound()
    {
        PlayPlayerSound(instance.soundJump);
    }

    public void PlayPickupFinishCollect()
    {
        PlayPlayerSound(pickupFinishCollect);
    }

    /// <summary>
    /// A value of 1 picks the meat sound; any other value picks the metal sound. PlayBatHit makes
    /// the same choice.
    /// </summary>
    internal void PlaySwordHit(int v)
    {
        if (v == 1)
        {
            PlayPlayerSound(this.soundSwordHitMeat);
        }
        else
        {
            PlayPlayerSound(this.soundSwordHitMetal);
        }
    }

    internal void PlayBatHit(int v)
    {
        if (v == 1)
        {
            PlayPlayerSound(this.soundBatHitMeat);
        }
        else
        {
            PlayPlayerSound(this.soundBatHitMetal);
        }
    }
    /// <summary>
    /// Same choice as PlaySwordHit, but played through AudioManager at the given world position
    /// instead of attached to the player.
    /// </summary>
    public void PlaySwordHitAt(int v, Vector3 pos)
    {
        if (v == 1)
        {
            AudioManager.instance.PlayAudio(this.soundSwordHitMeat, pos);
        }
        else
        {
            AudioManager.instance.PlayAudio(this.soundSwordHitMetal, pos);
        }
    }

    /// <summary>
    /// Codes match PlayerFootstepSoundHelper: 1 is metal and 2 is water; 0 and any unknown code
    /// fall back to the standard step.
    /// </summary>
    internal static void PlayFootstepSound(int code = 0)
    {
        if (code == 0)
        {
            PlayPlayerSound(instance.soundFootstepStandard);
        }
        else if (code == 1)
        {
            PlayPlayerSound(instance.soundFootstepMetal);
        }
        else if (code == 2)
        {
            PlayPlayerSound(instance.soundFootstepWater);
        }
        else
        {
            PlayPlayerSound(instance.soundFootstepStandard);
        }

    }

    /// <summary>
    /// Each one-shot helper goes through here, so the sound follows the singleton's GameObject
    /// rather than the caller's.
    /// </summary>
    public static void PlayPlayerSound(FMODUnity.EventReference eventref)
    {
        RuntimeManager.PlayOneShotAttached(eventref, instance.gameObject);
    }

    /// <summary>
    /// SlideLoop is set to 1 before start; the stop branch only sets it to 0 without calling stop,
    /// so the ending depends on what the event does at that value.
    /// </summary>
    public static void PlayDuctSlide(bool startIt)
    {
        if (startIt)
        {
            RuntimeManager.AttachInstanceToGameObject(instance.slideDuctState, instance.transform);
            instance.slideDuctState.setParameterByID(instance.ductLoopId, 1f);
            instance.slideDuctState.start();
            
        }
        else
        {
            instance.slideDuctState.setParameterByID(instance.ductLoopId, 0f);
        }
    }

    public static void PlaySoundSlide(bool startIt, bool onAirway =false)
    {
        // When this game data flag is set, airway requests use the standard slide sound.
        if (GameDataHelper.i.avoidDuctSlideSound)
        {
            onAirway = false;
        }
        // This return covers calls made before any instance has booted.
        if (!instance)
        {
            return;
        }
        if (onAirway)
        {
            if (startIt)
            {
                RuntimeManager.AttachInstanceToGameObject(instance.slideAirwayState, instance.transform);
                instance.slideAirwayState.setParameterByName("SlideLoop", 1f);
                instance.slideAirwayState.start();
            }
            else
            {
                instance.slideAirwayState.setParameterByName("SlideLoop", 0f);
            }
        }
        else
        {
            if (startIt)
            {
                RuntimeManager.AttachInstanceToGameObject(instance.slideState, instance.transform);
                instance.slideState.setParameterByName("SlideLoop", 1f);
                instance.slideState.start();
            }
            else
            {
                instance.slideState.setParameterByName("SlideLoop", 0f);
            }
        }

    }

    internal static void PlayJumpLandingSound(bool onWater=false)
    {
        if (!onWater)
        {
            PlayPlayerSound(instance.soundJumpLanding);
        }
        else
        {
            PlayPlayerSound(instance.soundJumpLandingWater);
        }
    }

    internal void PlaySwordChargeReady()
    {
        PlayPlayerSound(instance.swordChargeReady);
    }

    internal void PlaySwordChargeGrab()
    {
        PlayPlayerSound(instance.swordChargeGrab);
    }

    internal void PlaySwordDeflect()
    {
        PlayPlayerSound(instance.swordDeflect);
    }

    internal static void PlayKickedSomething()
    {
        PlayPlayerSound(instance.soundKickHit);
    }

    internal static void PlayKickedNothing()
    {
        PlayPlayerSound(instance.soundKickAir);
    }

    internal static void PlayPlayerDeath()
    {
        PlayPlayerSound(instance.soundDeath);
    }

    internal static void PlayDashSound()
    {
        PlayPlayerSound(instance.soundDash);
    }

    internal static void PlayPlayerDamaged()
    {
        PlayPlayerSound(instance.soundPain);
    }

    internal static void PlayDrinkGulpSound()
    {
        PlayPlayerSound(instance.soundSodaDrink);
    }

    /// <summary>
    /// Only changes of state play a sound: asking for slowdown twice plays slowMoIn once, and
    /// slowMoOut plays only when slowdown was on.
    /// </summary>
    public static void PlaySlowdown(bool playIt)
    {
        if (playIt && !instance.isOnSlowdown)
        {
            AudioManager.instance.PlayAudio(instance.slowMoIn);
        }
        else if (!playIt && instance.isOnSlowdown)
        {
            AudioManager.instance.PlayAudio(instance.slowMoOut);
        }
        instance.isOnSlowdown = playIt;
    }
    /// <summary>
    /// Works like PlaySlowdown but starts the looping heartbeat instance or lets it fade out; the
    /// instance is attached again on every call.
    /// </summary>
    public static void PlayHeartbeat(bool playIt)
    {
        RuntimeManager.AttachInstanceToGameObject(instance.heartbeatState, instance.transform);
        if (playIt && !instance.isOnHeartbeat)
        {
            instance.heartbeatState.start();
        }
        else if (!playIt && instance.isOnHeartbeat)
        {
            instance.heartbeatState.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
        instance.isOnHeartbeat = playIt;
    }
    void Update()
    {
        // The paused flag makes the pause and resume calls happen once per change in game pause
        // state, not every frame.
        if (this.isPlayingBuildingAmbience)
        {
            if (!buildingAmbiencePaused)
            {
                if (MadMulletCopTM.IsGamePaused())
                {
                    buildingAmbiencePaused = true;
                    ambienceBuildingState.setPaused(true);
                }
            }
            else
            {
                if (!MadMulletCopTM.IsGamePaused())
                {
                    buildingAmbiencePaused = false;
                    ambienceBuildingState.setPaused(false);
                }
            }
        }
        // The cooldown keeps falling below zero; PlayShockHazardDamage checks only for zero or
        // less.
        lastShockScreanTime -= Time.deltaTime;
        // Walking the list backwards lets RemoveAt drop played entries without skipping the one
        // after them.
        for (int s = soundToPlay.Count-1; s >= 0; s--)
        {
            soundToPlay[s].timeToPlay -= Time.deltaTime;
            if (soundToPlay[s].timeToPlay <0)
            {
                PlayLateSound(soundToPlay[s]);
                soundToPlay.RemoveAt(s);
            }
        }
    }

    /// <summary>
    /// Orders whose code is neither Bullet nor Cartridge, including the default Nothing, play no
    /// sound.
    /// </summary>
    private void PlayLateSound(SoundOrder soundOrder)
    {
        if (soundOrder.code == WeaponBase.CartridgeSoundOnShot.Bullet)
        {
            AudioManager.instance.PlayAudio(this.soundBulletHitGround, soundOrder.pos);
        }else if (soundOrder.code == WeaponBase.CartridgeSoundOnShot.Cartridge)
        {
            AudioManager.instance.PlayAudio(this.soundShellHitGround, soundOrder.pos);
        }
    }

    /// <summary>
    /// True plays the quick-reload sound; false plays the dash-start sound.
    /// </summary>
    internal void PlayDashReload(bool v = true)
    {
        if (v)
            AudioManager.instance.PlayAudio(this.weaponQuickReload);
        else
            AudioManager.instance.PlayAudio(this.dashStart);
    }

    internal void PlayFlashbang()
    {
        AudioManager.instance.PlayAudio(this.flashbangPiiii);
    }

    /// <summary>
    /// Pending cartridge sounds, added by PlayBulletDropSound and drained by Update.
    /// </summary>
    private List<SoundOrder> soundToPlay = new List<SoundOrder>();
}

/// <summary>
/// A delayed cartridge sound: the kind to play, where to play it, and the seconds left before
/// Update plays it.
/// </summary>
public class SoundOrder
{
    public WeaponBase.CartridgeSoundOnShot code;
    public Vector3 pos;
    public float timeToPlay = 0.5f;

    public SoundOrder(Vector3 p, WeaponBase.CartridgeSoundOnShot code = WeaponBase.CartridgeSoundOnShot.Nothing)
    {
        this.pos = p;
        this.code = code;
    }
}
