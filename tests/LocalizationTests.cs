using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : World
{
    [Fact]
    public void Explore()
    {
        Host.Build(Scenes.BuildGameMaster);
        for (int i = 0; i < 600 && !MadMulletCopTM.instance.IsOnTitleScreen(); i++)
        {
            Frames(1);
        }
        Assert.True(MadMulletCopTM.instance.IsOnTitleScreen());
        Assert.Equal("EASY", StringMap.getText("MN_DIFF_EASY"));
    }
}
