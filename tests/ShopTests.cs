using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : World
{
    // The game master and a stage with the player.
    internal static void Stage()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        Host.LoadScene(Scenes.Stage1);
        Frames(60);
    }

    // The player walks into the stage's end-level elevator, which opens the shop.
    internal static IngameShop Elevator()
    {
        if (!MainPlayer.instance)
        {
            Stage();
        }
        Host.Press(KeyCode.W);
        Frames(300);
        Host.Release(KeyCode.W);
        Frames(240);
        return InGameHud.instance.gameShop.GetComponent<IngameShop>();
    }

    [Fact]
    public void ElevatorShopSellsABuffThatIsKept()
    {
        IngameShop shop = Elevator();
        Assert.True(IngameShop.isShopOpen);
        Assert.False(shop.skipButton.activeSelf);
        Assert.Equal(3, shop.currentShopList.Count);
        Assert.NotNull(shop.currentShopList[0].GetComponent<ShopButtonWeapon>());
        PercentBuffButton buff = shop.currentShopList[2].GetComponent<PercentBuffButton>();
        Assert.Equal("1%", buff.buffNumberText.text);
        Assert.True(Host.Click(buff.gameObject));
        Frames(90);
        Assert.False(shop.gameObject.activeSelf);
        Assert.Equal(1, PlayerDataHelper.instance.GetPercentBuff(buff.upgradeType));
        Assert.Contains(buff, PlayerDataHelper.instance.GetCurrentUpgradeCards());
    }

    [Fact]
    public void BoughtWeaponIsQueuedForTheNextFloorAndSaved()
    {
        ShopButtonWeapon card = Elevator().currentShopList[0].GetComponent<ShopButtonWeapon>();
        Assert.True(Host.Click(card.gameObject));
        Assert.Equal(card.weaponIndexNum, MainPlayer.instance.GetWeaponIndexAfterLoading());
        PlayerDataHelper.instance.StoreSaveValues();
        Assert.Equal("0", CurrentSaveData.GetString("WEP" + card.weaponIndexNum, ""));
        Assert.NotEqual(card.weaponIndexNum, MainPlayer.instance.GetCurrentWeaponIndex());
        Frames(600);
        Assert.False(MainPlayer.IsOnElevator());
        Assert.Equal(card.weaponIndexNum, MainPlayer.instance.GetCurrentWeaponIndex());
    }

    // An endless run starts on its intro stage; its shop may be skipped, and the ride goes on with no card taken.
    [Fact]
    public void EndlessShopIsSkippedWithoutACard()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        Frames(2);
        MMC.instance.endlessIntroScene = new MMCData { scene = new SceneReference { ScenePath = "Assets/Scenes/" + Scenes.Stage1 + ".unity" } };
        MadMulletCopTM.instance.InitEndlessGameData();
        Frames(300);
        IngameShop shop = Elevator();
        int floor = MMC.instance.GetCurrFloorNumber();
        Assert.True(shop.skipButton.activeSelf);
        Assert.False(shop.rerollButton.activeSelf);
        Assert.True(Host.Click(shop.skipButton));
        Assert.False(IngameShop.isShopOpen);
        string log = IngameShop.isShopOpen + " ";
        Frames(70);
        log += IngameShop.isShopOpen + " " + shop.animator.GetBool("setExit") + " " + shop.gameObject.activeSelf;
        Assert.Fail(log);
        Assert.Fail(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " " + InGameHud.IsShopActive() + " " + MMC.IsLoading() + " " + ElevatorBox.elevatorLocked + " " + MainPlayer.instance.stateElevator + " " + Time.timeScale + " " + shop.animator.GetBool("setExit") + " " + MadMulletCopTM.IsGamePaused() + " " + shop.gameObject.activeSelf+ " " + MMC.instance.GetCurrFloorNumber());
        Assert.False(MainPlayer.IsOnElevator());
        Assert.Equal(floor + 1, MMC.instance.GetCurrFloorNumber());
        Assert.Empty(PlayerDataHelper.instance.GetCurrentUpgradeCards());
    }

    // Chapter-locked upgrades are drawn from their chapter on; with the other hero upgrades owned,
    // slot 1 falls back to a buff before that.
    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void ChapterLockedUpgradeIsDrawnFromItsChapter(int chapter, bool drawn)
    {
        Stage();
        MMC.SetCurrentChapterHC(chapter);
        PlayerDataHelper.instance.AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.DoubleJump, true);
        PlayerDataHelper.instance.AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.FastSlide, true);
        PlayerDataHelper.instance.gameObject.AddComponent<HeroUpgradeGPS>();
        Assert.Equal(drawn, Elevator().currentShopList[1].name == "Bulldozer");
    }

    [Fact]
    public void RerollShowsOnlyNewCards()
    {
        Stage();
        PlayerDataHelper.instance.AddPermanentUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ShopRefresher, true);
        IngameShop shop = Elevator();
        var first = shop.currentShopList.ToList();
        int refreshes = PlayerDataHelper.instance.IsShopRefreshAvailable();
        Frames(400);
        Assert.True(Host.Click(shop.rerollButton));
        Assert.Equal(3, shop.currentShopList.Count);
        Assert.Empty(shop.currentShopList.Intersect(first));
        Assert.Equal(refreshes - 1, PlayerDataHelper.instance.IsShopRefreshAvailable());
    }
}
