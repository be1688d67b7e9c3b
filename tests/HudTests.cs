using UnityEngine;
using Xunit;

public class HudTests : World
{
    [Fact]
    public void Scratch()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        Host.LoadScene(Scenes.Stage1);
        Frames(120);
        System.Console.WriteLine("TEXTS: " + string.Join(" | ", Host.ScreenTexts()));
        System.Console.WriteLine("phone " + (HudPhone.instance != null) + " hud " + (InGameHud.instance != null) + " timer " + HudPhone.instance?.timerTextOnline?.text);
    }
}
