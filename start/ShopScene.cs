// The elevator shop on the HUD (IngameShop with its weapon, hero upgrade and percent buff cards, reroll and
// skip buttons), the advanced keeper's card screen and the Twitch objects (manager, chat client, poll system,
// chat queue, menu, chat view, poll bar).
using System.Reflection;
using TwitchChatConnect.Client;
using TwitchIntegration;
using TwitchIntegration.UI;
using TwitchIntegration.UI.Chat;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    // The weapon cards on sale, by weapon index: sword, pistol (with its upgrade and power-up cards), shotgun, uzi.
    public static readonly string[] ShopWeapons = { "Sword", "Pistol", "Shotgun", "Uzi" };
    // The hero upgrades of chapter 0 and those unlocked in chapter 1.
    public static readonly HeroUpgradeGeneral.HeroUpgradeType[] ShopHeroUpgrades = { HeroUpgradeGeneral.HeroUpgradeType.DoubleJump, HeroUpgradeGeneral.HeroUpgradeType.FastSlide };
    public static readonly HeroUpgradeGeneral.HeroUpgradeType[] ShopChapter1Upgrades = { HeroUpgradeGeneral.HeroUpgradeType.Bulldozer };
    public static readonly PlayerDataHelper.IncrementalUpgrades[] ShopBuffs = { PlayerDataHelper.IncrementalUpgrades.explosiveAmmo, PlayerDataHelper.IncrementalUpgrades.piercing, PlayerDataHelper.IncrementalUpgrades.SpeedBoost };

    /// <summary>
    /// Finds the field by exact name with instance flags, public or not. A misspelled name, or a
    /// private field declared only on a base class, makes GetField return null, and then SetValue
    /// throws a NullReferenceException.
    /// </summary>
    public static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Builds one buyable card: a RectTransform, Animator, Button and the card component on a new
    /// object under parent, kept at its local values. The Button's onClick is wired persistently to
    /// the card's CommitChoice, so a click reaches the card the way an editor-wired button would.
    /// </summary>
    static T ShopCard<T>(Transform parent, string name) where T : BaseShopButton
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<RectTransform>();
        go.AddComponent<Animator>();
        Button button = go.AddComponent<Button>();
        T card = go.AddComponent<T>();
        button.onClick.AddPersistentListener(card, "CommitChoice");
        return card;
    }

    /// <summary>
    /// Makes count empty anchors named name plus index, spaced 300 units apart on x. For example,
    /// SlotRefs(t, "SlotRef4_", 4) gives SlotRef4_0 to SlotRef4_3 at x 0, 300, 600 and 900.
    /// </summary>
    static Transform[] SlotRefs(Transform parent, string name, int count)
    {
        Transform[] refs = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            refs[i] = Node(parent, name + i).transform;
            refs[i].localPosition = new Vector3(300f * i, 0f, 0f);
        }
        return refs;
    }

    // Fills the HUD's gameShop object with the shop, as the HUD scene holds it.
    public static IngameShop BuildShop(InGameHud hud)
    {
        // The HUD's gameShop object must already exist; the shop's components are added to it
        // rather than to a new object.
        GameObject go = hud.gameShop;
        go.AddComponent<Animator>();
        IngameShop shop = go.AddComponent<IngameShop>();
        Transform t = go.transform;
        // The event is set on the existing twitchIntegration object, which this code never
        // creates, so that object must be non-null before BuildShop runs.
        shop.twitchIntegration.onShopStateChanged = new UnityEvent<TwitchShopState>();
        // The shop gets two layouts of slot anchors: one with four slots and one with three.
        shop.itemRefs = SlotRefs(t, "SlotRef4_", 4);
        shop.itemRefs3Ref = SlotRefs(t, "SlotRef3_", 3);
        // An empty array rather than null, so there is nothing to disable at start.
        shop.tempDisableAtStart = new GameObject[0];
        shop.graphicRaycaster = go.AddComponent<GraphicRaycaster>();
        shop.mainButtonsHolder = Node(t, "MainButtons").transform;
        shop.altButtonsHolder = Node(t, "AltButtons").transform;
        // WidePhone starts inactive; its sized reference is ContentWide at 1200 by 400.
        shop.widePhoneVer = Node(t, "WidePhone", false);
        shop.resizeableContent = Node(t, "Content").AddComponent<RectTransform>();
        shop.resizeableContentWideRef = Node(t, "ContentWide").AddComponent<RectTransform>();
        shop.resizeableContentWideRef.sizeDelta = new Vector2(1200f, 400f);
        Button reroll = Part<Button>(t, "RerollButton");
        reroll.gameObject.AddComponent<Animator>();
        Part<Text>(reroll.transform, "Label");
        // The reroll and skip buttons call the shop's DoAReroll and SkipPurchaseTurn through
        // persistent listeners.
        reroll.onClick.AddPersistentListener(shop, "DoAReroll");
        shop.rerollButton = reroll.gameObject;
        Button skip = Part<Button>(t, "SkipButton");
        skip.onClick.AddPersistentListener(shop, "SkipPurchaseTurn");
        shop.skipButton = skip.gameObject;

        Transform cards = shop.mainButtonsHolder;
        // weaponsAtSale holds one entry per ShopWeapons name, at the same index.
        shop.weaponsAtSale = new WeaponShopItem[ShopWeapons.Length];
        for (int i = 0; i < ShopWeapons.Length; i++)
        {
            WeaponShopItem item = new WeaponShopItem();
            item.weaponForSale = WeaponCard(cards, ShopWeapons[i], i);
            // Only the pistol (index 1) gets the extra cards. For i = 1 this makes PistolCard,
            // PistolUpgradeCard and PistolPowerupCard, all with weaponIndexNum 1. The other
            // weapons leave weaponUpgrade and weaponPowerup unset.
            if (i == 1)
            {
                item.weaponUpgrade = WeaponCard(cards, ShopWeapons[i] + "Upgrade", i);
                item.weaponPowerup = WeaponCard(cards, ShopWeapons[i] + "Powerup", i);
            }
            shop.weaponsAtSale[i] = item;
        }
        shop.baseHeroUpgrades = Node(cards, "HeroUpgrades").transform;
        foreach (HeroUpgradeGeneral.HeroUpgradeType type in ShopHeroUpgrades)
        {
            ShopCard<HeroUpgradeGeneral>(shop.baseHeroUpgrades, type.ToString()).upgradeType = type;
        }
        // The GPS card is added after the loop, under the same holder, with type EndlevelGPS. It
        // is not part of ShopHeroUpgrades.
        ShopCard<HeroUpgradeGeneral>(shop.baseHeroUpgrades, "GPS").upgradeType = HeroUpgradeGeneral.HeroUpgradeType.EndlevelGPS;
        Transform chapter1 = Node(cards, "HeroUpgradesChapter1").transform;
        foreach (HeroUpgradeGeneral.HeroUpgradeType type in ShopChapter1Upgrades)
        {
            ShopCard<HeroUpgradeGeneral>(chapter1, type.ToString()).upgradeType = type;
        }
        // The chapter 1 holder is the only entry in chapterLockedHeroUpgrades, kept apart from
        // baseHeroUpgrades.
        shop.chapterLockedHeroUpgrades = new[] { chapter1 };
        shop.percentBuffsAtSale = new BaseShopButton[ShopBuffs.Length];
        for (int i = 0; i < ShopBuffs.Length; i++)
        {
            // Each buff card is named after its enum value and has a Number text child. Cards are
            // stored in ShopBuffs order.
            PercentBuffButton buff = ShopCard<PercentBuffButton>(cards, ShopBuffs[i].ToString());
            buff.upgradeType = ShopBuffs[i];
            buff.buffNumberText = Part<Text>(buff.transform, "Number");
            shop.percentBuffsAtSale[i] = buff;
        }
        // The assist life card sits with the other cards but is stored only as boomerModeLife, not
        // among the percent buffs.
        HeroUpgradeGeneral life = ShopCard<HeroUpgradeGeneral>(cards, "AssistLife");
        life.upgradeType = HeroUpgradeGeneral.HeroUpgradeType.LeisureLevelHeal;
        shop.boomerModeLife = life;
        // The streamer screen gets the same IngameShop instance; hud.streamerScreen must already
        // be set.
        hud.streamerScreen.ingameShop = shop;
        BuildKeeper(hud.cutsceneSys);
        BuildTwitch(hud.transform);
        return shop;
    }

    // The advanced keeper's cutscene: the run's cards on a grid of backgrounds, a clickable over each to keep one.
    static void BuildKeeper(CutsceneSys cutscenes)
    {
        // The keeper's screen becomes a child of the cutscene system's object, holding a
        // WindowUpgrades set to keeper-select mode.
        Transform t = Node(cutscenes.transform, "Cards Screen Keeper").transform;
        WindowUpgrades window = t.gameObject.AddComponent<WindowUpgrades>();
        window.isKeeperSelect = true;
        // Each array holds a single background and a single card reference.
        window.bgRefs = new[] { Node(t, "Background").AddComponent<RectTransform>() };
        window.cardRefs = new[] { Node(t, "CardRef").AddComponent<RectTransform>() };
        window.weaponCardMask = Node(t, "WeaponCardMask").AddComponent<RectTransform>();
        Part<Text>(window.weaponCardMask, "Level");
        window.keeperSelectMark = Node(t, "KeeperSelectMark");
        window.clickableRef = Node(t, "Clickable");
        // The clickable passes its own game object as the argument to ClickedKeeperButton.
        window.clickableRef.AddComponent<Button>().onClick.AddPersistentListener(window, "ClickedKeeperButton", window.clickableRef);
        // The cutscene array is replaced by a copy one longer, with the keeper last, so existing
        // indices stay as they were. For example, with three cutscenes the keeper lands at index
        // 3. cutscenes.cutscenes must not be null.
        GameObject[] all = new GameObject[cutscenes.cutscenes.Length + 1];
        cutscenes.cutscenes.CopyTo(all, 0);
        all[all.Length - 1] = t.gameObject;
        cutscenes.cutscenes = all;
    }

    static GameObject WeaponCard(Transform parent, string name, int index)
    {
        ShopButtonWeapon card = ShopCard<ShopButtonWeapon>(parent, name + "Card");
        card.weaponIndexNum = index;
        // The string form is the index followed by "0", so index 2 gives "20" while weaponIndexNum
        // stays 2.
        card.weaponIndex = index + "0";
        // The level text sits under a LevelTag node on the card.
        card.levelText = Part<Text>(Node(card.transform, "LevelTag").transform, "Level");
        return card.gameObject;
    }

    // The Twitch objects: the manager with its chat bot and auth machine, the chat client, poll system and chat
    // queue, the Twitch menu (status tabs, auth code, browser, channel name, login and logout buttons), the chat
    // view and the shop's poll bar.
    public static TwitchManager BuildTwitch(Transform parent)
    {
        Transform t = Node(parent, "Twitch").transform;
        // The chat client, queue and poll system each sit on their own child and are not
        // referenced here; only the manager is kept.
        Part<TwitchChatClient>(t, "TwitchChatClient");
        Part<TwitchChatQueue>(t, "TwitchChatQueue");
        Part<UpgradePollSystem>(t, "UpgradePollSystem");
        TwitchManager manager = Part<TwitchManager>(t, "TwitchManager");
        // Fresh events are set on the manager, so other code can add listeners to them without a
        // null check.
        manager.onTwitchIntegrationStart = new UnityEvent<bool>();
        manager.onAuthInfoReceived = new UnityEvent<TwitchSDK.AuthenticationInfo>();
        manager.onStreamInfoReceived = new UnityEvent<StreamInfo>();
        manager.onStatusChanged = new UnityEvent<AuthStatus>();
        manager.onReadyStateChanged = new UnityEvent<bool>();
        manager.onError = new UnityEvent<string>();
        // The bot and the auth state machine sit on the manager's own object. Their fields are set
        // by reflection through SetField.
        ChatBotConnection bot = manager.gameObject.AddComponent<ChatBotConnection>();
        SetField(bot, "botName", "MadMulletBot");
        SetField(bot, "botOAuth", "oauth:bot");
        manager.chatBotConnection = bot;
        SetField(manager, "authStateMachine", manager.gameObject.AddComponent<AuthStateMachine>());

        Transform menu = Node(t, "TwitchMenu").transform;
        // TwitchMenuTabs gets three state objects, one per login stage: offline, waiting for a
        // code, and logged in. Each stage's buttons and texts live under its object.
        TwitchMenuTabs tabs = menu.gameObject.AddComponent<TwitchMenuTabs>();
        GameObject offline = Node(menu, "TwitchOffline");
        GameObject waiting = Node(menu, "TwitchWaitingCode");
        GameObject loggedIn = Node(menu, "TwitchLoggedIn");
        SetField(tabs, "offline", offline);
        SetField(tabs, "waitingCode", waiting);
        SetField(tabs, "loggedIn", loggedIn);
        TwitchInitButton init = Part<TwitchInitButton>(offline.transform, "TwitchLoginButton");
        SetField(init, "button", init.gameObject.AddComponent<Button>());
        TwitchAuthCode code = Part<TwitchAuthCode>(waiting.transform, "TwitchAuthCode");
        SetField(code, "text", Part<TextMeshProUGUI>(code.transform, "Code"));
        SetField(code, "loadingIcon", Node(code.transform, "Loading"));
        TwitchBrowserButton browser = Part<TwitchBrowserButton>(waiting.transform, "TwitchBrowserButton");
        SetField(browser, "button", browser.gameObject.AddComponent<Button>());
        TwitchChannelName channel = Part<TwitchChannelName>(loggedIn.transform, "TwitchChannelName");
        SetField(channel, "text", Part<TextMeshProUGUI>(channel.transform, "Channel"));
        SetField(channel, "loadingIcon", Node(channel.transform, "Loading"));
        TwitchLogoutButton logout = Part<TwitchLogoutButton>(loggedIn.transform, "TwitchLogoutButton");
        SetField(logout, "button", logout.gameObject.AddComponent<Button>());
        TwitchErrorView error = Part<TwitchErrorView>(menu, "TwitchError");
        SetField(error, "windowContainer", Node(error.transform, "ErrorWindow"));
        SetField(error, "error", Part<TextMeshProUGUI>(error.transform, "ErrorText"));

        // The chat switch holds both the real chat view and a FakeChat object.
        TwitchChatSwitch chat = Part<TwitchChatSwitch>(t, "Chat");
        TwitchChatView view = Part<TwitchChatView>(chat.transform, "TwitchChat");
        SetField(view, "textMeshProUGUI", view.gameObject.AddComponent<TextMeshProUGUI>());
        SetField(chat, "twitchChat", view.gameObject);
        SetField(chat, "fakeChat", Node(chat.transform, "FakeChat"));

        UpgradePollBar bar = Part<UpgradePollBar>(t, "PollBar");
        GameObject container = Node(bar.transform, "PollCards");
        // Four poll cards, each with a vote slider, a slot, a percent text and a default scale of
        // one.
        CardItem[] items = new CardItem[4];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Part<CardItem>(container.transform, "PollCard" + i);
            SetField(items[i], "votePercentageView", Part<Slider>(items[i].transform, "Votes"));
            SetField(items[i], "slotReference", Node(items[i].transform, "Slot"));
            SetField(items[i], "text", Part<TextMeshProUGUI>(items[i].transform, "Percent"));
            SetField(items[i], "defaultScale", Vector3.one);
        }
        SetField(bar, "container", container);
        SetField(bar, "cards", items);
        return manager;
    }

    // The shop's exit animation ends with an event that calls FlagShopExitComplete.
    static void ShopFrame()
    {
        // The shop is null when there is no HUD instance or no gameShop object, and then nothing
        // happens.
        IngameShop shop = InGameHud.instance && InGameHud.instance.gameShop ? InGameHud.instance.gameShop.GetComponent<IngameShop>() : null;
        if (shop && shop.animator && shop.animator.GetBool("setExit"))
        {
            // The trigger is cleared before the call, so each setExit trigger leads to one
            // FlagShopExitComplete.
            shop.animator.ResetTrigger("setExit");
            shop.FlagShopExitComplete();
        }
    }
}
