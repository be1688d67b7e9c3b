using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : World
{
    [Fact]
    public void Explore()
    {
        Host.LoadScene(Scenes.Title);
        for (int i = 0; i < 600 && !MadMulletCopTM.instance.IsOnTitleScreen(); i++)
        {
            Frames(1);
        }
        Frames(120);
        foreach (var s in Host.ScreenTexts()) System.Console.WriteLine("| " + s);
        Assert.True(Host.Click("OptionsButton"));
        Frames(5);
        foreach (var s in Host.ScreenTexts()) System.Console.WriteLine("| " + s);
        Assert.True(Host.Click("LanguageNext"));
        Frames(5);
        foreach (var s in Host.ScreenTexts()) System.Console.WriteLine("| " + s);
        Assert.True(Host.Click("OptionsBackButton"));
        Frames(5);
        foreach (var s in Host.ScreenTexts()) System.Console.WriteLine("| " + s);
    }
}
