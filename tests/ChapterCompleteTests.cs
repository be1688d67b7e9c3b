/*
 * Drives the chapter-complete screen from start to finish. FinishChapter stores a best time and
 * medal under the two save keys, then builds the game master and player. It sets chapter data,
 * difficulty, counted enemies, kills, one headshot and a level time, then opens the HUD cutscene
 * and waits five frames. Each test reads what the screen shows and writes: the rank letter, stat
 * fields, medal objects, the two save keys and the leaderboard rows. The save keys are written
 * before the game master is built, and the score and time are recorded before the cutscene opens.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChapterCompleteTests : World
{
    // Chapter 1 on the given difficulty, with kills of the chapter's enemies and its play time.
    static ScreenChapterComplete FinishChapter(MadMulletCopTM.GameDifficulty difficulty, int enemies, int kills, float seconds, string bestTime = "-1", string bestMedal = "666")
    {
        // The stored best time and medal that this run is compared against. The defaults pass
        // through unchanged when a test supplies none.
        CurrentSaveData.AddString("Chapter1TD2", bestTime);
        CurrentSaveData.AddString("CMDL1-2", bestMedal);
        Host.Build(Scenes.BuildGameMaster);
        Scenes.BuildPlayer(Vector3.zero);
        // Two frames let the built objects start before their instances are used below.
        Frames(2);
        MMC.SetSomeData(1, 0);
        MadMulletCopTM.instance.ChangeGameDifficulty(difficulty);
        // Each CountEnemy adds to the total that the kill share is taken over. With 10 counted and
        // 9 kills, the first test expects 90%.
        for (int i = 0; i < enemies; i++)
        {
            PlayerDataHelper.instance.CountEnemy();
        }
        for (int i = 0; i < kills; i++)
        {
            ScoreSystem.GrantScore(ScoreSystem.ScoreType.BaseKill, Vector3.zero);
        }
        // One headshot on top of the kills, which the first test expects as 1 in the second stats
        // field.
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.Headshot, Vector3.zero);
        // Every test here records 200 s, which the board row shows as 00:03:20:00.
        PlayerDataHelper.instance.RecordLevelTime(seconds, true);
        // The HUD's chapter-complete cutscene, as the boss stage's chapter-complete order opens it.
        ScreenChapterComplete screen = InGameHud.instance.cutsceneSys.ShowCutscene("Chapter Complete Screen").GetComponent<ScreenChapterComplete>();
        // Five frames for the screen to fill its stats, save and upload before the tests read
        // them.
        Frames(5);
        return screen;
    }

    [Fact]
    public void StatsShowRankKillsAndMedalSaveTheChapterKeysAndUploadTheTime()
    {
        ScreenChapterComplete screen = FinishChapter(MadMulletCopTM.GameDifficulty.Normal, 10, 9, 200f);
        ScreenStats stats = screen.screenStats;
        Assert.Equal("S", stats.textRankLetters[0].text);
        Assert.Equal("90%", stats.fields[0].numTextfield.text);
        Assert.Equal("1", stats.fields[1].numTextfield.text);
        // Only the third medal object is active. The 200 s run earns medal index 2, which is both
        // the value saved and what GetGlobalMedalIndex(1) returns.
        Assert.Equal(new[] { false, false, true, false }, stats.medalObjects.Select(m => m.activeSelf));
        Assert.Equal(200f, SaveDataHelper.StringToFloat(CurrentSaveData.GetString("Chapter1TD2", "-1")));
        Assert.Equal("2", CurrentSaveData.GetString("CMDL1-2", ""));
        Assert.Equal(2, ScreenStats.GetGlobalMedalIndex(1));
        Assert.Equal(new[] { "1 Player 00:03:20:00" }, LeaderboardTests.Rows(stats.leaderboards));
    }

    [Theory]
    [InlineData(10, 5, "B", "50%")]
    [InlineData(0, 0, "", "0%")]
    public void TheRankFollowsTheShareOfTheChaptersEnemiesKilled(int enemies, int kills, string rank, string shown)
    {
        // With no counted enemies, the rank letter is empty and the share reads 0%, so a zero
        // total yields no rank.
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
        // Stored 150 and 1 both stay, while stored 250 and 3 are replaced by 200 and 2. A lower
        // time and a lower medal number count as better.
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
        // Challenge shows the board with the single uploaded row. Hard hides it and lists no row.
        Assert.Equal(uploaded, stats.leaderboards.gameObject.activeSelf);
        Assert.Equal(uploaded, LeaderboardTests.Rows(stats.leaderboards.transform).Length == 1);
    }
}
