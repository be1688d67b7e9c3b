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

public class HudRuleTests : World
{
    static Sprite Face()
    {
        return Sprite.Create(null, new Rect(), Vector2.zero, 100f);
    }

    // A hit picks the hurt face of the side it came from, in the set of the time left before it; an arrow points at it for a while.
    [Theory]
    [InlineData(0f, 2f, 1f, 0)]
    [InlineData(-2f, 0f, 1f, 1)]
    [InlineData(2f, 0f, 0.35f, 2)]
    public void AHitShowsTheHurtFaceOfItsSideAndAnArrow(float x, float z, float timeOverHeart, int side)
    {
        MainPlayer player = PauseCheatTests.StartRun();
        HudPhone phone = HudPhone.instance;
        for (int i = 0; i < phone.faceSet.Length; i++)
        {
            Sprite idle = Face();
            phone.faceSet[i] = new SpriteFaceSet { iddleAni = new[] { idle, idle }, hurtFront = Face(), hurtLeft = Face(), hurtRight = Face() };
        }
        player.SetTimeLeft(player.secondsToShowHeartOnPhone + timeOverHeart * (player.GetMaxTime() - player.secondsToShowHeartOnPhone));
        Frames(2);
        SpriteFaceSet set = phone.faceSet[timeOverHeart < 1f ? 3 : 0];
        Transform arrows = InGameHud.instance.damageIndicator.indicatorRef.transform.parent;
        player.DoDamage(0.01f, player.transform.position + player.transform.right * x + player.transform.forward * z, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Frames(1);
        Assert.Same(new[] { set.hurtFront, set.hurtLeft, set.hurtRight }[side], phone.faceRenderer.sprite);
        Assert.True(phone.faceRenderer.gameObject.activeInHierarchy);
        Assert.Single(arrows.GetComponentsInChildren<DamageScreenIndicator>());
        Frames(100);
        Assert.Contains(phone.faceRenderer.sprite, System.Array.ConvertAll(phone.faceSet, s => s.iddleAni[0]));
        Assert.Empty(arrows.GetComponentsInChildren<DamageScreenIndicator>());
    }

    // Under the heart threshold the phone shows the heart for the face and the HUD counts the last seconds down.
    [Fact]
    public void LowTimeShowsTheHeartAndTheCountdown()
    {
        MainPlayer player = PauseCheatTests.StartRun();
        HudPhone phone = HudPhone.instance;
        GameObject[] digits = InGameHud.instance.finalCountdown.finalCountdownObjs;
        player.SetTimeLeft(2.5f);
        Frames(1);
        Assert.True(phone.heartRenderer.activeSelf);
        Assert.False(phone.faceRenderer.gameObject.activeSelf);
        Assert.Equal(new[] { false, false, true, false }, System.Array.ConvertAll(digits, d => d.activeSelf));
        Assert.Contains("2", Host.ScreenTexts());
        player.SetTimeLeft(player.GetMaxTime());
        Frames(1);
        Assert.False(phone.heartRenderer.activeSelf);
        Assert.True(phone.faceRenderer.gameObject.activeSelf);
        Assert.DoesNotContain(digits, d => d.activeSelf);
    }

    // A pop-up types its text in, its score shows beside it, and both go after 12 s; with the HUD view off none shows.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PopUpsAppearAndGo(bool hudView)
    {
        MainPlayer player = PauseCheatTests.StartRun();
        MadMulletCopTM.instance.SetPropertyBool(MadMulletCopTM.PropertyType.gameHudView, hudView);
        MessageLiveSystem.ShowTempMessage("HEADSHOT", "+100", player.transform.position + player.transform.forward * 3f);
        Frames(30);
        Assert.Equal(hudView ? 1 : 0, Host.ScreenTexts().FindAll(t => t == "HEADSHOT").Count);
        Assert.Equal(hudView ? 2 : 0, Host.ScreenTexts().FindAll(t => t == "+100").Count);
        Frames(60 * 12);
        Assert.DoesNotContain("HEADSHOT", Host.ScreenTexts());
        Assert.DoesNotContain("+100", Host.ScreenTexts());
    }

    // A perk notice fades in and goes after its time; a repeat while showing restarts the time.
    [Fact]
    public void PerkNoticeShowsForItsTime()
    {
        PauseCheatTests.StartRun();
        PerksHud perks = InGameHud.instance.perksHud;
        perks.ShowMessageTimer(PerksHud.PerkHudMessage.HeadshotBonus, 1f);
        Frames(30);
        Assert.Contains("HEADSHOTBONUS", Host.ScreenTexts());
        perks.ShowMessageTimer(PerksHud.PerkHudMessage.HeadshotBonus, 1f);
        Frames(80);
        Assert.Contains("HEADSHOTBONUS", Host.ScreenTexts());
        Frames(40);
        Assert.DoesNotContain("HEADSHOTBONUS", Host.ScreenTexts());
    }

    // The good-luck sign's late hide takes that sign down and leaves the congratulations up.
    [Fact]
    public void LateHideGoodluckHidesOnlyTheGoodLuckSign()
    {
        InGameHud hud = Scenes.BuildHud();
        hud.ShowGoodluckSign();
        hud.congratulationsSign.SetActive(true);
        hud.LateHideGoodluck();
        Assert.False(hud.goodluckSign.activeSelf);
        Assert.True(hud.congratulationsSign.activeSelf);
    }

    // Past 24 kills the icons shrink to fit 24 across the row, and the 25th starts a row of its own.
    [Fact]
    public void BodyCountRowWrapsAfter24Icons()
    {
        RectTransform icon = null;
        Host.Build(() =>
        {
            icon = new GameObject("Icon").AddComponent<RectTransform>();
            icon.SetParent(new GameObject("Row").transform, false);
            icon.sizeDelta = new Vector2(50f, 50f);
            new GameObject("Counter").AddComponent<BodyCounter>().bodyCountRef = icon;
        });
        BodyCounter.instance.RefreshBodyCount(25);
        Vector2 first = ((RectTransform)icon.parent.GetChild(1)).anchoredPosition;
        Vector2 last = ((RectTransform)icon.parent.GetChild(25)).anchoredPosition;
        Assert.Equal(first.x, last.x, 3);
        Assert.NotEqual(first.y, last.y);
    }

    // The crosshair option forces the chosen crosshair over the weapon's; choice 0 gives the weapon's back.
    [Fact]
    public void CrosshairOptionForcesTheChosenCrosshair()
    {
        PauseCheatTests.StartRun();
        HudCrosshair hud = PlayerCameraControl.instance.hudCrosshair;
        foreach (string name in new[] { "Cross", "Dot", "Crosshair" })
        {
            CrosshairManager.SetChoiceIndex(System.Array.IndexOf(new[] { "Crosshair", "Dot", "Cross" }, name));
            Frames(1);
            Assert.Equal(new[] { name }, System.Array.ConvertAll(System.Array.FindAll(hud.crosshairs, c => c.activeSelf), c => c.name));
        }
    }
}
