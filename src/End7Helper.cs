/*
 * Provides public hooks for the final sequence: chapter title, upgrades screen, boss kill cam,
 * music and scene loads. FinalbossDefeatCompleted records the difficulty index under GEDDIFF and
 * flags the game as cleared. It then either ends the chapter or loads the endless endgame version.
 * OnEnable can set the flag that skips the fall intro in the next scene.
 */
using UnityEngine;

public class End7Helper : MonoBehaviour
{
	private void OnEnable()
	{
		if (this.fallAniSkipFlagOnEnable)
		{
			this.FlagSkipFallSceneOnNextScene();
		}
	}

	public void ShowChapterTitle()
	{
		MMC.SetFreefallChapter();
		MainPlayer.instance.ShowNewChapterTitle();
	}

	public void ShowUpgradesScreen()
	{
		MainPlayer.instance.ShowNewChapterUpgrades();
	}

	public void ShowBillionarieKilled()
	{
		MainPlayer.instance.ShowBossKillCam(false);
	}

	public void FlagSkipFallSceneOnNextScene()
	{
		FinalbossMastermind.skipFallIntroFlag = true;
	}

	public void LoadNextScene()
	{
		MMC.SetTutorialLevelNext();
		MMC.LoadTutorialLevel();
	}

	public void LoadEndlessEndgameVer()
	{
		End7Helper.LoadEnlessGameEndver();
	}

	public static void LoadEnlessGameEndver()
	{
		Debug.Log("calling load endless endgame ver!");
		if (MainPlayer.instance)
		{
			MainPlayer.instance.SetPureLoadingFlag();
		}
		MadMulletCopTM.instance.InitEndlessGameData(true, 0);
	}

	public void PlayCarChaseSong()
	{
		MusicPlayer.instance.PlayBossFinalMusic();
	}

	public void FinalbossDefeatCompleted()
	{
		pan.PlayerPrefs.SetInt("GEDDIFF", MadMulletCopTM.GetDifficultIndex(0));
		MadMulletCopTM.FlagPlayerClearedGame();
		// Permadeath and speedrun runs end the chapter instead of continuing into the endless
		// endgame.
		if (MadMulletCopTM.instance.IsPermadeathGame() || SpeedrunTimerSys.OnSpeedrunMode())
		{
			MainPlayer.instance.ForceEndOfChapter();
			return;
		}
		this.LoadEndlessEndgameVer();
	}

	public bool fallAniSkipFlagOnEnable;
}
