using UnityEngine;
using Xunit;

public class PauseCheatTests : World
{
    internal static MainPlayer StartRun()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        foreach (ChapterData chapter in MMC.instance.chapters)
        {
            chapter.introLevel = null;
        }
        Host.LoadScene(Scenes.Stage1);
        Frames(120);
        Press(KeyCode.Space);
        return MainPlayer.instance;
    }

    static void Press(KeyCode key)
    {
        Host.Press(key);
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
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(left, player.GetTimeLeft());
        Assert.True(Host.Click("ResumeButton"));
        Frames(60);
        Assert.False(MadMulletCopTM.IsGamePaused());
        Assert.Equal(1f, Time.timeScale);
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
        GameDataHelper.i.infiniteRerolls = false;
        foreach (char c in typed)
        {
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
        Assert.InRange(MainPlayer.GetGameSessionTime(), 1.4f, 1.6f);
        Assert.StartsWith("00:01:", timer.text.text);
        timer.ShowTimer(false);
        Assert.False(timer.speedrunTimerObj.activeSelf);
        Assert.True(MainPlayer.GetGameSessionTime() < 0.1f);
    }

    [Fact]
    public void ConsoleSendsTypedCommandsToItsReceiverOnlyWhenShown()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        pan.Console console = null;
        Host.Build(() =>
        {
            console = new GameObject("Console").AddComponent<pan.Console>();
            GameObject panel = new GameObject("ConsolePanel");
            panel.SetActive(false);
            console.consoleText = new GameObject("ConsoleText").AddComponent<UnityEngine.UI.Text>();
            console.consoleText.transform.SetParent(panel.transform);
            console.inputField = new GameObject("ConsoleInput").AddComponent<UnityEngine.UI.InputField>();
            console.objectToSendMessageTo = MadMulletCopTM.instance.gameObject;
        });
        console.inputField.text = "SetEmptySaveFile console";
        console.CommitCommand();
        Assert.NotEqual("console", CurrentSaveData.currentData.filename);
        Press(KeyCode.BackQuote);
        Assert.True(console.consoleText.transform.parent.gameObject.activeSelf);
        console.CommitCommand();
        Assert.Equal("console", CurrentSaveData.currentData.filename);
        Assert.Equal("", console.inputField.text);
        console.inputField.text = "SwapShowDebugInfo";
        console.CommitCommand();
        Frames(1);
        Assert.True(MadMulletCopTM.instance.debugText.gameObject.activeSelf);
    }

    [Fact]
    public void DebugControllerWalksItsCharacterAndSnapsBackAfterThirtyUnits()
    {
        CharacterController cc = null;
        Host.Build(() =>
        {
            cc = new GameObject("Walker").AddComponent<CharacterController>();
            cc.gameObject.AddComponent<DebugController>().walkInput = Vector3.forward;
        });
        Frames(61);
        Assert.InRange(cc.transform.position.z, 7.5f, 8.5f);
        Frames(180);
        Assert.InRange(cc.transform.position.z, 0f, 3f);
    }
}
