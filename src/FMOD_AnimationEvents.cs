/*
 * Plays FMOD events from animation events and drives one looping event through a named parameter.
 * Awake creates the loop instance once, attaches it to Target and resolves the parameter ID.
 * FMOD_PlayAudioLoop and FMOD_EndAudioLoop then set that parameter to 1 or 0, and Start, OnDisable
 * and OnDestroy call them depending on the flags. The one-shot methods fire separate events and do
 * not touch the loop instance.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public class FMOD_AnimationEvents : MonoBehaviour
{
    public string parameterToChange = "";

    public GameObject Target;

    public bool usesLoopParam = true;
    public EventReference soundToPlay;
    public EventReference soundToPlaySingle;

    private EventInstance soundState;

    private PARAMETER_ID parameterID;

    public bool forcePlayOnLoopOnStart;
    public bool forcePlayOnshot;

    public void FMOD_PlayAudioSimpleAndNow()
    {
        FMODUnity.RuntimeManager.PlayOneShot(soundToPlaySingle, new Vector3());
    }

    public void FMOD_PlayAudioSimpleAndNow3dPos()
    {
        FMODUnity.RuntimeManager.PlayOneShot(soundToPlaySingle, transform.position);
    }

    public void FMOD_PlayAudio(string pEventName)
    {
        // Target falls back to this GameObject on first use, so one-shots attach here when none
        // was assigned.
        if (Target == null)
        {
            Target = this.gameObject;
        }
        

        // With forcePlayOnshot the sound is attached to the main camera instead of Target.
        if(forcePlayOnshot)
        {
            FMODUnity.RuntimeManager.PlayOneShotAttached(pEventName, Ports.Utils.CameraCache.main.gameObject);
        }
        else
        {
            FMODUnity.RuntimeManager.PlayOneShotAttached(pEventName, Target);
        }
    }

    public void FMOD_PlayAudioEvent(EventReference soundToPlay)
    {
        if (Target == null)
        {
            Target = this.gameObject;
        }

        if (forcePlayOnshot)
            FMODUnity.RuntimeManager.PlayOneShot(soundToPlay, Ports.Utils.CameraCache.main.transform.position);
        else
            FMODUnity.RuntimeManager.PlayOneShotAttached(soundToPlay, Target);
    }

    void Awake()
    {
        // The instance is created only when looping is enabled and an event is assigned; otherwise
        // soundState and parameterID keep their default values.
        if (usesLoopParam && !soundToPlay.IsNull)
        {
            soundState = RuntimeManager.CreateInstance(soundToPlay);
            if (!Target)
            {
                Target = this.transform.gameObject;
            }
            RuntimeManager.AttachInstanceToGameObject(soundState, Target.transform);

            // An empty parameter name leaves parameterID unresolved.
            if (this.parameterToChange != "")
            {
                EventDescription description = RuntimeManager.GetEventDescription(this.soundToPlay);
                PARAMETER_DESCRIPTION test;
                description.getParameterDescriptionByName(this.parameterToChange, out test);
                parameterID = test.id;
            }
        }
    }

    private void Start()
    {
        if (forcePlayOnLoopOnStart)
        {
            FMOD_PlayAudioLoop();
        }
    }

    private void OnDestroy()
    {
        if (forcePlayOnLoopOnStart)
        {
            FMOD_EndAudioLoop();
        }
    }

    private void OnDisable()
    {
        if (parameterToChange != "")
        {
            float out_value = 0;
            soundState.getParameterByID(parameterID, out out_value);
            // A nonzero parameter means the loop was started, so only a running loop is ended.
            if (out_value != 0f)
            {
                FMOD_EndAudioLoop();
            }
        }
    }

    public void FMOD_PlayAudioLoop()
    {
        
        PLAYBACK_STATE playbackState;
        soundState.getPlaybackState(out playbackState);

        float out_value;
        soundState.getParameterByID(parameterID, out out_value);
        // A parameter already above 0 means the loop is playing, so repeated calls do not restart
        // it.
        if (out_value > 0f)
        {
            return;
        }

        soundState.setParameterByID(parameterID, 1f);

        soundState.start();
        
        RuntimeManager.AttachInstanceToGameObject(soundState, Target.transform);

        soundState.getParameterByID(parameterID, out out_value);
    }

    public void FMOD_EndAudioLoop()
    {
        
        float out_value;
        soundState.getParameterByID(parameterID, out out_value);

        // The loop is ended only through the parameter; this method does not call stop on the
        // instance.
        soundState.setParameterByID(parameterID, 0f);
    }
}
