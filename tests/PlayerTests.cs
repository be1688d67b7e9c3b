using UnityEngine;
using Xunit;

public class PlayerTests : World
{
    [Fact]
    public void Scratch()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        Host.LoadScene(Scenes.Stage1);
        Frames(120);
        Assert.NotNull(MainPlayer.instance);
    }
}
