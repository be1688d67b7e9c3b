/*
 * Runs the in-game shop panel. When the object is enabled, it decides whether the shop may open,
 * rolls for an optional fourth slot, sets up the reroll button and then builds a fresh set of
 * cards. FirstAwake runs once and registers the hero upgrades and percent buffs found under the
 * upgrade containers, tagging each with the chapter that unlocks it. SortShopList then draws
 * weapons by weighted chance and upgrades or buffs uniformly, and places each card at a cached
 * slot pose; cards shown in the previous roll are left out of the next one. A purchase, a skip or
 * a temp buy sets shopDone, disables the cards and fires the exit animation trigger after a delay,
 * while Update drives the reroll countdown and gamepad navigation.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using pelderen;

/// <summary>
/// The panel hides itself by deactivating its own GameObject, both when OnEnable refuses to open
/// and in FlagShopExitComplete, so its state lives on across openings.
/// </summary>
public class IngameShop : MonoBehaviour
{
    public GameObject[] itemsAtSale;
    /// <summary>
    /// Slot anchors for the four-slot layout. FirstAwake copies their local pose into refPos/refRot
    /// and hides the anchors themselves.
    /// </summary>
    public Transform[] itemRefs;

    /// <summary>
    /// Slot anchors for the three-slot layout, indexed by slot 0 to 2. Their poses are cached in
    /// refPos3/refRot3.
    /// </summary>
    public Transform[] itemRefs3Ref;

    [Header("Slot de armas")]
    public WeaponShopItem[] weaponsAtSale;

    [Header("Slot de Buffs")]
    public BaseShopButton[] percentBuffsAtSale;
    /// <summary>
    /// Card forced into slot 1 when assist mode is on and real health is at half or below.
    /// </summary>
    public BaseShopButton boomerModeLife;

    /// <summary>
    /// The children of the first container get levelToUnlock 1, those of the second get 2, and so
    /// on.
    /// </summary>
    public Transform[] chapterLockedHeroUpgrades;
    /// <summary>
    /// Children here are always unlocked from chapter 0, whatever their inspector value.
    /// </summary>
    public Transform baseHeroUpgrades;

    /// <summary>
    /// Static, so it is shared by every shop instance. It is set at the end of OnEnable and cleared
    /// in CloseShop.
    /// </summary>
    public static bool isShopOpen = false;

    public GraphicRaycaster graphicRaycaster;

    public GameObject[] tempDisableAtStart;

    public Transform mainButtonsHolder;
    public Transform altButtonsHolder;

    /// <summary>
    /// Cached local poses of the slot anchors, so cards can be moved onto a slot without the
    /// anchors staying visible.
    /// </summary>
    private Vector3[] refPos;
    private Vector3[] refPos3;
    private Quaternion[] refRot;
    private Quaternion[] refRot3;

    public Animator animator;

    /// <summary>
    /// Blocks temp buys, rerolls and gamepad input once a choice has been made. ShowShopItems
    /// clears it again.
    /// </summary>
    private bool shopDone = false;
    /// <summary>
    /// Guards FirstAwake so the lists are built only once, even though Awake, GetNewUpgrades and
    /// ShowShopItems all call it.
    /// </summary>
    private bool firstAwake = false;
    private bool rerollavailable;
    /// <summary>
    /// Set by the TempBuy methods to the weapon index, plus 5 for an upgrade. For example, an
    /// upgraded shotgun gives 2 + 5 = 7.
    /// </summary>
    private int wepIndex = 1;
    /// <summary>
    /// Seconds left before the reroll button unlocks. While it is positive, DoAReroll refuses to
    /// run; -1 marks the blocked state, which UpdateRerollThing never counts down.
    /// </summary>
    private float rerollTimer = 5f;
    public GameObject rerollButton;
    public GameObject skipButton;

    private bool Quarelin = false;

    /// <summary>
    /// Passed to the twitch mode update on the next enable only, because OnEnable clears it right
    /// after use.
    /// </summary>
    public bool openOnBegin;

    public GameObject widePhoneVer;
    public RectTransform resizeableContent;
    public RectTransform resizeableContentWideRef;
    /// <summary>
    /// rcp and rcs hold the original anchored position and size of resizeableContent. They are
    /// captured on the first enable so the three-slot layout can be restored after a four-slot
    /// opening.
    /// </summary>
    private bool rcboot = false;
    private Vector2 rcp;
    private Vector2 rcs;

    public IngameShopTwitchIntegration twitchIntegration = new IngameShopTwitchIntegration();
    /// <summary>
    /// Hero upgrades registered by FirstAwake, excluding percent buffs, which go into
    /// percentBuffsAtSale instead.
    /// </summary>
    List<BaseShopButton> heroUpgradesAtSale = new List<BaseShopButton>();
    /// <summary>
    /// In debug mode, slot 1 takes entries from the front of this list, and each entry is removed
    /// once it has been shown.
    /// </summary>
    public List<BaseShopButton> debugAtSale = new List<BaseShopButton>();

    /// <summary>
    /// Cards on display, in the order they were added. Gamepad navigation indexes this list, and it
    /// is kept after closing so the next sort can remember it.
    /// </summary>
    public List<BaseShopButton> currentShopList = new List<BaseShopButton>();
    /// <summary>
    /// Cards from the previous roll or the previous opening. MayBeAdded rejects them, so
    /// consecutive rolls do not repeat a card.
    /// </summary>
    private List<BaseShopButton> lastShopList = new List<BaseShopButton>();

    /// <summary>
    /// A weapon with this purchaseKey is unlocked by clearing the game at the current difficulty
    /// rather than by a PlayerPrefs flag.
    /// </summary>
    public const string EXTRA_WEAPONS_CODE = "ExtraWeapons";

    /// <summary>
    /// Index into currentShopList of the card picked by gamepad. -1 means nothing is picked yet,
    /// and OnEnable resets it to that value.
    /// </summary>
    int selectedButtonGamepadVer = -1;

    /// <summary>
    /// True only between the end of SortShopList and CloseShop. Gamepad input is ignored while it
    /// is false.
    /// </summary>
    private bool shopListSorted;
    private bool fourSlotsEnabled;

    /// <summary>
    /// Lists the hero upgrade and buff objects whose levelToUnlock equals the given chapter; a
    /// negative argument means the current chapter. For example, chapter 2 yields the buttons under
    /// the second entry of chapterLockedHeroUpgrades, together with any buff set to level 2.
    /// </summary>
    internal List<GameObject> GetNewUpgrades(int chapterIndex = -1)
    {
        // FirstAwake does nothing after its first run, so calling it here fills the lists even if
        // Awake has not run yet.
        FirstAwake();
        if (chapterIndex < 0)
        {
            chapterIndex = MMC.GetCurrentChapterIndex();
        }
        List<GameObject> list = new List<GameObject>();
        foreach (var sb in heroUpgradesAtSale)
        {
            if (sb.levelToUnlock == chapterIndex)
            {
                bool add = true;
                // Duplicates are found by GameObject name, so two distinct buttons that share a
                // name appear only once.
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].name == sb.name)
                    {
                        add = false;
                    }
                }
                if (add)
                {
                    list.Add(sb.gameObject);
                }
            }
        }
        // Buffs are matched in the same way, and a buff is skipped if a hero upgrade with the same
        // name is already in the result.
        foreach (var sb in percentBuffsAtSale)
        {
            if (sb.levelToUnlock == chapterIndex)
            {
                bool add = true;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].name == sb.name)
                    {
                        add = false;
                    }
                }
                if (add)
                {
                    list.Add(sb.gameObject);
                }
            }
        }
        return list;
    }

    void Awake()
    {
        FirstAwake();
    }

    /// <summary>
    /// Must finish before any sort, because SortShopList reads the cached poses and the sale lists
    /// that are built here.
    /// </summary>
    void FirstAwake()
    {
        if (!firstAwake)
        {
            animator = GetComponent<Animator>();

            // The pose arrays are sized from the anchor arrays, so AddToCurrentShopList accepts a
            // slotIndex up to the number of anchors minus one.
            this.refPos = new Vector3[itemRefs.Length];

            this.refPos3 = new Vector3[itemRefs3Ref.Length];

            this.refRot = new Quaternion[itemRefs.Length];
            this.refRot3 = new Quaternion[itemRefs3Ref.Length];

            for (int i = 0; i < itemRefs.Length; i++)
            {
                refPos[i] = itemRefs[i].localPosition;
                refRot[i] = itemRefs[i].localRotation;
                itemRefs[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < itemRefs3Ref.Length; i++)
            {
                refPos3[i] = itemRefs3Ref[i].localPosition;
                refRot3[i] = itemRefs3Ref[i].localRotation;
                itemRefs3Ref[i].gameObject.SetActive(false);
            }

            foreach (var item in tempDisableAtStart)
            {
                item.SetActive(false);
            }

            // The flag is set before the registration loops. Even so, AddButtonToList rejects
            // duplicates by reference, so a repeated run would add nothing.
            firstAwake = true;

            for (int i = 0; i < baseHeroUpgrades.childCount; i++)
            {
                GameObject go = baseHeroUpgrades.GetChild(i).gameObject;
                // Registered buttons start hidden. SortShopList activates only the ones it places.
                go.SetActive(false);
                var sb = go.GetComponent<BaseShopButton>();
                if (sb)
                {
                    sb.levelToUnlock = 0;
                    AddButtonToList(sb);
                }
            }

            // Chapter numbering for locked upgrades starts at 1 because the base upgrades take
            // chapter 0.
            int level = 1;
            foreach (var lockedHeroUpgrades in chapterLockedHeroUpgrades)
            {
                for (int i = 0; i < lockedHeroUpgrades.childCount; i++)
                {
                    GameObject go = lockedHeroUpgrades.GetChild(i).gameObject;
                    go.SetActive(false);
                    var sb = go.GetComponent<BaseShopButton>();
                    if (sb)
                    {
                        sb.levelToUnlock = level;
                        AddButtonToList(sb);
                    }
                }
                level++;
            }
        }
    }

    /// <summary>
    /// Routes a button by its component: a PercentBuffButton goes into percentBuffsAtSale and
    /// anything else goes into heroUpgradesAtSale. A button that is already present, compared by
    /// reference, is ignored.
    /// </summary>
    void AddButtonToList(BaseShopButton bsb)
    {
        if (bsb.GetComponent<PercentBuffButton>())
        {
            foreach (var wsap in percentBuffsAtSale)
            {
                if (wsap == bsb)
                {
                    return;
                }
            }
            // Arrays cannot grow, so a copy one element longer is made. For example, 3 buffs
            // become a new array of 4, with the new button last.
            BaseShopButton[] newList = new BaseShopButton[percentBuffsAtSale.Length + 1];
            for (int i = 0; i < percentBuffsAtSale.Length; i++)
            {
                newList[i] = percentBuffsAtSale[i];
            }
            newList[newList.Length - 1] = bsb;
            percentBuffsAtSale = newList;
        }
        else
        {
            foreach (var wsap in heroUpgradesAtSale)
            {
                if (wsap == bsb)
                {
                    return;
                }
            }
            heroUpgradesAtSale.Add(bsb);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    public void FlagShopExitComplete()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Records the weapon index (0 for the sword, plus 5 for an upgrade) and then ends the shop
    /// through BuyNothingStub without recording any purchase. Once shopDone is set, it does
    /// nothing.
    /// </summary>
    public void TempBuySword(bool upgrade=false)
    {
        if (shopDone)
        {
            return;
        }
        wepIndex = 0;
        if (upgrade)
        {
            wepIndex += 5;
        }
        BuyNothingStub();
    }
    public void TempBuyPistol(bool upgrade = false)
    {
        if (shopDone)
        {
            return;
        }
        wepIndex = 1;
        if (upgrade)
        {
            wepIndex += 5;
        }
        BuyNothingStub();
    }
    public void TempBuyShotgun(bool upgrade = false)
    {
        if (shopDone)
        {
            return;
        }
        wepIndex = 2;
        if (upgrade)
        {
            wepIndex += 5;
        }
        BuyNothingStub();
    }
    public void TempBuyUzi(bool upgrade = false)
    {
        if (shopDone)
        {
            return;
        }
        wepIndex = 3;
        if (upgrade)
        {
            wepIndex += 5;
        }
        BuyNothingStub();
    }
    public void TempBuyRifle(bool upgrade = false)
    {
        if (shopDone)
        {
            return;
        }
        wepIndex = 4;
        if (upgrade)
        {
            wepIndex += 5;
        }
        BuyNothingStub();
    }

    /// <summary>
    /// Gets the card for a weapon at its stored upgrade level. An index outside weaponsAtSale
    /// returns null instead of throwing.
    /// </summary>
    internal GameObject GetWeaponCardByIndex(int index)
    {
        if (index < weaponsAtSale.Length && index >= 0)
        {
            int weaponLv = PlayerDataHelper.instance.GetWeaponUpgradeIndex(index);
            return weaponsAtSale[index].GetWeapon(index, weaponLv);
        }
        return null;
    }

    /// <summary>
    /// Same as the overload above, but with the caller's upgrade level instead of the stored one.
    /// </summary>
    internal GameObject GetWeaponCardByIndex(int index, int upgradeIndex)
    {
        if (index < weaponsAtSale.Length && index >= 0)
        {
            return weaponsAtSale[index].GetWeapon(index, upgradeIndex);
        }
        return null;
    }

    /// <summary>
    /// Clears shopDone so the new cards accept input, then builds the cards unless the twitch state
    /// is FinalTwitchOn. In that state the existing cards are kept so the poll winner is chosen
    /// among the cards that were voted on.
    /// </summary>
    internal void ShowShopItems()
    {
        shopDone = false;
        FirstAwake();
        if (twitchIntegration.ShopState != TwitchShopState.FinalTwitchOn)
        {
            SortShopList();
        }
        if (twitchIntegration.ShopState == TwitchShopState.InitialTwitchOn)
        {
            // Invoke looks up methods by name, so renaming StartPoll or ShowWinner silently stops
            // the poll. Both calls run 4 seconds after the shop opens.
            Invoke("StartPoll", 4);
        }
        else if (twitchIntegration.ShopState == TwitchShopState.FinalTwitchOn)
        {
            twitchIntegration.FinishPoll();
            Invoke("ShowWinner", 4);
        }
    }

    void StartPoll()
    {
        twitchIntegration.StartPoll(currentShopList);
    }

    void ShowWinner()
    {
        twitchIntegration.ShowWinner(currentShopList);
    }

    /// <summary>
    /// Runs every time the panel is activated. It checks the open conditions first, then sets up
    /// the reroll button and the slot layout, and only then builds the cards, because SortShopList
    /// reads fourSlotsEnabled.
    /// </summary>
    void OnEnable()
    {
        twitchIntegration.UpdateTwitchMode(openOnBegin);
        openOnBegin = false;

        // The shop stays open only for the initial twitch poll or while the player exists and is
        // on the elevator. In every other case the object switches itself off right away.
        if (twitchIntegration.ShopState != TwitchShopState.InitialTwitchOn &&
            (!MainPlayer.instance || !MainPlayer.IsOnElevator()))
        {
            //shop is probably open on the first frame of being instantiated by prefab.
            gameObject.SetActive(false);    //disable this.
            return;
        }

        if (!InGameHud.instance.HasShopPermission())
        {
            gameObject.SetActive(false);    //disable this because shoop is not for actual shop use.
            return;
        }

        selectedButtonGamepadVer = -1;

        bool twitchModeOn = IsTwitchModeOn();
        bool normalShopMode = !twitchModeOn;

        // && binds tighter than ||, so infiniteRerolls alone shows the reroll button even in
        // endless or twitch modes. Otherwise the button needs the final non-twitch state, a
        // non-endless game and one of the refresher upgrades.
        if (twitchIntegration.ShopState == TwitchShopState.FinalTwitchOff && !MadMulletCopTM.IsEndlessGame() &&
           (PlayerDataHelper.instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ShopRefresher) || hasAdvancedRefresher())
         || GameDataHelper.i.infiniteRerolls)
        {
            ShowRerollButton();
        }
        else
        {
            rerollavailable = false;
        }

        // A fourth slot is rolled only in normal mode: a 50% chance with FourSlotsLv2, or 30% with
        // only FourSlotsLv1. Lv2 is checked first, so owning both gives 50%.
        fourSlotsEnabled = false;
        if (normalShopMode)
        {
            if (PlayerDataHelper.instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.FourSlotsLv2))
            {
                if (Utils.Random(0, 1f) <= 0.5f)
                {
                    fourSlotsEnabled = true;
                }
            }
            else if (PlayerDataHelper.instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.FourSlotsLv1))
            {
                if (Utils.Random(0, 1f) <= 0.3f)
                {
                    fourSlotsEnabled = true;
                }
            }
        }

        // The original layout is captured once, before any four-slot resize, so that later
        // three-slot openings can restore it.
        if (!rcboot)
        {
            rcp = resizeableContent.anchoredPosition;
            rcs = resizeableContent.sizeDelta;
            rcboot = true;
        }

        if (fourSlotsEnabled)
        {
            resizeableContent.anchoredPosition = resizeableContentWideRef.anchoredPosition;
            resizeableContent.sizeDelta = resizeableContentWideRef.sizeDelta;
        }
        else
        {
            resizeableContent.anchoredPosition = rcp;
            resizeableContent.sizeDelta = rcs;
        }
        widePhoneVer.SetActive(fourSlotsEnabled);

        // Restarts the 1.5 second delay before UpdateGamepadMode accepts input.
        shopTime = 0;

        // In twitch mode, reroll and skip are hidden even when they would otherwise be available.
        rerollButton.SetActive(rerollavailable && !twitchModeOn);
        skipButton.SetActive(MadMulletCopTM.IsEndlessGame() && !twitchModeOn);
        ShowShopItems();
        isShopOpen = true;
        Debug.Log("SHOP - OPEN");
    }

    private bool IsTwitchModeOn()
    {
        return twitchIntegration.ShopState != TwitchShopState.FinalTwitchOff;
    }

    /// <summary>
    /// Sets rerollavailable in both branches. With refreshes left or the advanced refresher, the
    /// button enters the waiting animation with a countdown; otherwise it is blocked and shows the
    /// remaining count, which will be zero or less.
    /// </summary>
    void ShowRerollButton()
    {
        int refreshNumbers = PlayerDataHelper.instance.GetShopRefreshesRemaining();
        rerollavailable = true;
        if (refreshNumbers > 0 || hasAdvancedRefresher())
        {
            if (GameDataHelper.i.refreshHaveWaitTime)
            { 
                rerollTimer = 6f; 
            }
            else
            {
                // Kept just above zero so that UpdateRerollThing still ticks once on the next
                // frame and unlocks the button through SetRerollButtonAsAvailable.
                rerollTimer = 0.0001f;
            }
            rerollButton.GetComponent<UnityEngine.UI.Button>().enabled = false;
            var rerollButtonAnimator = rerollButton.GetComponent<Animator>();

            //waiting state
            var rb = rerollButton.GetComponent<UnityEngine.UI.Button>();
            rb.interactable = false;
            rb.enabled = false;

            rerollButtonAnimator.SetTrigger(waitState);
        }
        else
        {
            //blocked state
            //do not react to clicks
            var rerollButtonAnimator = rerollButton.GetComponent<Animator>();

            var rb = rerollButton.GetComponent<UnityEngine.UI.Button>();
            rb.interactable = false;
            rb.enabled = false;

            // -1 stops UpdateRerollThing from ever unlocking the button during this opening.
            rerollTimer = -1;
            rerollButtonAnimator.SetBool(buttonHasClicked, true);
            Text txt = rerollButton.GetComponentInChildren<Text>();
            string usageTxt = StringMap.getText("SHOP_REFRESH_OPTION");
            usageTxt = usageTxt.Replace("[NUM]", refreshNumbers.ToString());
            StringMap.ApplyText(txt, usageTxt);
        }
    }

    /// <summary>
    /// Counts down only while a positive timer is pending, and shows the rounded-up seconds. For
    /// example, 5.3 seconds left displays "6". The button unlocks on the frame the timer reaches
    /// zero or below.
    /// </summary>
    void UpdateRerollThing()
    {
        if (rerollavailable)
        {
            if (rerollTimer > 0)
            {
                rerollTimer -= Time.deltaTime;
                StringMap.ApplyText(rerollButton.GetComponentInChildren<Text>(), Mathf.Ceil(rerollTimer).ToString());
                if (rerollTimer <= 0)
                {
                    SetRerollButtonAsAvailable();
                }
            }
        }
    }

    bool hasAdvancedRefresher()
    { 
        return PlayerDataHelper.instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ShopRefresherLv2);
    }

    /// <summary>
    /// With no refreshes left and no advanced refresher, this changes nothing, so the button stays
    /// disabled. The advanced refresher shows the unlimited label instead of a count.
    /// </summary>
    void SetRerollButtonAsAvailable()
    {
        int refreshNumbers = PlayerDataHelper.instance.GetShopRefreshesRemaining();
        if (Quarelin)
        {
            refreshNumbers = 999;
        }
        if (refreshNumbers > 0 || hasAdvancedRefresher())
        {
            Text txt = rerollButton.GetComponentInChildren<Text>();
            if (hasAdvancedRefresher())
            {
                StringMap.ApplyText(txt,
                     StringMap.getText("SHOP_REFRESH_OPTION_UNLIMITED"));
            }
            else
            {
                string usageTxt = StringMap.getText("SHOP_REFRESH_OPTION");
                usageTxt = usageTxt.Replace("[NUM]", refreshNumbers.ToString());
                StringMap.ApplyText(txt, usageTxt);
            }
            rerollButton.GetComponent<UnityEngine.UI.Button>().enabled = true;
            rerollButton.GetComponent<Animator>().SetTrigger(normalState);

            var rb = rerollButton.GetComponent<UnityEngine.UI.Button>();
            rb.interactable = true;
            rb.enabled = true;
        }
    }

    /// <summary>
    /// These are Animator parameter names, so they must match the reroll button and panel
    /// controllers exactly.
    /// </summary>
    const string normalState = "Normal";
    const string waitState = "setwaiting"; //se usa, não mudar
    const string buttonHasClicked = "setclicked";
    const string triggerExit = "setExit";
    
    /// <summary>
    /// Rerolls only when the shop is still open, the countdown has finished and a reroll is
    /// available. The advanced refresher and infiniteRerolls replace the remaining count with a
    /// large number only so that the count check passes.
    /// </summary>
    public void DoAReroll()
    {
        if (shopDone)
        {
            return;
        }
        if (rerollTimer > 0)
        {
            return;
        }
        if (!rerollavailable)
        {
            return;
        }
        int refreshNumbers = PlayerDataHelper.instance.GetShopRefreshesRemaining();
       
       
        if (hasAdvancedRefresher())
        {
            refreshNumbers = 666;
        }
        if (GameDataHelper.i.infiniteRerolls)
        {
            refreshNumbers = 66666;
        }
        if (refreshNumbers <= 0)
        {
            return;
        }
        
        AudioManager.instance.PlayButtonSelect(AudioManager.ButtonType.shopRefresh);

        var rerollButtonAnimator = rerollButton.GetComponent<Animator>();
        var rb = rerollButton.GetComponent<UnityEngine.UI.Button>();
        rb.interactable = false;
        rb.enabled = false;

        if (!GameDataHelper.i.infiniteRerolls)
        {
            rerollButtonAnimator.SetBool(buttonHasClicked, true);
        }
        // Allows one reroll per opening. Only the infiniteRerolls path below turns the button back
        // on.
        rerollavailable = false;
        Debug.Log("-=REROLL SET=-");

        
        // Rebuilds the cards. The cards just shown become lastShopList, so the new roll cannot
        // repeat them.
        ShowShopItems();
        Debug.Log("-=REROLL COMPLETE=-");
        // A refresh is used on every reroll that gets this far, including with the advanced
        // refresher or infinite rerolls.
        PlayerDataHelper.instance.UsedShopRefresh();
        Text txt = rerollButton.GetComponentInChildren<Text>();
        string usageTxt = StringMap.getText("SHOP_REFRESH_OPTION");
        usageTxt = usageTxt.Replace("[NUM]", PlayerDataHelper.instance.GetShopRefreshesRemaining().ToString());
        StringMap.ApplyText(txt, usageTxt);
        if (hasAdvancedRefresher())
        {
            StringMap.ApplyText(txt,
                 StringMap.getText("SHOP_REFRESH_OPTION_UNLIMITED"));
        }
        // Infinite rerolls restart the waiting state, with a new countdown if refreshHaveWaitTime
        // is set.
        if (GameDataHelper.i.infiniteRerolls)
        {
            ShowRerollButton();
        }
    }
    
    /// <summary>
    /// Reference check against the previous roll only. A card shown two rolls ago can come back.
    /// </summary>
    bool MayBeAdded(BaseShopButton bsb)
    {
        return !lastShopList.Contains(bsb);
    }

    /// <summary>
    /// Highest weapon tier beyond the base card that the shop may offer. It is 2 in endless games
    /// or with WeaponUpgradesLv2, 1 with WeaponUpgradesLv1, and 0 otherwise.
    /// </summary>
    int GetMaxUpgrade()
    {
        int maxUpgrade = 0;

        if (MadMulletCopTM.IsEndlessGame())
        {
            maxUpgrade = 2;
        }
        else if (PlayerDataHelper.instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv2))
        {
            maxUpgrade = 2;
        }
        else if (PlayerDataHelper.instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv1))
        {
            maxUpgrade = 1;
        }
        return maxUpgrade;
    }

    /// <summary>
    /// Fills slot 0 with weapons, slot 1 mainly with hero upgrades, slot 2 mainly with buffs and,
    /// in the four-slot layout, slot 3 with a mixed draw. Each card is removed from its candidate
    /// list when chosen, so no card appears twice in one roll.
    /// </summary>
    private void SortShopList()
    {
        lastShopList.Clear();

        // Old cards are hidden and moved back under mainButtonsHolder, which undoes any rollover
        // reparenting before they are remembered for exclusion.
        foreach (BaseShopButton station in currentShopList)
        {
            station.gameObject.SetActive(false);
            lastShopList.Add(station);
            station.transform.SetParent(mainButtonsHolder, false);
        }
        currentShopList.Clear();

        List<BaseShopButton> weaponsOnSale = new List<BaseShopButton>();
        List<float> weaponsChancesOnSale = new List<float>();

        List<BaseShopButton> heroShopsOnSale = new List<BaseShopButton>();
        List<BaseShopButton> buffAbilityShopsOnSale = new List<BaseShopButton>();

        Debug.Log("--Init Shop Sort--");
        // A hero upgrade is a candidate when it reports itself available, was not in the previous
        // roll, and its chapter has been reached. Endless games ignore the chapter check.
        foreach (BaseShopButton bsb in heroUpgradesAtSale)
        {
            if (bsb)
            {
                bsb.gameObject.SetActive(false);
                if (bsb.IsButtonAvailable() && MayBeAdded(bsb))
                {
                    if (MadMulletCopTM.IsEndlessGame() || bsb.levelToUnlock <= MMC.GetCurrentChapterIndex())
                    {
                        heroShopsOnSale.Add(bsb);
                    }
                }
            }
        }
        foreach (BaseShopButton bsb in percentBuffsAtSale)
        {
            if (bsb)
            {
                bsb.gameObject.SetActive(false);
                if (bsb.IsButtonAvailable() && MayBeAdded(bsb))
                {
                    if (MadMulletCopTM.IsEndlessGame() || bsb.levelToUnlock <= MMC.GetCurrentChapterIndex())
                    {
                        buffAbilityShopsOnSale.Add(bsb);
                    }
                }
            }
        }

        MainPlayer.GetSelectedWeaponIndex();

        string msg = "";
        int maxUpgrade = GetMaxUpgrade();

        // Every card variant is hidden first. After that, each weapon offers at most one tier as a
        // candidate.
        for (int i = weaponsAtSale.Length - 1; i >= 0; i--)
        {
            if (weaponsAtSale[i].weaponForSale)
            {
                weaponsAtSale[i].weaponForSale.SetActive(false);
            }
            if (weaponsAtSale[i].weaponUpgrade)
            {
                weaponsAtSale[i].weaponUpgrade.SetActive(false);
            }
            if (weaponsAtSale[i].weaponPowerup)
            {
                weaponsAtSale[i].weaponPowerup.SetActive(false);
            }
            // In the demo, weapon indices 6 and 7 are never offered.
            if (!GameDataHelper.IsDemo() || (i != 6 && i != 7))
            {
                bool selectedWeapon = MainPlayer.instance.GetWeaponIndex() == i;
                int weaponLv = PlayerDataHelper.instance.GetWeaponUpgradeIndex(i);

                // The extra weapons are left out in endless, permadeath and speedrun games, and
                // until the game has been cleared at the current difficulty. Any other non-empty
                // key needs its PlayerPrefs value to be 1.
                if (weaponsAtSale[i].purchaseKey == EXTRA_WEAPONS_CODE)
                {
                    if (MadMulletCopTM.IsEndlessGame() || MadMulletCopTM.instance.IsPermadeathGame() || SpeedrunTimerSys.OnSpeedrunMode())
                    {
                        continue;
                    }
                    else if (!MMC.instance.GameClearedOn(MadMulletCopTM.instance.gameDifficulty))
                    {
                        continue;
                    }
                }
                else if (weaponsAtSale[i].purchaseKey != "" && pan.PlayerPrefs.GetInt(weaponsAtSale[i].purchaseKey, 0) != 1)
                {
                    continue;
                }

                // A weapon with any non-empty key other than "AMERCA_UNLOCKED" is also left out in
                // permadeath and endless games.
                if (weaponsAtSale[i].purchaseKey != "" && weaponsAtSale[i].purchaseKey != "AMERCA_UNLOCKED")
                {
                    if (MadMulletCopTM.instance.IsPermadeathGame() || MadMulletCopTM.IsEndlessGame())
                    {
                        continue;
                    }
                }

                // Exclusion is checked against the base card only, even when the upgrade or
                // powerup card is the one offered.
                if (MayBeAdded(weaponsAtSale[i].weaponForSale.GetComponent<BaseShopButton>()))
                {
                    // Offers the base card for a weapon that is not equipped and is either
                    // unleveled or in a game with no upgrades allowed. For example, i = 4 at level
                    // 0 gets weight baseChance and tag "40". An equipped weapon with maxUpgrade 0
                    // matches none of the three branches, so it is not offered.
                    if ((weaponLv <= 0 || maxUpgrade == 0) && !selectedWeapon)
                    {
                        if (!weaponsAtSale[i].weaponForSale.GetComponent<ShopButtonWeapon>().IsButtonAvailable())
                        {
                            continue;
                        }
                        msg += "|w: " + i + "lv 1 upi:" + weaponLv;
                        weaponsOnSale.Add(weaponsAtSale[i].weaponForSale.GetComponent<BaseShopButton>());
                        weaponsChancesOnSale.Add(1f * weaponsAtSale[i].baseChance);
                        weaponsAtSale[i].weaponForSale.GetComponent<ShopButtonWeapon>().weaponIndex = i + "0";
                        weaponsAtSale[i].weaponForSale.GetComponent<ShopButtonWeapon>().SetWeaponIndex(i);
                    }
                    else
                    if (weaponsAtSale[i].weaponUpgrade != null && //has upgrade
                        ((weaponLv == 1 && !selectedWeapon && maxUpgrade > 0) ||
                        (selectedWeapon && weaponLv < 1 && maxUpgrade > 0)))
                    {
                        if (!weaponsAtSale[i].weaponUpgrade.GetComponent<ShopButtonWeapon>().IsButtonAvailable())
                        {
                            continue;
                        }
                        msg += "|w: " + i + "lv 2 upi:" + weaponLv;
                        var go = weaponsAtSale[i].weaponUpgrade;
                        if (!selectedWeapon && GameDataHelper.i.showDefaultWeaponCardIfUnequiped)
                        {
                            go = weaponsAtSale[i].weaponForSale;
                        }
                        weaponsOnSale.Add(go.GetComponent<BaseShopButton>());
                        weaponsChancesOnSale.Add(1f * weaponsAtSale[i].baseChance);
                        go.GetComponent<ShopButtonWeapon>().weaponIndex = i + "1";
                        go.GetComponent<ShopButtonWeapon>().SetWeaponIndex(i);
                    }
                    else
                    if (weaponsAtSale[i].weaponPowerup != null && //has powerup
                       ((!selectedWeapon && weaponLv > 1 && maxUpgrade > 1) ||
                        (selectedWeapon && weaponLv == 1 && maxUpgrade > 1)))
                    {
                        if (weaponsAtSale[i].weaponPowerup.GetComponent<ShopButtonWeapon>().IsButtonAvailable())
                        {
                            var go = weaponsAtSale[i].weaponPowerup;
                            if (!selectedWeapon && GameDataHelper.i.showDefaultWeaponCardIfUnequiped)
                            {
                                go = weaponsAtSale[i].weaponForSale;
                            }
                            msg += "|w: " + i + "lv 3 upi:" + weaponLv;
                            weaponsOnSale.Add(go.GetComponent<BaseShopButton>());
                            if (MadMulletCopTM.instance.IsPermadeathGame() || MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Hard)
                            {
                                weaponsChancesOnSale.Add(0.7f * weaponsAtSale[i].baseChance);
                            }
                            else
                            {
                                weaponsChancesOnSale.Add(0.7f * weaponsAtSale[i].baseChance);
                            }
                            go.GetComponent<ShopButtonWeapon>().weaponIndex = i + "2";
                            go.GetComponent<ShopButtonWeapon>().SetWeaponIndex(i);
                            continue;
                        }
                    }
                }
            }
        }
        Debug.Log("doing shop selection. Weapons: " + weaponsOnSale.Count.ToString() +
            " hero upgrades: " + heroShopsOnSale.Count.ToString() + "buffs: " +
            buffAbilityShopsOnSale.Count.ToString() + 
            " -|||- " + msg);

        // slotIndex is a field, because FromListToShop reads it rather than taking a parameter.
        slotIndex = 0;

        int maxSlots = 3;
        if (fourSlotsEnabled)
        {
            maxSlots = 4;
        }

        // In a weapons-only shop, every slot up to maxSlots is drawn from weapons, and the slot 1
        // and slot 2 steps below are skipped.
        bool onlyWeaponsShop = MMC.instance.IsWeaponsOnlyShop();
        bool onlySniperShop = false;

        // Evaluated as (endless and sniper-only) or roulette or kick-only. These modes take the
        // sniper path, where slot 0 gets one special card and no weighted weapon draw is made.
        if (MadMulletCopTM.IsEndlessGame() && MadMulletCopTM.IsEndessSniperOnly() ||
            MadMulletCopTM.IsEndessWeaponRoulette() ||
            MadMulletCopTM.IsEndessKickOnly()
            )
        {
            onlyWeaponsShop = false;
            onlySniperShop = true;
        }
       
        if (onlyWeaponsShop)
        {
            Debug.Log("this is a weapons only shop!");
        }

        // The equipped weapon is removed from the candidates before any weapon is drawn.
        if (onlyWeaponsShop && MadMulletCopTM.IsEndlessGame())
        {
            int selectedWeapon = MainPlayer.GetSelectedWeaponIndex();
            for (int i = weaponsOnSale.Count - 1; i >= 0; i--)
            {
                if (weaponsOnSale[i].GetComponent<ShopButtonWeapon>().weaponIndexNum == selectedWeapon)
                {
                   weaponsOnSale.RemoveAt(i);
                   weaponsChancesOnSale.RemoveAt(i);
                }
            }
        }

        // Slot 0, including the sniper path, is filled only when at least one weapon candidate
        // exists. Otherwise the first card lands in slot 1.
        if (weaponsOnSale.Count > 0)
        {
            int weaponLimit = 1;
            if (onlyWeaponsShop)
            {
                weaponLimit = maxSlots;
            }

            if (onlySniperShop)
            {
                bool lv2Option = MadMulletCopTM.IsEndessSniperOnly() && 
                    PlayerDataHelper.instance.GetWeaponUpgradeIndex(MainPlayer.GetSelectedWeaponIndex()) < 2;

                // Only for sniper-only runs with the equipped weapon below level 2: a draw above
                // 0.8 (a 20% chance) forces the next tier of that weapon. For example, a stored
                // level of -1 is raised to 0, which gives the level 1 card.
                bool forceFullUpgrade = (lv2Option && Utils.Random(0f, 1f) > 0.8f);

                BaseShopButton wep;

                if (forceFullUpgrade)
                {
                    int lv = PlayerDataHelper.instance.GetWeaponUpgradeIndex(MainPlayer.GetSelectedWeaponIndex());
                    if (lv < 0)
                    {
                        lv = 0;
                    }
                    wep = GetWeaponCardByIndex(MainPlayer.GetSelectedWeaponIndex(), lv + 1).GetComponent<BaseShopButton>();
                }
                else
                {
                    // Otherwise slot 0 gets a uniform draw across hero upgrades and buffs
                    // combined.
                    List<List<BaseShopButton>> rouletteList = new List<List<BaseShopButton>>();
                    rouletteList.Add(heroShopsOnSale);
                    rouletteList.Add(buffAbilityShopsOnSale);
                    wep = GetRandomCard(rouletteList);
                }
                AddToCurrentShopList(wep.GetComponent<BaseShopButton>(), slotIndex);
                // Setting the limit to zero skips the weighted weapon loop, since the sniper card
                // already fills slot 0.
                weaponLimit = 0;
            }

            // Weighted draw: the weights are summed, a random luck value is taken up to that
            // total, and the cumulative sum is walked until it reaches luck. For example, weights
            // 1, 1 and 0.7 total 2.7, and luck 1.5 passes 1 then reaches 2, which picks index 1.
            // If no entry reaches luck, the last entry is picked.
            for (int index = 0; index < weaponLimit; index++)
            {
                if (weaponsOnSale.Count == 0)
                {
                    break;
                }
                float totalRoral = 0;
                foreach (var rt in weaponsChancesOnSale)
                {
                    totalRoral += rt;
                }

                float luck = Utils.Random(0, totalRoral);

                int selectedSlot = weaponsOnSale.Count - 1;
                float currLuck = 0;

                bool foundIt = false;

                for (int i = 0; i < weaponsChancesOnSale.Count; i++)
                {
                    if (!foundIt)
                    {
                        currLuck += weaponsChancesOnSale[i];
                        if (currLuck >= luck)
                        {
                            selectedSlot = i;
                            foundIt = true;
                        }
                    }
                }

                // In the final boss shop, the first card is always the equipped weapon. It is
                // shown at its next tier when the weapon has that tier, otherwise at its current
                // level.
                if (index == 0 &&
                    MMC.instance.IsFinalbossShop() &&
                    GetWeaponCardByIndex(MainPlayer.GetSelectedWeaponIndex()) != null)
                {
                    PlayerDataHelper.instance.GetWeaponUpgradeIndex(MainPlayer.GetSelectedWeaponIndex());
                    GameObject go;

                    int max = 0;
                    int selectedWep = MainPlayer.GetSelectedWeaponIndex();
                    int itcurrWepLv = PlayerDataHelper.instance.GetWeaponUpgradeIndex(selectedWep);
                    int eqLevelToUse = itcurrWepLv;

                    // The highest tier comes from the card variants present. For example, an
                    // upgrade without a powerup gives max 1, so level 0 becomes 1 and level 1
                    // stays 1.
                    if (weaponsAtSale[selectedWep].weaponPowerup)
                    {
                        max = 2;
                    }
                    else if (weaponsAtSale[selectedWep].weaponUpgrade)
                    {
                        max = 1;
                    }

                    if (itcurrWepLv + 1 <= max)
                    {
                        eqLevelToUse = itcurrWepLv + 1;
                    }

                    go = GetWeaponCardByIndex(MainPlayer.GetSelectedWeaponIndex(), eqLevelToUse);
                    // If the equipped weapon was already a candidate, that candidate card is shown
                    // instead and removed from the pool, so it cannot also appear in a later slot.
                    for (int i = weaponsOnSale.Count - 1; i >= 0; i--)
                    {
                        if (weaponsOnSale[i].GetComponent<ShopButtonWeapon>().weaponIndexNum ==
                            MainPlayer.GetSelectedWeaponIndex())
                        {
                            go = weaponsOnSale[i].gameObject;
                            weaponsOnSale.RemoveAt(i);
                            weaponsChancesOnSale.RemoveAt(i);
                        }
                    }
                    AddToCurrentShopList(go.GetComponent<BaseShopButton>(), index);
                }
                else
                {
                    Debug.Log("roral " + totalRoral.ToString() + " luck " + luck + " i: " + selectedSlot.ToString());
                    var wbbt = weaponsOnSale[selectedSlot];
                    weaponsOnSale.RemoveAt(selectedSlot);
                    weaponsChancesOnSale.RemoveAt(selectedSlot);
                    AddToCurrentShopList(wbbt, index);
                }
            }
        }
        // The assist health card is added at most once per roll, and the flag is cleared after
        // use.
        bool boomerShopNow = MainPlayer.AssistMode() && MainPlayer.instance.GetRealHealthRatio() <= 0.5f;

        slotIndex = 1;
        //slot 2

        if (!onlyWeaponsShop)
        {
            // Debug cards take priority, then the boomer card overrides the slot, and otherwise a
            // random hero upgrade is drawn. The boomer card is also removed from both candidate
            // lists so it cannot show up again in slot 2 or 3.
            if (heroShopsOnSale.Count > 0)
            {
                BaseShopButton bsb = null;
                if (MadMulletCopTM.IsDebugMode() && debugAtSale.Count > 0)
                {
                    bsb = debugAtSale[0];
                    debugAtSale.RemoveAt(0);
                }

                if (boomerShopNow)
                {
                    bsb = boomerModeLife;
                    for (int j = heroShopsOnSale.Count - 1; j >= 0; j--)
                    {
                        if (heroShopsOnSale[j] == bsb)
                        {
                            heroShopsOnSale.RemoveAt(j);
                        }
                    }
                    for (int j = buffAbilityShopsOnSale.Count - 1; j >= 0; j--)
                    {
                        if (buffAbilityShopsOnSale[j] == bsb)
                        {
                            buffAbilityShopsOnSale.RemoveAt(j);
                        }
                    }
                    boomerShopNow = false;
                }
                else if (bsb == null)
                {
                    if (heroShopsOnSale.Count > 0)
                    {
                        bsb = GetRandomCard(heroShopsOnSale);
                    }
                    else if (buffAbilityShopsOnSale.Count > 0)
                    {
                        bsb = GetRandomCard(buffAbilityShopsOnSale);
                    }
                }
                AddToCurrentShopList(bsb, slotIndex);
            }
            else if (boomerShopNow)
            {
                BaseShopButton bsb2 = boomerModeLife;
                AddToCurrentShopList(bsb2.GetComponent<BaseShopButton>(), slotIndex);
                for (int j = heroShopsOnSale.Count - 1; j >= 0; j--)
                {
                    if (heroShopsOnSale[j] == bsb2)
                    {
                        heroShopsOnSale.RemoveAt(j);
                    }
                }
                for (int j = buffAbilityShopsOnSale.Count - 1; j >= 0; j--)
                {
                    if (buffAbilityShopsOnSale[j] == bsb2)
                    {
                        buffAbilityShopsOnSale.RemoveAt(j);
                    }
                }
                boomerShopNow = false;
            }
            else if (buffAbilityShopsOnSale.Count > 0)
            {
                int slot1Bbtu = u.Range(0, buffAbilityShopsOnSale.Count);
                var slot1Bbt = buffAbilityShopsOnSale[slot1Bbtu];
                AddToCurrentShopList(slot1Bbt.GetComponent<BaseShopButton>(), slotIndex);
                buffAbilityShopsOnSale.RemoveAt(slot1Bbtu);
            }
            else if (!onlySniperShop)
            {
                int slot1Bbtu = u.Range(0, weaponsOnSale.Count);
                var slot1Bbt = weaponsOnSale[slot1Bbtu];
                AddToCurrentShopList(slot1Bbt.GetComponent<BaseShopButton>(), slotIndex);
                weaponsOnSale.RemoveAt(slot1Bbtu);
            }
            else
            {
                BaseShopButton wep;
                if (heroShopsOnSale.Count > 0)
                {
                    wep = GetRandomCard(heroShopsOnSale);
                }
                else if (buffAbilityShopsOnSale.Count > 0)
                {
                    wep = GetRandomCard(buffAbilityShopsOnSale);
                }
                else
                {
                    wep = null;
                }
                AddToCurrentShopList(wep, slotIndex);
            }
        }

        // Slot 2 prefers buffs. It falls back to hero upgrades in sniper shops and to weapons
        // elsewhere.
        slotIndex = 2;
        if (!onlyWeaponsShop)
        {
            if (buffAbilityShopsOnSale.Count > 0)
            {
                int slot2Dbtu = u.Range(0, buffAbilityShopsOnSale.Count);
                var slot2Dbt = buffAbilityShopsOnSale[slot2Dbtu];
                AddToCurrentShopList(slot2Dbt.GetComponent<BaseShopButton>(), slotIndex);
                buffAbilityShopsOnSale.RemoveAt(slot2Dbtu);
            }
            else if (onlySniperShop)
            {
                if (heroShopsOnSale.Count > 0)
                {
                    FromListToShop(heroShopsOnSale);
                }
            }
            else
            {
                FromListToShop(weaponsOnSale);
            }
        }
        // Slot 3 is used only in the four-slot layout. Weapons-only shops draw a uniform weapon
        // there, and every other shop draws from hero upgrades and buffs combined.
        slotIndex++;//slot 3 completed
        if (maxSlots > 3 && slotIndex < maxSlots) //random slot 4
        {
            if (onlyWeaponsShop && weaponsOnSale.Count > 0)
            {
                int linkNumber = u.Range(0, weaponsOnSale.Count);
                var Cbbt = weaponsOnSale[linkNumber];
                AddToCurrentShopList(Cbbt, slotIndex);
                weaponsOnSale.RemoveAt(linkNumber);
            }
            else
            {
                var lotLists = new List<List<BaseShopButton>>();
                lotLists.Add(heroShopsOnSale);
                lotLists.Add(buffAbilityShopsOnSale);
                var miscMegaPercentBuffAbilityThing = GetRandomCard(lotLists);
                AddToCurrentShopList(miscMegaPercentBuffAbilityThing, slotIndex);
            }
        }
        // Gamepad navigation turns on only now that currentShopList is complete.
        shopListSorted = true;
    }

    /// <summary>
    /// Draws uniformly across several lists as if they were one list, and removes the chosen card
    /// from its own list. For example, with sizes 3 and 2 a draw of 4 skips the first list (4 - 3 =
    /// 1) and takes item 1 of the second.
    /// </summary>
    BaseShopButton GetRandomCard(List<List<BaseShopButton>> lists)
    {
        int total = 0;
        foreach (var item in lists)
        {
            total += item.Count;
        }

        bool foundit = false;
        List<BaseShopButton> listFound = lists[0];
        int index = Utils.Random(0, total);

        Debug.Log("Get Random Card for lists. Totallen: " + total + " random num: " + index);

        foreach (var item in lists)
        {
            if (!foundit)
            {
                if (index < item.Count)
                {
                    foundit = true;
                    listFound = item;
                }
                else
                {
                    index -= item.Count;
                }
            }
        }

        var bsb = listFound[index];
        listFound.RemoveAt(index);

        return bsb;
    }

    /// <summary>
    /// Uniform draw that removes the card, so the same card cannot be drawn twice in one roll.
    /// </summary>
    BaseShopButton GetRandomCard(List<BaseShopButton> list)
    {
        int index = u.Range(0,list.Count);
        Debug.Log("GetRandomCard: " + list.Count + " random n: " + index);
        var bsb = list[index];
        list.RemoveAt(index);

        return bsb;
    }

    /// <summary>
    /// Places the card at the current slotIndex field, so the caller must set that field first.
    /// </summary>
    private void FromListToShop(List<BaseShopButton> lista)
    {
        int cardIndex = u.Range(0, lista.Count);
        var bsb = lista[cardIndex];
        lista.RemoveAt(cardIndex);
        AddToCurrentShopList(bsb, slotIndex);
    }

    /// <summary>
    /// The static fakeShopLock makes the shop count as available even after shopDone is set.
    /// </summary>
    internal bool IsShopAvailable()
    {
        return !shopDone || fakeShopLock;
    }

    /// <summary>
    /// Places a card on the cached pose for its slot, using the four-slot poses when that layout is
    /// active. The card is activated and shown, then tagged for twitch mode; the pose arrays must
    /// be long enough for slotIndex.
    /// </summary>
    void AddToCurrentShopList(BaseShopButton btt, int slotIndex)
    {
        if (btt == null)
        {
            Debug.Log("ERROR NULL - Adding a null card to CurrentShopList!");
            return;
        }
        currentShopList.Add(btt);

        if (fourSlotsEnabled)
        {
            btt.transform.localPosition = refPos[slotIndex];
            btt.transform.localRotation = refRot[slotIndex];
        }
        else
        {
            btt.transform.localPosition = refPos3[slotIndex];
            btt.transform.localRotation = refRot3[slotIndex];
        }
        btt.gameObject.SetActive(true);
        btt.ShowButton();
        btt.SetTwitchModeOnButton(twitchIntegration.ShopState != TwitchShopState.FinalTwitchOff);

        //set direct upgrade
        ShopButtonWeapon btw = btt.GetComponent<ShopButtonWeapon>();
        if (btw)
        {
            int weaponSelected = MainPlayer.GetSelectedWeaponIndex();
            bool asUpgrade = false;
            if (btw.weaponIndexNum == weaponSelected)
            {
                int weaponLv = PlayerDataHelper.instance.GetWeaponUpgradeIndex(weaponSelected);
                if (weaponLv < GetMaxUpgrade())
                {
                    int max = 0;
                    if (weaponsAtSale[weaponSelected].weaponPowerup)
                    {
                        max = 2;
                    }
                    else if (weaponsAtSale[weaponSelected].weaponUpgrade)
                    {
                        max = 1;
                    }

                    if (weaponLv + 1 <= max)
                    {
                        asUpgrade = true;
                    }
                }
            }
            btw.ShowAsUpgrade(asUpgrade);
        }
    }

    /// <summary>
    /// Commits every available hero upgrade. Percent buffs are not included.
    /// </summary>
    internal void GrantShopCheat()
    {
        foreach (var heroShop in heroUpgradesAtSale)
        {
            if (heroShop.IsButtonAvailable())
            {
                heroShop.CommitChoice();
            }
        }
    }

    void Update()
    {
        UpdateRerollThing();
        UpdateGamepadMode();
    }

    /// <summary>
    /// Ends the shop and fires the exit trigger after 0.25 seconds. It does not record a selection
    /// or clear isShopOpen.
    /// </summary>
    public void BuyNothingStub()
    {
        EndShop();

        Invoke("LateShopClose", 0.25f);
    }

    /// <summary>
    /// Disables every shown card so that no further clicks register during the exit animation.
    /// </summary>
    void EndShop()
    {
        shopDone = true;
        foreach (var item in currentShopList)
        {
            item.EnableButton(false);
        }
    }

    /// <summary>
    /// Does nothing unless the shop is open. Otherwise it closes with no card chosen, so every card
    /// is shaded.
    /// </summary>
    public void SkipPurchaseTurn()
    {
        if (!isShopOpen)
        {
            return;
        }
        CloseShop(null);
    }

    /// <summary>
    /// Records the chosen card when there is one, then shades the other cards and marks the chosen
    /// one as final. The exit trigger fires after 1 second.
    /// </summary>
    public void CloseShop(BaseShopButton btt)
    {
        Debug.Log("SHOP - CLOSE");
        shopListSorted = false;
        isShopOpen = false;
        if (btt)
        {
            PlayerDataHelper.instance.AddButtonAsSelected(btt);
        }
        AudioManager.instance.PlayButtonSelect(AudioManager.ButtonType.shop);
        EndShop();
        InGameHud.instance.FlagShopClosing();
        Invoke("LateShopClose", 1f);
        foreach (var item in currentShopList)
        {
            if (item != btt)
            {
                item.SetShadowed(true);
            }
            else
            {
                item.SetAsFinalChoice();
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it silently breaks both close paths.
    /// </summary>
    public void LateShopClose()
    {
        animator.SetTrigger(triggerExit);
    }

    float shopTime;
    bool wasUsingGamepadMode = false;

    /// <summary>
    /// Uses unscaled time so the 1.5 second input delay still passes when the time scale is
    /// changed. Input is ignored after a choice, while paused, and before the cards are sorted.
    /// </summary>
    void UpdateGamepadMode()
    {
        shopTime += Time.unscaledDeltaTime;

        if (shopTime < 1.5f)
        {
            return;
        }

        if (shopDone)
        {
            return; //not selectable
        }

        if (MadMulletCopTM.IsGamePaused()) 
        {
            return;
        }

        if (!IsShopAvailable())
        {
            return; //not selectable
        }

        if (!shopListSorted)
        {
            return;
        }

        // The frame on which the input mode changes only updates the flag. Switching to mouse also
        // clears the UI selection, so a stale highlight does not stay on a card.
        if (PlayerInput.IsMouseMode() == wasUsingGamepadMode)
        {
            if (wasUsingGamepadMode)
            {
                wasUsingGamepadMode = false;
                EventSystem.current.SetSelectedGameObject(null);
            }
            wasUsingGamepadMode = !PlayerInput.IsMouseMode();
            return;
        }

        if (!PlayerInput.IsMouseMode())
        {
            MenuShortcuts.ShowBuyOption();
            MenuShortcuts.ShowTabUpgradesOption();

            if (skipButton.gameObject.activeSelf)
            {
                MenuShortcuts.ShowShopRefresh(1);
            }
            else
            {
                if (rerollavailable)
                {
                    MenuShortcuts.ShowShopRefresh();
                }
            }
        

            wasUsingGamepadMode = true;

            // While a selection coroutine is pending, no new one starts. Otherwise the stored card
            // is selected again when nothing is selected; -1 is clamped to the first card.
            if (!onCr)
            {
                if (selectedButtonGamepadVer < 0 || !CardSelected())
                {
                    SelectGamepadButton(selectedButtonGamepadVer);
                }
            }

            // The four-slot layout wraps around at both ends. The three-slot layout relies on the
            // coroutine's clamp, so pressing next on card 2 of 3 stays on card 2.
            if (PlayerInput.PressedNavTabNext() || PlayerInput.GetDefaultPlayer().SelectNextWasPressed())
            {
                if (fourSlotsEnabled)
                {
                    int index = selectedButtonGamepadVer + 1;
                    if (index > currentShopList.Count - 1)
                    {
                        index = 0;
                    }
                    SelectGamepadButton(index);
                }
                else
                {
                    SelectGamepadButton(selectedButtonGamepadVer + 1);
                }
            }
            else if (PlayerInput.PressedNavTabPrev() || PlayerInput.GetDefaultPlayer().SelectPreviousWasPressed())
            {
                if (fourSlotsEnabled)
                {
                    int index = selectedButtonGamepadVer - 1;
                    if (index < 0)
                    {
                        index = currentShopList.Count - 1;
                    }
                    SelectGamepadButton(index);
                }
                else
                {
                    SelectGamepadButton(selectedButtonGamepadVer - 1);
                }
            }

            // Confirm sends a synthetic pointer click to the selected card, so the gamepad uses
            // the same click handlers as the mouse.
            if (PlayerInput.GetDefaultPlayer().PressedConfirm())
            {
                selectedButtonGamepadVer = Mathf.Clamp(selectedButtonGamepadVer, 0, currentShopList.Count - 1);


                PointerEventData ped = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(currentShopList[selectedButtonGamepadVer].gameObject,
                    ped, ExecuteEvents.pointerClickHandler);
            }
            else if (PlayerInput.GetDefaultPlayer().isReloadPressed())
            {
                // Reload requests a reroll. DoAReroll applies all of its own guards.
                DoAReroll();
            }
        }
        else
        {
            MenuShortcuts.ShowTabUpgradesOption();
        }
    }



    /// <summary>
    /// Relies on the Unity Object bool conversion, so this is true when any object is selected.
    /// </summary>
    bool CardSelected()
    {
        return EventSystem.current.currentSelectedGameObject;
    }

    void SelectGamepadButton(int i)
    {
        
        StartCoroutine(SelectGamepadButtonCR(i));
    }

    int slotIndex;
    public static bool fakeShopLock;
    bool onCr = false;

    /// <summary>
    /// Sends pointer exit to every other card first, waits one frame, and then sends pointer enter
    /// and sets the EventSystem selection on the chosen card. onCr stays true for that frame so
    /// UpdateGamepadMode does not start a second selection.
    /// </summary>
    IEnumerator SelectGamepadButtonCR(int v)
    {
        if (v < 0)
        {
            v = 0;
        }
        onCr = true;
        v = Mathf.Clamp(v, 0, currentShopList.Count - 1);
        Debug.Log("selected " + v.ToString() + " len " + currentShopList.Count.ToString());
        selectedButtonGamepadVer = v;

        for (int i = 0; i < currentShopList.Count; i++)
        {

            var c = currentShopList[i];
            if (i != v)
            {
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(c.gameObject,
                    ped, ExecuteEvents.pointerExitHandler);
            }
        }
        yield return null;
        for (int i = 0; i < currentShopList.Count; i++)
        {
            if (i == v)
            {
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(currentShopList[v].gameObject,
                    ped, ExecuteEvents.pointerEnterHandler);
                EventSystem.current.SetSelectedGameObject(currentShopList[i].gameObject);
            }
        }
        onCr = false;
        yield return null;
    }

    /// <summary>
    /// Plays the hover sound for any transform. Only when the transform is one of the shown cards
    /// does it move under altButtonsHolder while every other card goes back under
    /// mainButtonsHolder.
    /// </summary>
    public void OnButtonRollover(Transform trns)
    {

        AudioManager.instance.PlayButtonOver(AudioManager.ButtonType.shop);

        bool shopped = false;
        foreach (var item in currentShopList)
        {
            if (trns == item.transform)
            {
                shopped = true;
            }
        }

        if (shopped)
        {
            foreach (var item in currentShopList)
            {
                if (trns == item.transform)
                {
                    trns.SetParent(altButtonsHolder, false);
                }
                else
                {
                    item.transform.SetParent(mainButtonsHolder, false);
                }
            }
        }
    }
}
