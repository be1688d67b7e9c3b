/*
 * Singleton that plays one music track at a time from musicTracks, an array ordered in the
 * inspector, with the playing track held in currentMusic. Each Play method stops the current
 * track, picks a fixed index and starts it. Some of them return early when that track is already
 * current. The boss methods then set the track's "music_boss" parameter to choose a section.
 * PlayUnbox reads index 12, so the array needs at least 13 entries.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	public static MusicPlayer instance;

	public MusicHelper [] musicTracks;

	private MusicHelper currentMusic;
	
	void Awake () {
		// A second player deactivates its object, and instance stays the first one.
		if (!instance)
		{
			instance = this;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	internal static void ResetMusicIfAny()
	{
		if (instance)
		{
			instance.StopCurrentMusic();
		}
	}

	internal void PlayStageMusic(bool avoidRepeat = false, bool forceTutMusic = false)
	{
		MusicHelper music = musicTracks[0];
		// Tutorial levels, the forceTutMusic flag and offline mode use track 7 instead of track 0.
		if (MMC.instance.IsLevelTutorial() || forceTutMusic || MainPlayer.instance.OnOfflineMode())
		{
			music = musicTracks[7];
		}
		
		// avoidRepeat skips only when the chosen track is already current; without it the same
		// track stops and restarts.
		if (avoidRepeat && currentMusic == music)
		{
			return;
		}
		Debug.Log ("<color=blue>Play Stage Music</color>");
		StopCurrentMusic();
		currentMusic = music;
		PlayCurrentMusic();
	}

	internal void PlayElevatorMusic ()
	{
		StopCurrentMusic();

		currentMusic = musicTracks[1];
		
		PlayCurrentMusic();
	}

	internal void PlayDefeatMusic ()
	{
		StopCurrentMusic();

		currentMusic = musicTracks[6];
		
		PlayCurrentMusic();
	}

	public void StopCurrentMusic ()
	{
		if (currentMusic) {
			currentMusic.Stop ();
		}
		// currentMusic is set to null even when nothing was playing, so the next equality check
		// sees no current track.
		currentMusic = null;
	}

	/// <summary>
	/// currentMusic must be set before this call.
	/// </summary>
	void PlayCurrentMusic () {
		Debug.Log("<color=yellow>play music " + currentMusic.name + "</color>");
		currentMusic.Play();
	}

	internal void PlayBossMusic()
	{
		// Boss track 2 starts only when it is not already current. The music_boss parameter then
		// selects the section: 1 here, 2 in PlayBossMusicEnd and 0 in PlayBossMusicIntro.
		if (currentMusic != musicTracks[2])
		{
			StopCurrentMusic();
			currentMusic = musicTracks[2];
			PlayCurrentMusic();
		}

		currentMusic.JumpToMark("music_boss");
	}

	internal void PlayBossMusicEnd()
	{
		if (currentMusic != musicTracks[2])
		{
			StopCurrentMusic();
			currentMusic = musicTracks[2];
			PlayCurrentMusic();
		}

		currentMusic.JumpToMark("music_boss", 2f);
	}

	public void PlayBossMusicIntro()
	{
		StopCurrentMusic();
		currentMusic = musicTracks[2];
		PlayCurrentMusic();
		currentMusic.JumpToMark("music_boss", 0F);
	}

	public void PlayBossHindMusic(int pos = 0)
	{
		if (currentMusic != musicTracks[8])
		{
			StopCurrentMusic();
			currentMusic = musicTracks[8];
			PlayCurrentMusic();
		}
		
		Debug.Log("MUSICBOSS - " + pos);
		// pos becomes the intensity value, so PlayBossHindMusic(3) sets it to 3 without restarting
		// track 8 if it is already playing.
		currentMusic.JumpToMark("music_boss_07_intensity", pos);
	}

	internal void PlayBossFinalMusic()
	{
		if (currentMusic == musicTracks[4])
		{
			return;
		}
		
		StopCurrentMusic();

		currentMusic = musicTracks[4];
		
		PlayCurrentMusic();
	}

	internal void PlayCreditsMusic()
	{
		StopCurrentMusic();

		currentMusic = musicTracks[5];
		
		PlayCurrentMusic();
	}

	internal void PlayDreamlandMusic()
	{
		if (currentMusic == musicTracks[9])
		{
			return;
		}
		
		StopCurrentMusic();

		currentMusic = musicTracks[9];

		PlayCurrentMusic();
	}

	internal void PlaySniperBoss()
	{
		if (currentMusic == musicTracks[10])
		{
			return;
		}
		
		StopCurrentMusic();

		currentMusic = musicTracks[10];
		
		PlayCurrentMusic();
	}

	internal void PlayRpgBattle()
	{
		if (currentMusic == musicTracks[11])
		{
			return;
		}
		
		StopCurrentMusic();

		currentMusic = musicTracks[11];
		
		PlayCurrentMusic();
	}

	internal void PlayUnbox()
	{
		if (currentMusic == musicTracks[12])
		{
			return;
		}
		
		StopCurrentMusic();

		currentMusic = musicTracks[12];
		
		PlayCurrentMusic();
	}

	internal void PlayChapterCompleted()
	{
		StopCurrentMusic();

		currentMusic = musicTracks[3];
		
		PlayCurrentMusic();
	}
}
