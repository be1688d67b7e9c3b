/*
 * Lets animation events play a sound by key through AudioManager.
 */
using UnityEngine;
using FMODUnity;

public class AnimatorFmodPlayer : MonoBehaviour {

	public void PlayFmodSound(string eventKey)
	{
		AudioManager.instance.PlayAudio(eventKey);
	}

	public void PlayFmodEvent(FMODUnity.EventReference soundEvent)
	{
		
	}
}
