using UnityEngine;

// Token: 0x02000BF0 RID: 3056
public class End7Helper : MonoBehaviour
{
	// Token: 0x06005187 RID: 20871 RVA: 0x002F2A58 File Offset: 0x002F0C58
	private void OnEnable()
	{
		// With the flag set, every enable marks the final boss to skip its fall intro.
		if (this.fallAniSkipFlagOnEnable)
		{
			this.FlagSkipFallSceneOnNextScene();
		}
	}

	// Token: 0x06005188 RID: 20872 RVA: 0x002F2A6A File Offset: 0x002F0C6A
	public void ShowChapterTitle()
	{
		// The freefall chapter is set before the title is shown.
		MMC.SetFreefallChapter();
		MainPlayer.instance.ShowNewChapterTitle();
	}

	// Token: 0x06005189 RID: 20873 RVA: 0x002F2A7C File Offset: 0x002F0C7C
	public void ShowUpgradesScreen()
	{
		MainPlayer.instance.ShowNewChapterUpgrades();
	}

	// Token: 0x0600518A RID: 20874 RVA: 0x002F2A88 File Offset: 0x002F0C88
	public void ShowBillionarieKilled()
	{
		MainPlayer.instance.ShowBossKillCam(false);
	}

	// Token: 0x0600518B RID: 20875 RVA: 0x002F2A96 File Offset: 0x002F0C96
	public void FlagSkipFallSceneOnNextScene()
	{
		FinalbossMastermind.skipFallIntroFlag = true;
	}

	// Token: 0x0600518C RID: 20876 RVA: 0x002F2A9E File Offset: 0x002F0C9E
	public void LoadNextScene()
	{
		MMC.SetTutorialLevelNext();
		MMC.LoadTutorialLevel();
	}

	// Token: 0x0600518D RID: 20877 RVA: 0x002F2AAA File Offset: 0x002F0CAA
	public void LoadEndlessEndgameVer()
	{
		End7Helper.LoadEnlessGameEndver();
	}

	// Token: 0x0600518E RID: 20878 RVA: 0x002F2AB1 File Offset: 0x002F0CB1
	public static void LoadEnlessGameEndver()
	{
		Debug.Log("calling load endless endgame ver!");
		// This method is static and can run without a player, hence the check.
		if (MainPlayer.instance)
		{
			MainPlayer.instance.SetPureLoadingFlag();
		}
		MadMulletCopTM.instance.InitEndlessGameData(true, 0);
	}

	// Token: 0x0600518F RID: 20879 RVA: 0x002F2ADC File Offset: 0x002F0CDC
	public void PlayCarChaseSong()
	{
		MusicPlayer.instance.PlayBossFinalMusic();
	}

	// Token: 0x06005190 RID: 20880 RVA: 0x002F2AE8 File Offset: 0x002F0CE8
	public void FinalbossDefeatCompleted()
	{
		// Difficulty and the clear flag are saved before branching, so every run records them.
		// Permadeath and speedrun runs end the chapter; others load the endless endgame.
		pan.PlayerPrefs.SetInt("GEDDIFF", MadMulletCopTM.GetDifficultIndex(0));
		MadMulletCopTM.FlagPlayerClearedGame();
		if (MadMulletCopTM.instance.IsPermadeathGame() || SpeedrunTimerSys.OnSpeedrunMode())
		{
			MainPlayer.instance.ForceEndOfChapter();
			return;
		}
		this.LoadEndlessEndgameVer();
	}

	// Token: 0x040056E1 RID: 22241
	public bool fallAniSkipFlagOnEnable;
}
