/*
 * Tests of unlocks: each test starts the game through StartGame or OptionsTests.OpenTitle, then
 * checks the result through Steamworks achievement state, the saved prefs file or the objects that
 * appear. The counter test flags one achievement up to its limit, builds an EndgameContentUnlocker
 * and then waits for the prefs to be written. The other tests set prefs or unlock sneakers and
 * permadeath, then walk the title menu by clicks.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class AchievementTests : World
{
    static bool OnSteam(string id)
    {
        Steamworks.SteamUserStats.GetAchievement(id, out bool achieved);
        return achieved;
    }

    static void StartGame()
    {
        Host.Build(Scenes.BuildGameMaster);
        Frames(2);
    }

    [Fact]
    public void CountersSaveAndUnlockAtTheirLimitAndTheEndgameUnlockerReachesSteam()
    {
        StartGame();
        // 199 flags leave achievement 41 locked and the 200th unlocks it, so its limit is 200.
        for (int n = 0; n < 199; n++)
        {
            GameDataHelper.FlagAchievCount(41);
        }
        Assert.False(OnSteam("ACHIEV_41"));
        GameDataHelper.FlagAchievCount(41);
        Assert.True(OnSteam("ACHIEV_41"));
        Host.Build(() => new GameObject("Ending").AddComponent<EndgameContentUnlocker>());
        Assert.True(OnSteam("ACHIEV_46"));
        Assert.True(GameDataHelper.ShoeIsUnlocked(1));
        // The prefs file is read only after 150 frames, by which time the counter and the extra
        // weapons are expected to be saved in it.
        Frames(150);
        string prefs = File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs_a"));
        Assert.Contains("ACHIEV_C_41", prefs);
        Assert.Contains("ExtraWeapons", prefs);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void DemoPrizeShowsOnlyAfterAnOhMyGoshiRun(int runs, bool shown)
    {
        StartGame();
        pan.PlayerPrefs.SetInt(TamagochanAnimControl.GOSHI_GAME_COMPLETED, runs);
        GameObject prize = new GameObject("Prize");
        // The completion count is set before the unlocker is built, because the prize's state is
        // checked right after the build.
        Host.Build(() => new GameObject("Demo").AddComponent<DemoPrizeUnlocker>().prizeToUnlock = new[] { prize });
        Assert.Equal(shown, prize.activeSelf);
    }

    [Fact]
    public void PermadeathAndOhMyGoshiUnlocksOpenTheirModes()
    {
        OptionsTests.OpenTitle();
        Assert.False(MadMulletCopTM.IsOhMyGochiEnabled());
        GameDataHelper.UnlockNewSneakers(2);
        Assert.False(MadMulletCopTM.IsOhMyGochiEnabled());
        GameDataHelper.UnlockNewSneakers(3);
        Assert.True(MadMulletCopTM.IsOhMyGochiEnabled());
        // The first pass runs with permadeath locked and the second after unlocking it, and only
        // the second pass offers Difficulty5.
        foreach (bool unlocked in new[] { false, true })
        {
            if (unlocked)
            {
                MadMulletCopTM.UnlockPermadeath();
            }
            BaseWindowUI.DisableAllOpenedWindows();
            GameObject title = MadMulletCopTM.instance.mainMenuTitleScreenVer.gameObject;
            title.SetActive(true);
            // The newly unlocked mode is announced once, in place of the menu.
            Assert.False(title.activeSelf);
            Assert.True(GameObject.Find(unlocked ? "PermadeathUnlockedWindow" : "OhMyGoshiUnlockedWindow") != null);
            title.SetActive(true);
            Assert.True(title.activeSelf);
            foreach (string button in new[] { "NewGameButton", "Slot0", "ChapterSelectButton" })
            {
                Assert.True(Host.Click(button), button);
                Frames(2);
            }
            Assert.Equal(unlocked, GameObject.Find("Difficulty5") != null);
        }
    }
}
