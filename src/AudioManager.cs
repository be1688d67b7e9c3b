/*
 * Plays the game's sounds through FMOD Studio from one scene-wide instance, set in Awake, that
 * other code reaches through the static field. Most methods are fire-and-forget one-shots, placed
 * at a fixed point or attached to a moving object. The streamer voice works differently: one
 * long-lived event instance is stopped, released and recreated for each clip. Its SOUND_PLAYED
 * callback runs on FMOD's side and writes the clip length back into the shared instance. Callers
 * can then poll that length, the playback position and the speaking state, and can mute the clip
 * while it plays.
 */
using FMODUnity;
using UnityEngine;
using _000_Game;
using System.Runtime.InteropServices;
using FMOD.Studio;
using static PoolManager;
using FMOD;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set to true by the first AudioManager whose Awake registers itself as the instance.
    /// </summary>
    public static bool i = false;

    public static AudioManager instance;
    /// <summary>
    /// Fetched only by the registering instance, so SetNewStudioListener depends on Awake having
    /// run on that object first.
    /// </summary>
    StudioListener fmodStudioListener;

    [Header("Floors")]
    public EventReference bulletRicochetSound;

    public EventReference bulletHitMeatSound;
    public EventReference bulletHitMetalSound;

    [Header("Enemies")]
    public EventReference enemyDeathStandard;

    public EventReference enemyDeathDrone;
    public EventReference enemyHitStandard;
    public EventReference enemyHitDrone;
    public EventReference doorOpening;
    public EventReference enemyShockDeath;
    public EventReference enemyFanDeath;
    public EventReference enemyAlerted;
    public EventReference enemyAlertedDrone;


    public EventReference menuButtonOver;
    public EventReference menuButtonSelected;
    public EventReference menuButtonCancel;
    public EventReference streamerSoundToPlay;

    public EventReference[] mrCortexLetterSounds;
    public EventReference soundElevatorDoor;
    public EventReference retrySound;
    public EventReference buttonOver;
    public EventReference buttonOverSmall;
    public EventReference buttonSelect;
    public EventReference buttonShopRefresh;

    public EventReference destroyGlassSmall;

    public EventReference destroyGlassBig;

    public EventReference letterSoundStandard;
    public EventReference letterSoundRed;
    public EventReference letterSoundRpgJack;
    public EventReference letterSoundRpgGhost;
    public EventReference letterSoundTime;

    public EventReference letterSoundTimecount;
    public EventReference forcefieldOpen;
    public EventReference buttonOverShop;
    public EventReference buttonSelectShop;
    public float GlobalVolume = 1f;

    /// <summary>
    /// The one streamer voice instance; PlayStreamerVoice and PlayLengthVoice stop and release it
    /// before replacing it, so only one voice clip plays at a time.
    /// </summary>
    private EventInstance streamerSoundState;

    /// <summary>
    /// Event length in milliseconds, cached by GetStreamerCurrentSoundLength and
    /// LateStreamerVoiceLengthSize; it starts at 1 before any clip has been measured.
    /// </summary>
    public static int lastStreamerAudioLength = 1;

    /// <summary>
    /// Sound length in milliseconds as reported by SoundCallback; it is reset to -1 on each new
    /// clip, so -1 means no length has been reported yet.
    /// </summary>
    internal int streamerSoundLength = -1;

    public EventReference destroyGlass;
    public EventReference destroyEletrical;
    /// <summary>
    /// Adds up the glass quantity across all pins and picks one sound by that total: for example 10
    /// + 20 = 30 is over 25 and plays the big glass sound, 5 plays the small one, and 0 plays
    /// nothing.
    /// </summary>
    internal void PlayDestroySound(ElementalDataPins[] elementsMade, Vector3 position)
    {
        int amountOfGlass = 0;
        foreach(ElementalDataPins pin in elementsMade)
        {
            if (pin.element == ElementType.Glass) amountOfGlass += pin.quantityToSpawn;
        }

        if (amountOfGlass > 25)
        {
            RuntimeManager.PlayOneShot(destroyGlassBig, position); return;
        }

        if (amountOfGlass > 0)
        {
            RuntimeManager.PlayOneShot(destroyGlassSmall, position); return;
        }
    }

    internal void PlayElevatorSound(Transform transform)
    {
        RuntimeManager.PlayOneShot(soundElevatorDoor, transform.position);
    }

    private Bus BusMaster;
    private Bus BusAudio;
    private Bus BusMusic;
    private float volumeMusic, volumeSound, volumeMaster;

    private void Awake()
    {
        // Only the first object to wake becomes the instance; any later one returns here and never
        // fetches its listener.
        if (instance == null) {instance = this;i = true; }
        else return;
        fmodStudioListener = GetComponent<StudioListener>();
        
    }

    public void PlayLetterSound(int type=0)
    {
        //type 0 for standard characters
        //type 1 for red letter characters //RED
        //type 2 for the words Time and Wasted //YELLOW
        //type 3 for the count in the game start
        //type 4 for standard characters
        //type 5 for RPG Jack //PURPLE
        //type 6 for RPG Ghost //GREEN

        if (type == 1) { PlayAudio(letterSoundRed); return; }
        // Types 0, 4 and any value outside 1–6, negatives included, fall through to the standard
        // letter sound at the end.
        if (type == 2) { PlayAudio(letterSoundTime); return; }
        if (type == 3) { PlayAudio(letterSoundTimecount); return; }
        if (type == 4) { PlayAudio(letterSoundStandard); return; }
        if (type == 5) { PlayAudio(letterSoundRpgJack); return; }
        if (type == 6) { PlayAudio(letterSoundRpgGhost); return; }
        PlayAudio(letterSoundStandard);
    }

    internal void PlayAudio(EventReference soundEvent)
    {
        // With a player present the sound follows the player, so UI and letter sounds stay centred
        // on the listener; otherwise it follows this manager's object.
        if(MainPlayer.instance)
            RuntimeManager.PlayOneShotAttached(soundEvent, MainPlayer.instance.gameObject);
        
        else  RuntimeManager.PlayOneShotAttached(soundEvent, this.gameObject);
    }

    internal void PlayAudio(string soundEvent)
    {
        if (MainPlayer.instance)
            RuntimeManager.PlayOneShotAttached(soundEvent, MainPlayer.instance.gameObject);
        else RuntimeManager.PlayOneShotAttached(soundEvent, this.gameObject);
    }

    /// <summary>
    /// The overloads that take a GameObject or Transform attach the sound so it moves with its
    /// target; the Vector3 overloads play at a fixed world point.
    /// </summary>
    internal void PlayAudio(string soundEvent, GameObject gameObject)
    {
        RuntimeManager.PlayOneShotAttached(soundEvent, gameObject);
    }

    internal void PlayAudio(EventReference soundEvent, Transform transform)
    {
        RuntimeManager.PlayOneShotAttached(soundEvent, transform.gameObject);
    }

    internal void PlayAudio(EventReference soundEvent, Vector3 position)
    {
        RuntimeManager.PlayOneShot(soundEvent, position);
    }

    internal void PlayAudio(string soundEvent, Vector3 position)
    {
        RuntimeManager.PlayOneShot(soundEvent, position);
    }

    public void PlayButtonOver(ButtonType buttonType)
    {
        // The four checks cover each of the four ButtonType values in turn.
        if (buttonType == ButtonType.shop) { PlayAudio(buttonOverShop); return; }
        if (buttonType == ButtonType.small) { PlayAudio(buttonOverSmall); return; }
        if (buttonType == ButtonType.menu){ PlayAudio(buttonOver); return; }
        if (buttonType == ButtonType.shopRefresh) { PlayAudio(buttonShopRefresh); return; }
    }

    

    public void PlayButtonSelect(ButtonType buttonType)
    {
        // Only shop and shopRefresh get their own select sounds; menu and small both use the plain
        // select sound.
        if (buttonType == ButtonType.shop) { PlayAudio(buttonSelectShop); return; }
        if (buttonType == ButtonType.shopRefresh) { PlayAudio(buttonShopRefresh); return; }
        PlayAudio(buttonSelect);
    }

    public void PlayEnemyDeath(Transform transform, bool isDrone = false)
    {
        if (isDrone)
        {
            RuntimeManager.PlayOneShotAttached(enemyDeathDrone, transform.gameObject);
        }
        else
        {
            RuntimeManager.PlayOneShotAttached(enemyDeathStandard, transform.gameObject);
        }
    }

    public void PlayEnemyHit(Transform transform, bool isDrone = false)
    {
        if (isDrone)
        {
            RuntimeManager.PlayOneShotAttached(enemyHitDrone, transform.gameObject);
        }
        else
        {
            RuntimeManager.PlayOneShotAttached(enemyHitStandard, transform.gameObject);
        }
    }

    public void PlayEnemyAlerted(Transform transform, bool isDrone = false)
    {
        if (isDrone)
        {
            RuntimeManager.PlayOneShotAttached(enemyAlertedDrone, transform.gameObject);
        }
        else
        {
            RuntimeManager.PlayOneShotAttached(enemyAlerted, transform.gameObject);
        }
    }

    internal void PlayElementDestructionSound(ElementalDataPins[] elementsMade, Transform transform)
    {
        // Only the first element decides the sound. The metal hit sound is the default, so an
        // empty array or any other element type still plays something.
        EventReference soundToPlay = bulletHitMetalSound;
        if (elementsMade.Length > 0)
        {
            // Glass and Glass2 share one destruction sound; Circuit uses the electrical sound
            // instead.
            if (elementsMade[0].element == ElementType.Glass || elementsMade[0].element == ElementType.Glass2) soundToPlay = destroyGlass;
            
        }
        if (elementsMade.Length > 0)
        {
            if (elementsMade[0].element == ElementType.Circuit) soundToPlay = destroyEletrical;
        }
        RuntimeManager.PlayOneShotAttached(soundToPlay, transform.gameObject);
    }

    internal bool ContainsAudioEvent(string v)
    {
        // Returns false for every argument.
        return false;
    }

    /// <summary>
    /// Does the same stop, recreate, callback and start sequence as PlayStreamerVoice, but from an
    /// EventReference and without touching the mute volume. It returns 0 for any clip; the real
    /// length comes later through streamerSoundLength.
    /// </summary>
    internal int PlayLengthVoice(EventReference evento)
    {
        streamerSoundLength = -1;
        streamerSoundState.stop(STOP_MODE.IMMEDIATE);
        streamerSoundState.release();
        streamerSoundState = RuntimeManager.CreateInstance(evento);
        // Attaching to this manager's transform lets the 3D position of the voice follow the
        // manager's object.
        RuntimeManager.AttachInstanceToGameObject(streamerSoundState, transform);

        // Keeping the delegate in a field keeps a managed reference to it while FMOD holds the
        // native callback pointer.
        streamerCallback = new EVENT_CALLBACK(SoundCallback);

        timelineHandle = GCHandle.Alloc(timelineInfo);
        // The pinned handle's pointer becomes the instance's user data, which
        // LateStreamerVoiceLengthSize reads back.
        streamerSoundState.setUserData(GCHandle.ToIntPtr(timelineHandle));
        streamerSoundState.setCallback(streamerCallback, FMOD.Studio.EVENT_CALLBACK_TYPE.SOUND_PLAYED);
        streamerSoundState.start();
        return 0;
    }

    internal void PlayForcefieldOpen(Vector3 position)
    {
        PlayAudio(forcefieldOpen, position);
    }

    internal int PlayStreamerVoice(string finalKey, string preKey = "event:/Voice Over/vo_streamer/", bool currentStreamerClipIsMutable = false)
    {
        // The default streamer prefix always forces the clip to be mutable, whatever the caller
        // passed. For example, PlayStreamerVoice("intro") plays "event:/Voice
        // Over/vo_streamer/intro" and respects the streamer mute.
        if(preKey == "event:/Voice Over/vo_streamer/")
        {
            currentStreamerClipIsMutable = true;
        }

        streamerSoundLength = -1;
        finalKey = preKey + finalKey;
        streamerSoundState.stop(STOP_MODE.IMMEDIATE);
        streamerSoundState.release();
        streamerSoundState = RuntimeManager.CreateInstance(finalKey);
        RuntimeManager.AttachInstanceToGameObject(streamerSoundState, transform);
        
        streamerCallback = new EVENT_CALLBACK(SoundCallback);

        timelineHandle = GCHandle.Alloc(timelineInfo);
        streamerSoundState.setUserData(GCHandle.ToIntPtr(timelineHandle));
        streamerSoundState.setCallback(streamerCallback, FMOD.Studio.EVENT_CALLBACK_TYPE.SOUND_PLAYED);
        streamerSoundState.start();

        this.currentStreamerClipIsMutable = currentStreamerClipIsMutable;
        if (currentStreamerClipIsMutable)
        {
            // The volume is applied right after start, so a muted streamer begins silent (0)
            // rather than at full volume.
            streamerSoundState.setVolume(MadMulletCopTM.instance.IsStreamerMuted() ? 0f : 1f);
        }
        else
        {
            streamerSoundState.setVolume(1f);
        }

        return 0;
    }

    private bool currentStreamerClipIsMutable = false;

    public void StreamerSetToMute(bool isMuted)
    {
        // Volume changes apply only to a mutable clip that is in the PLAYING state; starting,
        // stopping and stopped clips are left as they are.
        streamerSoundState.getPlaybackState(out PLAYBACK_STATE state);
        float vol = isMuted ? 0f : 1f;
        if (currentStreamerClipIsMutable && state == PLAYBACK_STATE.PLAYING) {
            streamerSoundState.setVolume(vol);
        }
    }

    internal void SetNewStudioListener(StudioListener newlis)
    {
        // A non-null new listener disables this manager's own listener so that only one stays
        // active; passing null re-enables it.
        fmodStudioListener.enabled = newlis == null;
    }

    /// <summary>
    /// Reads the current event's length from its description and caches it in
    /// lastStreamerAudioLength.
    /// </summary>
    public void LateStreamerVoiceLengthSize()
    {
        streamerSoundState.getUserData(out System.IntPtr userDataPtr);

        EventDescription nEventDesc = new EventDescription(userDataPtr);

        streamerSoundState.getDescription(out EventDescription eventDesc);
        int eventLength = 0;
        int eventLength2 = 0;

        eventDesc.getLength(out eventLength);
        nEventDesc.getLength(out eventLength2);
        lastStreamerAudioLength = eventLength;
    }

    internal void PlayMrCortexLetterSound()
    {
        // Indexes the sound array with a value from pelderen.Utils.Random over 0 and the array
        // length, so the array must hold at least one entry.
        PlayAudio(mrCortexLetterSounds[pelderen.Utils.Random(0, mrCortexLetterSounds.Length)]);
    }

    /// <summary>
    /// An instance of this class is pinned through timelineHandle and passed to FMOD as user data.
    /// </summary>
    class TimelineInfo
    {
        public int CurrentMusicBar = 0;
        public FMOD.StringWrapper LastMarker = new FMOD.StringWrapper();
    }

    GCHandle timelineHandle;

    TimelineInfo timelineInfo;

    EVENT_CALLBACK streamerCallback;

    /// <summary>
    /// The attribute lets FMOD call this static method from native code on ahead-of-time compiled
    /// platforms. Being static, it reaches the manager only through the static instance field.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(EVENT_CALLBACK))]
    static RESULT SoundCallback(FMOD.Studio.EVENT_CALLBACK_TYPE type, System.IntPtr instancePtr, System.IntPtr parameterPtr)
    {
        FMOD.Studio.EventInstance eventInstance = new FMOD.Studio.EventInstance(instancePtr);

        switch (type)
        {
            case FMOD.Studio.EVENT_CALLBACK_TYPE.SOUND_PLAYED:
                {
                    Sound mySound = new Sound(parameterPtr);
                    // If the name lookup fails, that error result is returned and the length is
                    // left at -1.
                    FMOD.RESULT result = mySound.getName(out string soundName, 256);
                    if (result != FMOD.RESULT.OK)
                    {
                        return result;
                    }

                    // The length is asked for in milliseconds, so streamerSoundLength holds
                    // milliseconds. It is written on both the success and the failure path.
                    result = mySound.getLength(out uint soundLengthMS, FMOD.TIMEUNIT.MS);
                    if (result == FMOD.RESULT.OK)
                    {
                        instance.streamerSoundLength = Mathf.RoundToInt(soundLengthMS);
                        return result;
                    }
                    instance.streamerSoundLength = Mathf.RoundToInt(soundLengthMS);
                    break;
                }
        }
        return FMOD.RESULT.OK;
    }

    public int GetStreamerCurrentSoundPosition()
    {
        int outPos = 0;
        // Timeline position of the streamer voice in milliseconds.
        streamerSoundState.getTimelinePosition(out outPos);
        return outPos;
    }

    public int GetStreamerCurrentSoundLength()
    {
        // Takes the length from the event description instead of the played sound, and also
        // updates the static cache.
        streamerSoundState.getDescription(out EventDescription eventDesc);
        int outPos = 0;
        eventDesc.getLength(out outPos);
        lastStreamerAudioLength = outPos;
        return outPos;
    }

    public static void HaltStreamerVoice() //static
    {
        // Stops with fade-out and does not release the instance; the next PlayStreamerVoice call
        // releases it.
        instance.streamerSoundState.stop(STOP_MODE.ALLOWFADEOUT);
    }

    public bool IsStreamerSpeaking()
    {
        streamerSoundState.getPlaybackState(out PLAYBACK_STATE state);
        // Any state other than STOPPED counts as speaking, including starting, stopping and
        // sustaining.
        return state != PLAYBACK_STATE.STOPPED;
    }

    internal void PlayFanDeath(Transform transform)
    {
        RuntimeManager.PlayOneShotAttached(enemyFanDeath, transform.gameObject);
    }

    internal void PlayShockDeath(Transform transform, bool isDrone = false)
    {
        // Plays the same shock death sound for drones and standard enemies alike.
        RuntimeManager.PlayOneShotAttached(enemyShockDeath, transform.gameObject);
    }

    internal void PlayBulletRicochet(Damager bullet)
    {
        RuntimeManager.PlayOneShot(bulletRicochetSound, bullet.transform.position);
    }
    internal void BulletHitATarget(DamageDealer damageDealer, CharacterZero attackable)
    {
        BulletHitATarget(damageDealer.transform.position, attackable); 
    }

    internal void BulletHitATarget(Vector3 soundPos, CharacterZero attackable)
    {
        // Flesh targets get the meat impact sound; every other material gets the metal impact.
        if (attackable.materialType == CharacterZero.MaterialType.flesh)
            RuntimeManager.PlayOneShot(bulletHitMeatSound, soundPos);
        else RuntimeManager.PlayOneShot(bulletHitMetalSound, soundPos);
    }

    internal void PlayDoorOpening(Vector3 position)
    {
        RuntimeManager.PlayOneShot(doorOpening, position);
    }

    public void PlayOneShot(string endereco, Vector3 pos)
    {
        RuntimeManager.PlayOneShot(endereco, pos);
    }

    internal void BulletHitAnObject(Vector3 hitpoint, Transform transform)
    {
        // Always plays the metal impact at the hit point; the transform argument does not change
        // the sound.
        RuntimeManager.PlayOneShot(bulletHitMetalSound, hitpoint);
    }

    internal void PlayBulletRicochetOnCharacter(Damager bullet)
    {
        // A ricochet off a character plays the metal impact, not the ricochet sound, at the
        // bullet's position.
        RuntimeManager.PlayOneShot(bulletHitMetalSound, bullet.transform.position);
    }

    public enum ButtonType { menu, shop, small, shopRefresh}
}
