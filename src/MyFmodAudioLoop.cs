/*
 * Component around a MyFmodSoudData. It starts the loop on Start or OnEnable depending on its
 * flags and stops it on disable or destroy. The public methods pass calls straight through to the
 * data object.
 */
using UnityEngine;


public class MyFmodAudioLoop : MonoBehaviour {

	public MyFmodSoudData soundData;
	public bool playOnStart;
	public bool playOnEnable;
	public bool stopOnDisable;

	private void OnEnable()
	{
		if (playOnEnable)
		{
			PlaySoundLoop();
		}
	}

	void Start () {
		if (playOnStart)
		{
			PlaySoundLoop();
		}
	}

	void OnDestroy()
	{
		if (playOnStart || stopOnDisable)
		{
			StopSound();
		}
	}
	private void OnDisable()
	{
		// Any play flag stops the loop on disable. Start runs only once, so after a re-enable a
		// playOnStart-only loop stays silent.
		if (playOnStart || playOnEnable || stopOnDisable)
		{
			StopSound();
		}
	}

	public void PlaySound()
	{
		soundData.JustPlay();
	}
	
	public void PlaySoundLoop()
	{
		soundData.PlayLoop();
	}

	public void StopSound()
	{
		soundData.StopLoop();
	}

	internal void SetParam(float v)
	{
		soundData.SetParam(v);
	}
}
