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

    // The player walks into an end-level elevator, which opens the shop.
    internal static IngameShop Elevator()
    {
        if (!MainPlayer.instance)
        {
            Stage();
        }
        ElevatorBox box = null;
        Host.Build(() =>
        {
            box = new GameObject("Elevator").AddComponent<ElevatorBox>();
            box.enabled = false;
            box.playerStopPointRef = box.transform;
            if (!DashLinesManager.instance)
            {
                GameObject dash = new GameObject("DashLines");
                dash.AddComponent<SpriteRenderer>();
                dash.AddComponent<DashLinesManager>().dashFrames = new Sprite[1];
            }
        });
        MainPlayer.ReachedElevator(box);
        Frames(240);
        return InGameHud.instance.gameShop.GetComponent<IngameShop>();
    }

    [Fact]
    public void ElevatorShopSellsABuffThatIsKept()
    {
        IngameShop shop = Elevator();
        Assert.True(IngameShop.isShopOpen);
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
