using UnityEngine;
using Xunit;

public class PlayerTests : World
{
    MainPlayer StartRun()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        // STAGE1 as a regular floor (the title's chapter data also names it the intro stage, which is offline).
        foreach (ChapterData chapter in MMC.instance.chapters)
        {
            chapter.introLevel = null;
        }
        Host.LoadScene(Scenes.Stage1);
        Frames(120);
        MainPlayer player = MainPlayer.instance;
        Host.Press(KeyCode.Space);
        Frames(2);
        Host.Release(KeyCode.Space);
        return player;
    }

    [Fact]
    public void TimerDrainsKillsGrantSecondsAndZeroKills()
    {
        MainPlayer player = StartRun();
        Assert.Equal(10f, player.GetTimeLeft(), 1);
        Frames(60);
        float left = player.GetTimeLeft();
        Assert.InRange(left, 8.5f, 9.5f);
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.BaseKill, player.transform.position);
        Assert.True(player.GetTimeLeft() > left);
        Frames(12 * 60);
        Assert.False(player.IsAlive());
    }
}
