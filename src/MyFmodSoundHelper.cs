/*
 * Plays one FMOD event at a time on the given transform, and each new sound replaces the last.
 * soundPlayed records whether an instance was ever created; IsSoundSpeaking and Destroy check it
 * before touching the instance.
 */
using UnityEngine;

using System;
using System.Runtime.InteropServices;


[System.Serializable]
public class MyFmodSoundHelper
{
	private FMOD.Studio.EventInstance jackSoundState;
	private int jackSoundLength = -1;
	private Transform transform;
	private bool soundPlayed = false;

	public MyFmodSoundHelper(Transform transform)
	{
		this.transform = transform;
	}

	public void HaltSound()
	{
		jackSoundState.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
	}

	private TimelineInfo timelineInfo;
	private FMOD.Studio.EVENT_CALLBACK jackCallback;
	private GCHandle timelineHandle;

	internal void PlaySound(FMODUnity.EventReference soundEvtRef, bool currentStreamerClipIsMutable = false)
	{
		soundPlayed = true;

		jackSoundLength = -1;
		// The earlier instance is stopped at once and released before the new one is created, so
		// only one sound plays.
		jackSoundState.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
		jackSoundState.release();

		jackSoundState = FMODUnity.RuntimeManager.CreateInstance(soundEvtRef);

		FMODUnity.RuntimeManager.AttachInstanceToGameObject(jackSoundState, transform);

		timelineHandle = GCHandle.Alloc(timelineInfo);
		jackSoundState.setUserData(GCHandle.ToIntPtr(timelineHandle));

		jackSoundState.start();
	}

	public bool IsSoundSpeaking()
	{
		if (!soundPlayed)
		{
			return false;
		}

		FMOD.Studio.PLAYBACK_STATE playbackState;
		jackSoundState.getPlaybackState(out playbackState);

		// Any state other than STOPPED counts as speaking, including a fade-out in progress.
		return playbackState != FMOD.Studio.PLAYBACK_STATE.STOPPED;
	}

	internal void Destroy()
	{
		if (soundPlayed)
		{
			jackSoundState.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
		}
	}

	class TimelineInfo
	{
		public int CurrentMusicBar = 0;
		public FMOD.StringWrapper LastMarker;
	}
}
