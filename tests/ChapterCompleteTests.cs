using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChapterCompleteTests : World
{
    static T Add<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static GameObject Node(Transform parent, string name)
    {
        return Add<RectTransform>(parent, name).gameObject;
    }

    // The chapter-complete screen as the editor saves it: stats with their rank, medals and chapter leaderboard.
    static ScreenChapterComplete BuildScreen()
    {
        ScreenChapterComplete screen = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject("ChapterComplete");
            go.SetActive(false);
            go.AddComponent<Animator>();
            go.AddComponent<CanvasGroup>();
            screen = go.AddComponent<ScreenChapterComplete>();
            Transform t = go.transform;
            screen.permanentUpgradeWindow = Node(t, "Perks");
            screen.permsWindow = Add<PermanentModifiersWindow>(t, "PermsWindow");
            screen.permsWindow.modifierButtons = new ModifierButton[0];
            screen.permsWindow.screenshotWindow = Node(t, "Screenshot");
            screen.ctotalTime = Add<ChapterTotalTime>(t, "TotalTime");
            screen.ctotalTime.ts = new[] { Add<Text>(t, "TotalTimeText") };
            screen.ctotalTime.tspro = new TextMeshProUGUI[0];
            screen.bgMusic = Node(t, "Music");
            screen.statsOkButton = Node(t, "StatsOk");
            screen.prizeWindowSniper = Node(t, "PrizeSniper");
            screen.prizeWindowGold = Node(t, "PrizeGold");
            screen.prizeWindowPlatinum = Node(t, "PrizePlatinum");
            screen.demoEndPopups = new GameObject[0];

            ScreenStats stats = screen.screenStats = Add<ScreenStats>(t, "Stats");
            stats.screenChapterComplete = screen;
            stats.titleText = Add<TextMeshProUGUI>(stats.transform, "Title");
            stats.textNumRetries = Add<TextMeshProUGUI>(stats.transform, "Retries");
            stats.textRankLetters = new[] { Add<TextMeshProUGUI>(stats.transform, "Rank") };
            stats.rankPiecesToColor = new MaskableGraphic[0];
            stats.ranks = new GameObject[0];
            stats.rankData = new[] { new RankData { minVal = 90, rankLetter = "S" }, new RankData { minVal = 50, rankLetter = "B" }, new RankData { minVal = 0, rankLetter = "D" } };
            stats.fields = new[] { ScoreSystem.ScoreType.KillsAll, ScoreSystem.ScoreType.Headshot }.Select(type => new DeathStatText
            {
                scoreType = type,
                textfield = Add<TextMeshProUGUI>(stats.transform, type.ToString()),
                numTextfield = Add<TextMeshProUGUI>(stats.transform, type + "Num"),
            }).ToArray();
            Transform medals = Node(stats.transform, "Medals").transform;
            stats.medalObjects = new[] { "Platinum", "Gold", "Silver", "Bronze" }.Select(m => Node(medals, m)).ToArray();
            stats.medalTimeStamps = stats.medalObjects.Select(m => Add<Text>(m.transform, "Time")).ToArray();
            // Medal limits in minutes, per chapter.
            stats.stagesMedalTime = new[] { new StageTimeData(), new StageTimeData { secsPlatinum = 2, secsGold = 3, secsSilver = 4, secsBronze = 5 } };
            LeaderboardsWindowV2 board = stats.leaderboards = Add<LeaderboardsWindowV2>(stats.transform, "ChapterLeaderboards");
            board.strictMode = true;
            board.rows = Scenes.LeaderboardRows(board.transform, 9);
            board.buttonMarks = board.mainButtons = board.navButtons = new GameObject[0];
        });
        return screen;
    }

    // Chapter 1 on the given difficulty, with kills of the chapter's enemies and its play time.
    static ScreenChapterComplete FinishChapter(MadMulletCopTM.GameDifficulty difficulty, int enemies, int kills, float seconds, string bestTime = "-1", string bestMedal = "666")
    {
        CurrentSaveData.AddString("Chapter1TD2", bestTime);
        CurrentSaveData.AddString("CMDL1-2", bestMedal);
        Host.Build(Scenes.BuildGameMaster);
        Scenes.BuildPlayer(Vector3.zero);
        Frames(2);
        GameDataHelper.i.medalsForChapterTime = true;
        MMC.SetSomeData(1, 0);
        MadMulletCopTM.instance.ChangeGameDifficulty(difficulty);
        for (int i = 0; i < enemies; i++)
        {
            PlayerDataHelper.instance.CountEnemy();
        }
        for (int i = 0; i < kills; i++)
        {
            ScoreSystem.GrantScore(ScoreSystem.ScoreType.BaseKill, Vector3.zero);
        }
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.Headshot, Vector3.zero);
        PlayerDataHelper.instance.RecordLevelTime(seconds, true);
        ScreenChapterComplete screen = BuildScreen();
        screen.gameObject.SetActive(true);
        Frames(5);
        return screen;
    }

    static string[] Rows(Component window)
    {
        return window.GetComponentsInChildren<LeaderboardsRow>().Where(r => r.gameObject.activeInHierarchy)
            .Select(r => r.textPositionNum.text + " " + r.textPlayerName.text + " " + r.textTime.text).ToArray();
    }

    [Fact]
    public void StatsShowRankKillsAndMedalSaveTheChapterKeysAndUploadTheTime()
    {
        ScreenChapterComplete screen = FinishChapter(MadMulletCopTM.GameDifficulty.Normal, 10, 9, 200f);
        ScreenStats stats = screen.screenStats;
        Assert.Equal("S", stats.textRankLetters[0].text);
        Assert.Equal("90%", stats.fields[0].numTextfield.text);
        Assert.Equal("1", stats.fields[1].numTextfield.text);
        Assert.Equal(new[] { false, false, true, false }, stats.medalObjects.Select(m => m.activeSelf));
        Assert.Equal(200f, SaveDataHelper.StringToFloat(CurrentSaveData.GetString("Chapter1TD2", "-1")));
        Assert.Equal("2", CurrentSaveData.GetString("CMDL1-2", ""));
        Assert.Equal(2, ScreenStats.GetGlobalMedalIndex(1));
        Assert.Equal(new[] { "1 Player 00:03:20:00" }, Rows(stats.leaderboards));
    }

    [Theory]
    [InlineData(10, 5, "B", "50%")]
    [InlineData(0, 0, "", "0%")]
    public void TheRankFollowsTheShareOfTheChaptersEnemiesKilled(int enemies, int kills, string rank, string shown)
    {
        ScreenStats stats = FinishChapter(MadMulletCopTM.GameDifficulty.Normal, enemies, kills, 200f).screenStats;
        Assert.Equal(rank, stats.textRankLetters[0].text);
        Assert.Equal(shown, stats.fields[0].numTextfield.text);
    }

    // A run at 200 s (silver) against the stored best time and medal.
    [Theory]
    [InlineData("150", "1", 150f, "1")]
    [InlineData("250", "3", 200f, "2")]
    public void OnlyABetterTimeOrMedalReplacesTheSavedOne(string bestTime, string bestMedal, float savedTime, string savedMedal)
    {
        FinishChapter(MadMulletCopTM.GameDifficulty.Normal, 10, 9, 200f, bestTime, bestMedal);
        Assert.Equal(savedTime, SaveDataHelper.StringToFloat(CurrentSaveData.GetString("Chapter1TD2", "-1")));
        Assert.Equal(savedMedal, CurrentSaveData.GetString("CMDL1-2", ""));
    }

    [Theory]
    [InlineData(MadMulletCopTM.GameDifficulty.Challenge, true)]
    [InlineData(MadMulletCopTM.GameDifficulty.Hard, false)]
    public void OnlyNormalAndChallengeRunsGoOnTheChapterBoard(MadMulletCopTM.GameDifficulty difficulty, bool uploaded)
    {
        ScreenStats stats = FinishChapter(difficulty, 10, 9, 200f).screenStats;
        Assert.Equal(uploaded, stats.leaderboards.gameObject.activeSelf);
        Assert.Equal(uploaded, Rows(stats.leaderboards.transform).Length == 1);
    }
}
