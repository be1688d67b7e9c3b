using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : World
{
    // The game master and a stage with the player, on fresh save data.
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

    // Buys the card in the given slot of the elevator's shop and rides on to the next floor.
    static BaseShopButton Buy(int slot)
    {
        BaseShopButton card = Elevator().currentShopList[slot];
        Assert.True(Host.Click(card.gameObject));
        Frames(600);
        return card;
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

    // An endless run of the given mode (on the game master already built, if any), from its intro stage to the first
    // elevator's shop.
    static IngameShop Endless(int mode)
    {
        if (!MadMulletCopTM.instance)
        {
            Host.Build(() => Scenes.BuildGameMaster());
        }
        Frames(2);
        MadMulletCopTM.instance.InitEndlessGameData(false, mode);
        Frames(300);
        return Elevator();
    }

    // An endless shop may be skipped: the ride goes on with no card taken.
    [Fact]
    public void EndlessShopIsSkippedWithoutACard()
    {
        IngameShop shop = Endless(0);
        int floor = MMC.instance.GetCurrFloorNumber();
        int cards = PlayerDataHelper.instance.GetCurrentUpgradeCards().Count;
        Assert.True(shop.skipButton.activeSelf);
        Assert.False(shop.rerollButton.activeSelf);
        Assert.True(Host.Click(shop.skipButton));
        Assert.False(IngameShop.isShopOpen);
        Frames(600);
        Assert.False(MainPlayer.IsOnElevator());
        Assert.Equal(floor + 1, MMC.instance.GetCurrFloorNumber());
        Assert.Equal(cards, PlayerDataHelper.instance.GetCurrentUpgradeCards().Count);
    }

    // The first endless shop sells weapons only; roulette and kick-only runs sell no weapon: three different cards.
    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    [InlineData(3, false)]
    public void EndlessModesDecideWhetherTheShopSellsWeapons(int mode, bool weapons)
    {
        IngameShop shop = Endless(mode);
        Assert.Equal(3, shop.currentShopList.Count);
        Assert.Equal(3, shop.currentShopList.Distinct().Count());
        Assert.All(shop.currentShopList, card => Assert.Equal(weapons, card.IsWeaponButton()));
    }

    // With the uzi kept out of endless runs, the first endless shop has only two weapons besides the pistol in hand:
    // it opens with those two cards.
    [Fact]
    public void FirstEndlessShopWithTwoWeaponsLeftOpensWithTwoCards()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        IngameShop shop = InGameHud.instance.gameShop.GetComponent<IngameShop>();
        shop.weaponsAtSale[3].weaponForSale.GetComponent<BaseShopButton>().isEndlessAvailable = false;
        Assert.Same(shop, Endless(0));
        Assert.True(IngameShop.isShopOpen);
        Assert.Equal(2, shop.currentShopList.Count);
        Assert.All(shop.currentShopList, card => Assert.True(card.IsWeaponButton()));
    }

    // Speed boost at 5% a level, the other buffs maxed out: bought on floors 1 and 3 (the floor between leaves out
    // the cards shown last), its levels add up to 10% more walking speed.
    [Fact]
    public void PercentBuffBoughtTwiceAddsUp()
    {
        Stage();
        // A floor more before the boss floor, which ends without an elevator.
        MMC.instance.floorsBeforeBoss = 4;
        PlayerDataHelper data = PlayerDataHelper.instance;
        data.currentUpgrades.Add(new IncrementalUpgradeSet(PlayerDataHelper.IncrementalUpgrades.SpeedBoost, 0) { percentPerLevel = 5f });
        data.currentUpgrades.Add(new IncrementalUpgradeSet(PlayerDataHelper.IncrementalUpgrades.explosiveAmmo, 0) { maxLevel = 0 });
        data.currentUpgrades.Add(new IncrementalUpgradeSet(PlayerDataHelper.IncrementalUpgrades.piercing, 0) { maxLevel = 0 });
        PercentBuffButton buff = (PercentBuffButton)Elevator().currentShopList[2];
        Assert.Equal("5%", buff.buffNumberText.text);
        Assert.True(Host.Click(buff.gameObject));
        Frames(600);
        IngameShop shop = Elevator();
        Assert.DoesNotContain(buff, shop.currentShopList);
        Assert.True(Host.Click(shop.currentShopList[0].gameObject));
        Frames(600);
        Assert.Same(buff, Elevator().currentShopList[2]);
        Assert.True(Host.Click(buff.gameObject));
        Assert.Equal(2, data.GetPercentBuff(buff.upgradeType));
        Assert.Equal(MainPlayer.instance.walkSpeed * 1.1f, MainPlayer.instance.GetComponent<PlayerControl>().GetWalkSpeed(), 3);
    }

    // With the other hero upgrades owned, slot 1 sells the double jump: bought, a second jump in the air lifts the player again.
    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void HeroUpgradeBoughtActsOnTheNextFloor(int slot, bool doubleJump)
    {
        Stage();
        PlayerDataHelper.instance.AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.FastSlide, true);
        PlayerDataHelper.instance.AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.EndlevelGPS, true);
        Buy(slot);
        Transform player = MainPlayer.instance.transform;
        Jump();
        Frames(12);
        float falling = player.position.y;
        Jump();
        Frames(5);
        Assert.Equal(doubleJump, player.position.y > falling);
    }

    // The GPS bought shows the end elevator's marker on the next floor.
    [Fact]
    public void GpsBoughtMarksTheEndElevator()
    {
        Stage();
        PlayerDataHelper data = PlayerDataHelper.instance;
        data.AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.DoubleJump, true);
        data.AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.FastSlide, true);
        Assert.Equal("GPS", Buy(1).name);
        Assert.True(data.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.EndlevelGPS));
        Jump();
        Frames(60);
        Assert.Contains(InGameHud.instance.gpsPinpoint.transform.parent.GetComponentsInChildren<ScreenTarget>(), g => g.worldPos == ElevatorBox.currentEndLevelElevator.transform.position);
    }

    static void Jump()
    {
        Host.Press(KeyCode.Space);
        Frames(1);
        Host.Release(KeyCode.Space);
    }

    // The chapter-complete screen's perms window with two two-level cards, and the screenshot window that shows the
    // last perm gained.
    static readonly HeroUpgradeGeneral.HeroUpgradeType[] Perms = { HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv1, HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv2,
        HeroUpgradeGeneral.HeroUpgradeType.ShopRefresher, HeroUpgradeGeneral.HeroUpgradeType.ShopRefresherLv2 };

    static PermanentModifiersWindow PermsWindow()
    {
        PermanentModifiersWindow window = null;
        Host.Build(() =>
        {
            window = new GameObject("PermsWindow").AddComponent<PermanentModifiersWindow>();
            window.clickedButtonRef = window.transform;
            window.mainAnimator = window.filmAnimator = window.gameObject.AddComponent<Animator>();
            window.screenshotWindow = new GameObject("Screenshots");
            window.screenshotWindow.transform.SetParent(window.transform);
            NewPermanentUpgradeWindow shots = window.screenshotWindow.AddComponent<NewPermanentUpgradeWindow>();
            shots.allPermScreenshots = Perms.Select(p => new NewPermItem { upgrade = p, element = new GameObject(p.ToString()) }).ToArray();
            window.modifierButtons = new ModifierButton[2];
            for (int i = 0; i < 2; i++)
            {
                ModifierButton card = new GameObject("Perm" + i).AddComponent<ModifierButton>();
                card.transform.SetParent(window.transform);
                card.upgrade = Perms[2 * i];
                card.upgradeLv2 = Perms[2 * i + 1];
                card.hullImg = card.gameObject.AddComponent<Image>();
                card.handleImage = new GameObject("Handle").AddComponent<Image>();
                card.texts = new[] { new GameObject("New"), new GameObject("Owned") };
                card.gameObject.AddComponent<Animator>();
                card.gameObject.AddComponent<Button>().onClick.AddPersistentListener(window, "ClickedOnModifierButton", card.gameObject);
                window.modifierButtons[i] = card;
            }
        });
        return window;
    }

    // At a chapter's end the perm picked shows its screenshot, is saved as the chapter completes and is loaded back
    // by the next game's player.
    [Fact]
    public void ChapterEndPermIsShownSavedAndLoadedBack()
    {
        Stage();
        // A chapter of build section 2, which has no OhMyGoshi screen before the fade.
        MMC.instance.chapters[0].buildIndex = 2;
        PermanentModifiersWindow window = PermsWindow();
        window.InitGeneral();
        Assert.True(Host.Click(window.modifierButtons[1].gameObject));
        Assert.False(window.modifierButtons[0].gameObject.activeSelf);
        Frames(200);
        Assert.True(window.screenshotWindow.activeSelf);
        Assert.Equal(new[] { false, false, true, false }, window.screenshotWindow.GetComponent<NewPermanentUpgradeWindow>().allPermScreenshots.Select(s => s.element.activeSelf));
        window.FinishWindow();
        Frames(200);
        Assert.Equal(1, MMC.GetCurrentChapterIndex());
        Assert.Equal("ShopRefresher,", CurrentSaveData.GetString("perms", ""));
        MainPlayer.instance.Destroy();
        Frames(1);
        Scenes.BuildPlayer(Vector3.zero);
        Frames(2);
        Assert.True(PlayerDataHelper.instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ShopRefresher));
        Assert.False(PlayerDataHelper.instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv1));
    }

    // A perm card grants its first level, then its second; a card with both is no longer clickable, and the window
    // is done once every card has both.
    [Theory]
    [InlineData(0, HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv1, false)]
    [InlineData(3, HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv2, true)]
    public void PermCardsGrantTheirLevelsInTurn(int owned, HeroUpgradeGeneral.HeroUpgradeType granted, bool allCollected)
    {
        Stage();
        foreach (var perm in new[] { Perms[2], Perms[3], Perms[0] }.Take(owned))
        {
            PlayerDataHelper.instance.AddPermanentUpgrade(perm, true);
        }
        PermanentModifiersWindow window = PermsWindow();
        window.InitGeneral();
        Assert.Equal(owned < 2, window.modifierButtons[1].GetComponent<Button>().interactable);
        Assert.True(Host.Click(window.modifierButtons[0].gameObject));
        Assert.Equal(granted, PlayerDataHelper.instance.GetLastPermUpgrade());
        Assert.Equal(allCollected, window.AllPermsCollectedQuestion());
    }

    // On a pad the perms window keeps a card selected: a selection moved off the cards comes back to the card.
    [Fact]
    public void PadSelectionComesBackToThePermCard()
    {
        Stage();
        PermanentModifiersWindow window = PermsWindow();
        window.InitGeneral();
        Host.AttachPad("Pad", InControl.InputDeviceStyle.XboxOne);
        Host.PressPad(InControl.InputControlType.DPadDown);
        Frames(2);
        Host.ReleasePad(InControl.InputControlType.DPadDown);
        Frames(5);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(new GameObject("Other"));
        Frames(5);
        Assert.Equal(window.modifierButtons[0].gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
    }

    // The double jump bought on floor 1 and a buff on floor 2; after a game over and a retry, no keeper keeps nothing, the
    // simple keeper gives back the last card and the advanced keeper the card clicked on its screen.
    [Theory]
    [InlineData(HeroUpgradeGeneral.HeroUpgradeType.ShopRefresher, false, 0)]
    [InlineData(HeroUpgradeGeneral.HeroUpgradeType.UpgradeKeeperSimple, false, 1)]
    [InlineData(HeroUpgradeGeneral.HeroUpgradeType.UpgradeKeeperAdvanced, true, 0)]
    public void KeeperGivesBackACardAfterARetry(HeroUpgradeGeneral.HeroUpgradeType keeper, bool doubleJump, int buffLevel)
    {
        Stage();
        PlayerDataHelper data = PlayerDataHelper.instance;
        data.AddPermanentUpgrade(keeper, true);
        data.AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.FastSlide, true);
        data.AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.EndlevelGPS, true);
        Assert.Equal("DoubleJump", Buy(1).name);
        PercentBuffButton buff = (PercentBuffButton)Buy(2);
        Jump();
        MainPlayer.instance.DoDamage(20f, Vector3.zero, CharacterZero.DamageType.Standard, Vector3.forward, null);
        Frames(600);
        Assert.False(MainPlayer.instance.IsAlive());
        Assert.True(Host.Click(StreamerScreen.instance.retryButton));
        Frames(300);
        Assert.True(Host.Click(InGameHud.instance.hintsManager.continueButton));
        Frames(60);
        GameObject screen = InGameHud.instance.cutsceneSys.GetCutsceneOnly("Cards Screen Keeper");
        Assert.Equal(doubleJump, screen.activeSelf);
        if (doubleJump)
        {
            // The clickables lie over the weapon card, the double jump and the buff, in that order.
            Assert.True(Host.Click(screen.transform.Cast<Transform>().Where(c => c.name == "Clickable(Clone)").ElementAt(1).gameObject));
            Assert.False(screen.activeSelf);
        }
        Assert.Equal(doubleJump, data.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.DoubleJump));
        Assert.Equal(buffLevel, data.GetPercentBuff(buff.upgradeType));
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
        PlayerDataHelper.instance.AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.EndlevelGPS, true);
        Assert.Equal(drawn, Elevator().currentShopList[1].name == "Bulldozer");
    }

    [Fact]
    public void RerollShowsOnlyNewCards()
    {
        Stage();
        PlayerDataHelper.instance.AddPermanentUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ShopRefresher, true);
        IngameShop shop = Elevator();
        var first = shop.currentShopList.ToList();
        int refreshes = PlayerDataHelper.instance.GetShopRefreshesRemaining();
        Frames(400);
        Assert.True(Host.Click(shop.rerollButton));
        Assert.Equal(3, shop.currentShopList.Count);
        Assert.Empty(shop.currentShopList.Intersect(first));
        Assert.Equal(refreshes - 1, PlayerDataHelper.instance.GetShopRefreshesRemaining());
    }
}
