using UnityEngine;
using FMODUnity;
using FMOD.Studio;
using System;
using System.Runtime.InteropServices;


/// <summary>
/// Wraps one FMOD music event and records its beat and marker callbacks into a pinned TimelineInfo.
/// </summary>
public class MusicHelper : MonoBehaviour {
	
	private TimelineInfo timelineInfo;
	private GCHandle timelineHandle;

	public EventReference eventName;
	private FMOD.Studio.EVENT_CALLBACK beatCallback;
	private FMOD.Studio.EventInstance musicInstance;
	private bool timelineHandleInitialized = false;

	private bool initiated = false;
	


	void Start () {
		TryInit();
	}

    void TryInit()
    {
	    // Play can run before Start, so setup must happen exactly once, whichever call comes
	    // first.
	    if (initiated)
	    {
		    return;
	    }

	    initiated = true;
	    
		timelineInfo = new TimelineInfo();

		// Held in a field so the delegate is not collected while FMOD still holds it.
		beatCallback = new FMOD.Studio.EVENT_CALLBACK(BeatEventCallback);

		musicInstance = FMODUnity.RuntimeManager.CreateInstance(eventName);
		
		// Pin the class that will store the data modified during the callback
		timelineHandle = GCHandle.Alloc(timelineInfo);
		// Tracked so OnDestroy frees the handle only when it was allocated.
		timelineHandleInitialized = true;
		// Pass the object through the userdata of the instance
		musicInstance.setUserData(GCHandle.ToIntPtr(timelineHandle));

		musicInstance.setCallback(beatCallback, FMOD.Studio.EVENT_CALLBACK_TYPE.TIMELINE_BEAT | FMOD.Studio.EVENT_CALLBACK_TYPE.TIMELINE_MARKER);
    }

	public void Play()
	{
		TryInit();
		musicInstance.start();
	}

	internal void Stop()
	{
		Debug.Log("stop music: " + name);
		musicInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
	}

	public void JumpToMark(string paramMark, float val = 1f)
	{
		Debug.Log("music " + this.name + " changing param to " + val);
		musicInstance.setParameterByName(paramMark, val);
	}
	

	void OnDestroy()
	{
		// User data is cleared first so a late callback sees IntPtr.Zero and leaves the freed
		// handle alone.
		musicInstance.setUserData(IntPtr.Zero);
		musicInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
		musicInstance.release();

		if (timelineHandleInitialized)
		{
			timelineHandle.Free();
		}
	}
	
	#region timeline

	/// <summary>
	/// Static because FMOD calls it from native code; its state is reached only through the
	/// user-data handle.
	/// </summary>
	[AOT.MonoPInvokeCallback(typeof(FMOD.Studio.EVENT_CALLBACK))]
	static FMOD.RESULT BeatEventCallback(FMOD.Studio.EVENT_CALLBACK_TYPE type, IntPtr instancePtr, IntPtr parameterPtr)
	{
		// Retrieve the user data
		FMOD.Studio.EventInstance instance = new FMOD.Studio.EventInstance(instancePtr);
		IntPtr timelineInfoPtr;
		FMOD.RESULT   result = instance.getUserData(out timelineInfoPtr);

		if (result != FMOD.RESULT.OK)
		{
			Debug.LogError("Timeline Callback error: " + result);
		}
		else if (timelineInfoPtr != IntPtr.Zero)
		{
			// Get the object to store beat and marker details
			GCHandle timelineHandle = GCHandle.FromIntPtr(timelineInfoPtr);
			TimelineInfo timelineInfo = (TimelineInfo)timelineHandle.Target;

			switch (type)
			{
				case FMOD.Studio.EVENT_CALLBACK_TYPE.TIMELINE_BEAT:
				{
					var parameter = (FMOD.Studio.TIMELINE_BEAT_PROPERTIES)Marshal.PtrToStructure(parameterPtr, typeof(FMOD.Studio.TIMELINE_BEAT_PROPERTIES));
					timelineInfo.currentMusicBar = parameter.bar;
				}
				break;
				case FMOD.Studio.EVENT_CALLBACK_TYPE.TIMELINE_MARKER:
				{
					var parameter = (FMOD.Studio.TIMELINE_MARKER_PROPERTIES)Marshal.PtrToStructure(parameterPtr, typeof(FMOD.Studio.TIMELINE_MARKER_PROPERTIES));
					timelineInfo.lastMarker = parameter.name;
				}
				break;
			}
		}
		// Returns OK even when reading user data failed; the error is only logged.
		return FMOD.RESULT.OK;
	}
	
	
	/* 
		This class is used to store the data modified during the callback. This is necessary because the callback can't directly interact with non static members of the monobehaviour.
	*/
	class TimelineInfo
	{
		public int currentMusicBar = 0;
		public FMOD.StringWrapper lastMarker;
	}

	#endregion
	

}
