using System.Linq;
using UnityEngine;
using Xunit;

public class LeaderboardTests : World
{
    internal static string[] Rows(Component window)
    {
        return window.GetComponentsInChildren<LeaderboardsRow>().Where(r => r.gameObject.activeInHierarchy)
            .Select(r => r.textPositionNum.text + " " + r.textPlayerName.text + " " + r.textTime.text).ToArray();
    }

    // An endless run that ends on the given floor after 83.5 s: the game-over panel uploads, then its animation ends.
    static EndlessResultsScreen EndRun(int floor, int bestFloor = 0, bool prizeOwned = false)
    {
        Host.Build(Scenes.BuildGameMaster);
        Scenes.BuildPlayer(Vector3.zero);
        Frames(2);
        pan.PlayerPrefs.SetInt(EndlessResultsScreen.LAST_FLOOR_TAG + "0", bestFloor);
        if (prizeOwned)
        {
            GameDataHelper.UnlockNewSneakers(5);
        }
        PlayerDataHelper.instance.SetLastSurvivedFloor(floor);
        PlayerDataHelper.instance.RecordLevelTime(83.5f, true);
        // The streamer screen's endless retry panel, as its game-over animation shows it.
        GameObject panel = InGameHud.instance.streamerScreen.retryButtonEndlessVer;
        panel.SetActive(true);
        EndlessResultsScreen results = panel.GetComponentInChildren<EndlessResultsScreen>();
        results.InitUploadProcess();
        Frames(5);
        results.AnimationFinished();
        return results;
    }

    [Fact]
    public void EndlessRunScoresFloorAndTimeSavesTheBestFloorGrantsThePrizeAndUploadsToBothBoards()
    {
        Host.AddSteamLeaderboardEntry("EndlessLeaderboards", "Rival", 9000);
        Host.AddSteamLeaderboardEntry("EndlessLeaderboards_daily", "Early", 100);
        EndlessResultsScreen results = EndRun(21);
        // 21 floors * 1000 minus the time 00:01:23 read as 123.
        Assert.Equal("20877", results.finalScoreText[0].text);
        Assert.Equal(21, pan.PlayerPrefs.GetInt(EndlessResultsScreen.LAST_FLOOR_TAG + "0", 0));
        Assert.True(results.prizeWindow.activeSelf);
        Assert.True(GameDataHelper.ShoeIsUnlocked(5));
        // An endless retry shows the HUD's boards while the floor reloads.
        InGameHud.instance.ShowLeaderboards(true);
        Frames(3);
        LeaderboardsWindow window = InGameHud.instance.leaderboardsWindow;
        Assert.Equal(new[] { "1 Player 20877", "2 Rival 9000" }, Rows(window));
        Assert.False(window.loadingWindow.activeSelf);
        // Once the floor has reloaded, its continue button lets the player go on.
        InGameHud.instance.LevelLoadCompleteAndWaiting();
        Assert.True(Host.Click(window.continueButton));
        Frames(10);
        Assert.False(window.gameObject.activeSelf);
        Assert.True(StreamerScreen.instance.playerClickedRestartButton);

        GameObject boards = MadMulletCopTM.instance.mainMenuTitleScreenVer.transform.parent.Find("LeaderboardsWindow").gameObject;
        boards.SetActive(true);
        Frames(3);
        Assert.Equal(new[] { "1 Player 20877", "2 Rival 9000" }, Rows(boards.transform));
        Assert.True(Host.Click("PrevFilterButton"));
        Frames(3);
        Assert.Equal(new[] { "1 Player 20877", "2 Early 100" }, Rows(boards.transform));
    }

    // The best floor is only raised; the prize card shows from floor 20 on, once.
    [Theory]
    [InlineData(30, 21, false, 30, true)]
    [InlineData(0, 12, false, 12, false)]
    [InlineData(0, 21, true, 21, false)]
    public void TheBestFloorOnlyRisesAndThePrizeShowsOnce(int bestFloor, int floor, bool prizeOwned, int savedBest, bool prizeShown)
    {
        EndlessResultsScreen results = EndRun(floor, bestFloor, prizeOwned);
        Assert.Equal(savedBest, pan.PlayerPrefs.GetInt(EndlessResultsScreen.LAST_FLOOR_TAG + "0", 0));
        Assert.Equal(prizeShown, results.prizeWindow.activeSelf);
    }

    // Chapter boards keep hundredths of a second; the title's window shows them as hours, minutes, seconds and hundredths.
    [Theory]
    [InlineData(8325, "00:01:23:25")]
    [InlineData(372350, "01:02:03:50")]
    public void TheTitleWindowShowsAChapterBoardsTimes(int hundredths, string shown)
    {
        Host.AddSteamLeaderboardEntry(ScreenStats.GetChapterLeaderboardsName(0, MadMulletCopTM.GameDifficulty.Normal), "Rival", hundredths);
        OptionsTests.OpenTitle();
        foreach (string button in new[] { "LeaderboardsButton", "ChaptersTabButton" })
        {
            Assert.True(Host.Click(button), button);
            Frames(20);
        }
        Assert.Equal(new[] { "1 Rival " + shown }, Rows(GameObject.Find("LeaderboardsWindow").transform));
    }
}
