using System;
using System.Runtime.InteropServices;
using UnityEngine;
using AOT;
using FMODUnity;

/// <summary>
/// Plays an FMOD event and pauses or resumes it along with the game's pause state.
/// </summary>
public class ScriptUsageTimeline : MonoBehaviour
{
    private class TimelineInfo
    {
        public int currentMusicBar = 0;
        public FMOD.StringWrapper lastMarker = new FMOD.StringWrapper();
    }

    TimelineInfo timelineInfo;
    GCHandle timelineHandle;
    public EventReference eventName;
    FMOD.Studio.EVENT_CALLBACK beatCallback;
    FMOD.Studio.EventInstance musicInstance;
    bool killed = false;
    bool playin = false;
    public void Start() {
        timelineInfo = new TimelineInfo();
        musicInstance = RuntimeManager.CreateInstance(eventName);
        timelineHandle = GCHandle.Alloc(timelineInfo);
        // Set the user data to point to the handle for the timeline info.
        // The user data can be used for any purpose, it's only important
        // because we use it to retrieve the timeline info in the callback.
        // Note: We're setting the void*
        // to a pointer to timelineHandle, *not* timelineInfo. The timeline
        // info has an unknown lifetime on the unmanaged code side.
        musicInstance.setUserData(GCHandle.ToIntPtr(timelineHandle));
        musicInstance.start();
    }
    public void JumpToMark(string paramMark) {
        Debug.Log("Fmod jump to mark "+ paramMark);
        // Marks are FMOD parameters; setting one to 1 lets the event's logic jump there.
        musicInstance.setParameterByName(paramMark, 1.0f );
    }
    void OnDestroy() {
        KillMusic();
    }
    void OnDisable() {
        KillMusic();
    }
    void Update() {
        // After KillMusic the instance is released and must not be touched again.
        if (killed) return;
        if (playin && MadMulletCopTM.IsGamePaused()) {
            musicInstance.setPaused(true);
            playin = false;
        } else if(!playin && !MadMulletCopTM.IsGamePaused()){
            musicInstance.setPaused(false);
            playin = true;
        }
    }
    void KillMusic() {
        // Runs from both OnDisable and OnDestroy; the flag stops a second release and a second
        // Free of the handle.
        if (killed) return;
        // User data is cleared before the handle is freed, so a callback that still fires sees
        // zero and skips the freed handle.
        musicInstance.setUserData(IntPtr.Zero);
        musicInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        musicInstance.release();
        timelineHandle.Free();
        killed = true;
    }
    void OnGUI() {
    }

    /// <summary>
    /// Static and tagged so that AOT platforms can marshal it as a native callback.
    /// </summary>
    [MonoPInvokeCallback(typeof(FMOD.Studio.EVENT_CALLBACK))]
    static FMOD.RESULT BeatEventCallback(FMOD.Studio.EVENT_CALLBACK_TYPE type, IntPtr instancePtr, IntPtr parameterPtr) {
        FMOD.Studio.EventInstance instance = new FMOD.Studio.EventInstance(instancePtr);

        // Retrieve the user data
        IntPtr timelineInfoPtr;
        FMOD.RESULT result = instance.getUserData(out timelineInfoPtr);
        if (result != FMOD.RESULT.OK) {
            Debug.LogError("Timeline Callback error: " + result);
        } else if (timelineInfoPtr != IntPtr.Zero) {
            // Get the object to store beat and marker details
            GCHandle timelineHandle = GCHandle.FromIntPtr(timelineInfoPtr);
            TimelineInfo timelineInfo = (TimelineInfo)timelineHandle.Target;
            switch (type) {
                case FMOD.Studio.EVENT_CALLBACK_TYPE.TIMELINE_MARKER: {
                        var parameter = (FMOD.Studio.TIMELINE_MARKER_PROPERTIES)Marshal.PtrToStructure(parameterPtr, typeof(FMOD.Studio.TIMELINE_MARKER_PROPERTIES));
                        timelineInfo.lastMarker = parameter.name;
                    }
                    break;
                case FMOD.Studio.EVENT_CALLBACK_TYPE.TIMELINE_BEAT: {
                        var parameter = (FMOD.Studio.TIMELINE_BEAT_PROPERTIES)Marshal.PtrToStructure(parameterPtr, typeof(FMOD.Studio.TIMELINE_BEAT_PROPERTIES));
                        timelineInfo.currentMusicBar = parameter.bar;
                    }
                    break;
            }

        }
        return FMOD.RESULT.OK;
    }
}
