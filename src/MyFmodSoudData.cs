/*
 * Serializable holder for one FMOD event instance. The instance is created on first use and
 * attached to Target; if Target is empty, MadMulletCopTM's object is used, then
 * PlayerCameraControl's. The flag but marks a finished setup, and isPlaying stops a loop from
 * starting twice. When parameterToChange is set, the loop is turned on and off by setting that
 * parameter to 1 and 0; otherwise it is stopped with a fade-out.
 */
using UnityEngine;

[System.Serializable]
public class MyFmodSoudData {
	public FMODUnity.EventReference soundToPlay;

	FMOD.Studio.EventInstance soundState;
	private FMOD.Studio.PARAMETER_ID parameterID;


	public string parameterToChange = "";
	public GameObject Target;
	private bool straightTarget;
	private bool but;
	private bool isPlaying;

	private Transform bootTransformAttached;

	internal void Pause(bool v)
	{
		soundState.setPaused(v);
	}

	public void PlayLoop()
	{
		// A loop already marked as playing is not started again.
		if (isPlaying)
		{
			return;
		}

		CheckInit();
		if (!but)
		{
			return;
		}

		FMOD_PlayAudioLoop();
		isPlaying = true;
	}

	/// <summary>
	/// The first call runs Init. Later calls rebind to MadMulletCopTM's object only when the target
	/// came from the camera (straightTarget false) and that object is gone.
	/// </summary>
	private void CheckInit()
	{
		if (!but)
		{
			Init();
		}
		else if (!straightTarget && !Target )
		{
			Target = MadMulletCopTM.instance.gameObject;

			FMODUnity.RuntimeManager.AttachInstanceToGameObject(soundState, Target.transform);
			
			bootTransformAttached = Target.transform;
		}
	}



	public void StopLoop()
	{
		CheckInit();
		if (!but)
		{
			return;
		}
		FMOD_EndAudioLoop();
		isPlaying = false;
	}


    void Init()
    {
        soundState = FMODUnity.RuntimeManager.CreateInstance(soundToPlay);
		straightTarget = true;

		
		// If no fallback target exists, Init returns before but is set, so the next call runs Init
		// again.
		if (!Target )
		{
			if (MadMulletCopTM.instance)
			{
				Target = MadMulletCopTM.instance.gameObject;
			}
			else if (PlayerCameraControl.instance)
			{
				straightTarget = false;
				Target = PlayerCameraControl.instance.gameObject;
			}
			else
				{
				Debug.Log("<color=red>nullreference thing - no target to play sound</color>");
				return;
			}
		}

		FMODUnity.RuntimeManager.AttachInstanceToGameObject(soundState, Target.transform);
		
		bootTransformAttached = Target.transform;

		// The parameter ID is looked up by name once, and SetParam and the loop methods reuse it.
		if (parameterToChange != "")
		{
			FMOD.Studio.EventDescription evtDes = FMODUnity.RuntimeManager.GetEventDescription(soundToPlay);
			FMOD.Studio.PARAMETER_DESCRIPTION param;
			evtDes.getParameterDescriptionByName(parameterToChange, out param);
			parameterID = param.id;
		}
		
		but = true;
    }

	private void Start()
	{
		FMOD_PlayAudioLoop();
	}

	

	public void FMOD_PlayAudioLoop()
	{
		CheckInit();
		FMOD.Studio.PLAYBACK_STATE pBS;
		soundState.getPlaybackState(out pBS);

		if (parameterToChange != "")
		{
			float audioVal = 0f; 
			soundState.getParameterByID(this.parameterID, out audioVal);
			// A parameter value above 0 means the loop is already on, so start is skipped.
			if (audioVal > 0)
			{
				return;
			}
		}

				if (parameterToChange != "")
				{
					soundState.setParameterByID(this.parameterID, 1f);
				}

			soundState.start();

        // start has already run, so a missing target still plays, just without being attached.
        if (!Target || !Target.transform)
        {
            Debug.Log("error - no target set on this audioloop data");
            return;
        }

		FMODUnity.RuntimeManager.AttachInstanceToGameObject(soundState, Target.transform);
    }

	public void JustPlay()
	{
		CheckInit();
		
		if (!but)
		{
			return;
		}

			soundState.start();

			// The instance is re-attached only when Target differs from the transform it was bound
			// to during setup.
			if (Target &&bootTransformAttached != Target.transform)
			{
				FMODUnity.RuntimeManager.AttachInstanceToGameObject(soundState, Target.transform);
			}
	}

	private void OnDestroy()
	{
		if (isPlaying)
		{
			StopLoop();
		}
	}

	public void FMOD_EndAudioLoop()
	{
		// In parameter mode the instance keeps running with the parameter at 0; without a
		// parameter it stops with fade-out.
		if (parameterToChange != "")
		{
			float audioVal = 0f; 
			soundState.getParameterByID(this.parameterID, out audioVal);
			soundState.setParameterByID(this.parameterID, 0);
		}
		else
		{
			soundState.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			FMOD.Studio.PLAYBACK_STATE pBS;
			soundState.getPlaybackState(out pBS);
		}
	}

	/// <summary>
	/// Uses the ID found in Init; if parameterToChange is empty, the ID keeps its default value.
	/// </summary>
	internal void SetParam(float v)
	{
		soundState.setParameterByID(parameterID, v);
	}
}
