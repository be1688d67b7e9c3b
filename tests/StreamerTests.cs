using UnityEngine;
using Xunit;

public class StreamerTests : World
{
    [Fact]
    public void GameOverScreenShowsAMascotLineAndRetryStartsARestart()
    {
        Host.Build(Scenes.BuildGameMaster);
        Scenes.BuildPlayer(Vector3.zero);
        Frames(5);
        FMODUnity.RuntimeManager.played.Clear();
        StreamerScreen.ShowGameoverScreen();
        Frames(5);
        StreamerScreen screen = StreamerScreen.instance;
        Assert.True(StreamerScreen.IsOnStreamerMode());
        Assert.False(screen.retryButton.activeSelf);
        screen.IntroAnimationComplete();
        string voice = Assert.Single(FMODUnity.RuntimeManager.played);
        Assert.StartsWith("event:/Voice Over/vo_streamer/MC_", voice);
        Assert.StartsWith(voice.Substring(30) + "<color=", screen.mascotSys.balloonText.text);
        Assert.True(StreamerScreen.IsNotOnRestart());
        Assert.True(Host.Click(screen.retryButton));
        Assert.False(screen.retryButton.activeSelf);
        Assert.False(StreamerScreen.IsNotOnRestart());
    }
}
