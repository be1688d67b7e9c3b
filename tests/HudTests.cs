using UnityEngine;
using Xunit;

public class HudTests : World
{
    [Fact]
    public void PhoneShowsTheTimerAndTheDamageFlashFades()
    {
        Host.Build(Scenes.BuildGameMaster);
        MainPlayer player = Scenes.BuildPlayer(Vector3.zero);
        Frames(5);
        Assert.Contains(Mathf.CeilToInt(player.GetTimeLeft()).ToString("00"), HudPhone.instance.timerTextOnline.text + HudPhone.instance.GetTimerText());
        InGameHud.ShowDamageFlash();
        float flash = InGameHud.instance.damageBlink.alpha;
        Assert.True(flash > 0f);
        Frames(6);
        Assert.InRange(InGameHud.instance.damageBlink.alpha, 0.01f, flash - 0.3f);
        Frames(60);
        Assert.True(InGameHud.instance.damageBlink.alpha <= 0f);
    }
}
