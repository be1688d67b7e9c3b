/*
 * Starts the credits music through the MusicPlayer singleton each time this object is enabled.
 */
using UnityEngine;

public class MusicCaller : MonoBehaviour {
	public enum MusicType
	{
		creditsMusic
	}
	

	public MusicType musicType;

	private void OnEnable()
	{
		if (musicType == MusicType.creditsMusic)
		{
			MusicPlayer.instance.PlayCreditsMusic();
		}
	}

}
