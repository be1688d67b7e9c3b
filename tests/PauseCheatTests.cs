/*
 * Starts runs and sends key presses for these tests and for MinigameTests, and checks pause, typed
 * cheats, the speedrun timer, the console and the debug walker. StartRun builds the game master,
 * clears each chapter's intro level, loads a stage, waits and presses Space. Press holds a key for
 * one frame and then releases it.
 */
using UnityEngine;
using Xunit;

public class PauseCheatTests : World
{
    // A run on the given floor, with the chapters' intro stages off; the first key press starts it (the timer drains, kills grant seconds).
    internal static MainPlayer StartRun(string stage = Scenes.Stage1)
    {
        Host.Build(() => Scenes.BuildGameMaster());
        foreach (ChapterData chapter in MMC.instance.chapters)
        {
            chapter.introLevel = null;
        }
        Host.LoadScene(stage);
        // Two seconds of frames let the stage settle before the first key press.
        Frames(120);
        Press(KeyCode.Space);
        return MainPlayer.instance;
    }

    internal static void Press(KeyCode key)
    {
        Host.Press(key);
        // The key is held for one frame and released for one, so each edge is seen on its own
        // frame.
        Frames(1);
        Host.Release(key);
        Frames(1);
    }

    [Fact]
    public void PauseStopsGameTimeAndUnpauseResumesIt()
    {
        MainPlayer player = StartRun();
        Press(KeyCode.Escape);
        Assert.True(MadMulletCopTM.IsGamePaused());
        Assert.True(MadMulletCopTM.instance.mainMenuRef.gameObject.activeSelf);
        float left = player.GetTimeLeft();
        Frames(60);
        // While paused, timeScale is 0 and the run's time left does not drain.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(left, player.GetTimeLeft());
        Assert.True(Host.Click("ResumeButton"));
        Frames(60);
        Assert.False(MadMulletCopTM.IsGamePaused());
        Assert.Equal(1f, Time.timeScale);
        // One second after resuming, the timer has drained by between 0.5 and 1.1 seconds.
        Assert.InRange(player.GetTimeLeft(), left - 1.1f, left - 0.5f);
    }

    [Theory]
    [InlineData("idkfa", true)]
    [InlineData("idxkfa", false)]
    [InlineData("iidkfa", false)]
    [InlineData("idkfiidkfa", true)]
    public void TypedCheatCodeActsOnlyWhenTheWholeSequenceIsTyped(string typed, bool acts)
    {
        Host.Build(() => Scenes.BuildGameMaster());
        MadMulletCopTM.instance.cheats = new[] { new CheatData { sequence = "IDKFA", cheatType = CheatData.CheatType.infinitererolls } };
        // A mismatching key drops all progress and does not itself count as a new start. So
        // "iidkfa" fails, while in "idkfiidkfa" the first stray i fails and the next i starts a
        // full match.
        GameDataHelper.i.infiniteRerolls = false;
        foreach (char c in typed)
        {
            // Unity's letter KeyCode values equal the lowercase character codes, so each char
            // casts directly to its key.
            Press((KeyCode)c);
        }
        Assert.Equal(acts, GameDataHelper.i.infiniteRerolls);
    }

    [Fact]
    public void SpeedrunTimerCountsSessionTimeAndShowsIt()
    {
        MainPlayer player = StartRun();
        SpeedrunTimerSys timer = null;
        Host.Build(() =>
        {
            timer = new GameObject("SpeedrunTimer").AddComponent<SpeedrunTimerSys>();
            timer.speedrunTimerObj = new GameObject("TimerShown");
            timer.text = timer.speedrunTimerObj.AddComponent<TMPro.TextMeshProUGUI>();
        });
        Assert.True(SpeedrunTimerSys.OnSpeedrunMode());
        Frames(90);
        // 90 frames give about 1.5 seconds of session time, and the text shows it starting with
        // "00:01:".
        Assert.InRange(MainPlayer.GetGameSessionTime(), 1.4f, 1.6f);
        Assert.StartsWith("00:01:", timer.text.text);
        // Hiding the timer also resets the session time.
        timer.ShowTimer(false);
        Assert.False(timer.speedrunTimerObj.activeSelf);
        Assert.True(MainPlayer.GetGameSessionTime() < 0.1f);
    }

    [Fact]
    public void ConsoleSendsTypedCommandsToItsReceiverOnlyWhenShown()
    {
        Host.LoadScene(Scenes.Title);
        Frames(1);
        pan.Console console = pan.Console.instance;
        console.inputField.text = "SetEmptySaveFile console";
        // While the console is hidden, a committed command has no effect.
        console.CommitCommand();
        Assert.NotEqual("console", CurrentSaveData.currentData.filename);
        Press(KeyCode.BackQuote);
        Assert.True(console.consoleText.transform.parent.gameObject.activeSelf);
        // Typed into the field the console selects, each line ends with Return.
        Assert.True(Host.Type("SetEmptySaveFile console"));
        // The command runs with "console" as its argument, and the field is cleared afterwards.
        Assert.Equal("console", CurrentSaveData.currentData.filename);
        Assert.Equal("", console.inputField.text);
        Assert.True(Host.Type("SwapShowDebugInfo"));
        Frames(1);
        Assert.True(MadMulletCopTM.instance.debugText.gameObject.activeSelf);
    }

    [Fact]
    public void DebugControllerWalksItsCharacterAndSnapsBackAfterThirtyUnits()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        Host.LoadScene(Scenes.Stage1);
        Transform walker = GameObject.Find("DebugWalker").transform;
        float start = walker.position.z;
        Frames(61);
        // In 61 frames the walker moves about 8 units along z. 180 frames later it is back within
        // 3 units of where it started.
        Assert.InRange(walker.position.z - start, 7.5f, 8.5f);
        Frames(180);
        Assert.InRange(walker.position.z - start, 0f, 3f);
    }
}
