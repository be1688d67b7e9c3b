/*
 * Holds a scene singleton of gameplay and build tuning fields, plus static helpers that store
 * unlocks through pan.PlayerPrefs. Sneaker unlocks are stored as one key per shoe index and one
 * key for the selected shoe. Unlocking a shoe also selects it and runs MakeExtraSneakersCheck,
 * which can grant further rewards. Achievements are either one-shot or counted: a counted id keeps
 * a running total under its own key and unlocks once that total reaches the limit given by the
 * parallel countAchievs and countAchievLimits arrays. The instance methods read difficulty and
 * chapter state from MadMulletCopTM and MMC to answer damage and demo questions. Static members
 * that read i need the singleton to have run Awake first.
 */
using pan;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameDataHelper : MonoBehaviour
{
    public bool isFestival;
    public bool isKiosk;
    public bool trailerMode;
    public bool demoAllChaptersUnlocked;

    public float headshotDamageMultiplier = 4f;
    public bool screenShakeOnPlayerDamage = true;
    public bool stackScoreMessages = true;
    public float timeBetweenMultikills = 5f;
    public float HEALTH_WHISKY = 1f;
    public float HEALTH_BEER = 1f;
    public float toxicMasculinityDamage = 2f;
    public float fastSlideBoostRatio = 1.3f;
    public float criticalDamageMultiplier = 3f;
    public bool usesMultidirectionalDash = true;
    public float berserkSodaChanceRatio = 0.1f;
    public float berserkTime = 10f;
    public bool flashbangsFreezesEnemies = true;
    public int NumRefreshForShopRefresher = 3;
    public bool uzisDontThrowAmmoClipOnReload = true;
    public bool berserkSodaTurnsToSodaOnOffline = true;
    public float bulldozerTime = 2f;
    public bool blockKeyBinding = true;
    public bool freeGPSOnEasy = true;
    public bool blowDeadCorpsesByStandardHit = true;
    public float damageBoostHard = 1.25f;
    public float damageBoostPermadeath = 1.5f;
    public bool autoWeaponRoulette = true;
    public float verticalGamepadRatio = 0.7f;
    public bool normalizeMoveVector = true;
    public int demoMaxDeathsPerSession = 5;
    public bool dontShowDashFinishOnBoss = true;
    public int endlessFloorsToDecreaseSec = 10;
    public bool superEasyGives15secsPerKill = true;
    public float streamerNoTalkChanceOnShop = 0.5f;
    public bool dashHasCooldown = true;
    public bool dontShowBlockedOnEnemyKick = true;
    public float afterWalljumpMovLockTime = 0.5f;
    public int endlessFloorToGrantSneakers = 20;

    /// <summary>
    /// Unlock keys are this base followed by the shoe index, so index 5 becomes the base plus "5".
    /// </summary>
    public const string SNEAKERS_SAVEDATA_BASE = "SNEKRS_UNLOCKED_";
    public const string SNEAKERS_SELECTED_DATA = "SNEKRS_SLCT";
    public const string AMERICANRIFLE_SAVEDATA = "AMERCA_UNLOCKED";
    public const string SNIPER_WEAPON = "SNPR_FREE";
    public const string SPECIALWEAPONS_SAVEDATA = "ExtraWeapons";

    public bool showHintsOnLoading;
    public bool avoidDuctSlideSound;
    public bool weaponKeyboardShortcuts;
    public bool forceCheatsInBuild;
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it unchanged and skip their
    /// Start work.
    /// </summary>
    public static GameDataHelper i;
    public bool showLoadBarAtStreamerScreen;
    public bool tutorialEnabled;
    public bool showsDrunkEffect;
    public bool useKriptoFXBlood;
    public static float PLOT_ARMOR_TIME = 3f;
    public bool quadDamage;
    public bool playGesturesOnGameStart;
    public bool refreshHaveWaitTime;
    public bool showWarningOnDamage;
    public bool showFinishTextOnBosses;
    public bool EnemyPlayAlertSound;
    public bool sniperRifleNoPrecisionWithoutAim;
    public bool useEnemySpinningAnimation;
    public bool showPickupItemsOnPhone;
    public bool damageDebuffForDemo;
    public bool avoidChapterSelectScreen;
    public bool decrease1SecondOn15SecondsMode;
    public bool alwaysShowsLeaderboardOnEndless;
    public bool ohMyGochiUnlockedByDefault;
    public bool permadeathDebugMode;
    public bool damageOnPlayerDecreased;
    public bool unlockAll;
    public bool permsStoredOnPlayerPrefs;
    public bool swordDoesCharge;
    public bool usesStamina;
    public bool showDefaultWeaponCardIfUnequiped;
    public bool infiniteRerolls;
    public bool medalsForChapterTime;
    public bool sniperIsUnlockable;
    public bool usesBrazilianVA;
    public bool jackSaysKillQuotes;
    public bool fasterChatSkipOnSpeedrun;

    /// <summary>
    /// These arrays are read in parallel: the id at each position of countAchievs unlocks once its
    /// counter reaches the limit at the same position of countAchievLimits, so id 30 needs 1000.
    /// </summary>
    private static int[] countAchievs = new int[] { 1, 23, 30, 41 };
    private static int[] countAchievLimits = new int[] { 100, 100, 1000, 200 };

    /// <summary>
    /// True once shoe 5 is unlocked.
    /// </summary>
    internal static bool ShowEndlessSneakersCondition()
    {
        return ShoeIsUnlocked(5);
    }

    /// <summary>
    /// Does nothing for a shoe that is already unlocked. Otherwise it marks the shoe unlocked and
    /// selected, then runs the extra checks, whose FlagPrefsChange call also covers these two
    /// writes.
    /// </summary>
    public static void UnlockNewSneakers(int sneakerCode)
    {
        if (!ShoeIsUnlocked(sneakerCode))
        {
            pan.PlayerPrefs.SetInt(SNEAKERS_SAVEDATA_BASE + sneakerCode.ToString(), 1);
            pan.PlayerPrefs.SetInt(SNEAKERS_SELECTED_DATA, sneakerCode);
            MakeExtraSneakersCheck();
        }
    }

    /// <summary>
    /// Grants the combination rewards: owning both starter shoes 2 and 3 calls UnlockOhMyGoshi, and
    /// owning all of shoes 5, 7 and 8 unlocks shoe 9. Unlocking 9 goes through UnlockNewSneakers,
    /// which calls this method again; that nested pass finds 9 already unlocked, so the recursion
    /// stops after one level.
    /// </summary>
    public static void MakeExtraSneakersCheck()
    {
        var starterShoes = 0;
        var gameShoes = 0;

        var arrayStarter = new int[2] { 2, 3 };
        var gameArr = new int[3] { 5, 7, 8 };

        for (int i = 0; i < arrayStarter.Length; i++)
        {
            if (pan.PlayerPrefs.GetInt(SNEAKERS_SAVEDATA_BASE + arrayStarter[i].ToString(), 0) != 0)
            {
                starterShoes++;
            }
        }

        for (int i = 0; i < gameArr.Length; i++)
        {
            if (pan.PlayerPrefs.GetInt(SNEAKERS_SAVEDATA_BASE + gameArr[i].ToString(), 0) != 0)
            {
                gameShoes++;
            }
        }

        // This runs on every check while both starters are owned, not only on the unlock that
        // completes the pair.
        if (starterShoes >= arrayStarter.Length)
        {
            MadMulletCopTM.UnlockOhMyGoshi();
        }

        if (!ShoeIsUnlocked(9) && (gameShoes >= gameArr.Length))
        {
            UnlockNewSneakers(9);
        }

        MadMulletCopTM.instance.FlagPrefsChange();
    }

    public static int CurrentShoeIndex()
    {
        return pan.PlayerPrefs.GetInt(SNEAKERS_SELECTED_DATA, 0);
    }

    /// <summary>
    /// Shoe indices run from 0 to 11 inclusive; CurrentNextIndex wraps at both ends of this range.
    /// </summary>
    public static int ShoeMaxIndex()
    {
        return 11;
    }

    public static bool ShoeIsUnlocked(int index)
    {
        return pan.PlayerPrefs.GetInt(SNEAKERS_SAVEDATA_BASE + index.ToString(), 0) != 0;
    }

    /// <summary>
    /// Steps from the selected shoe by dir, wrapping past either end, until it reaches an unlocked
    /// shoe; it then stores that shoe as selected and returns it. Shoe 0 is marked unlocked first
    /// so the search always has a place to stop. Example with only 0 and 4 unlocked and 4 selected:
    /// dir 1 visits 5 through 11, wraps to 0 and returns 0, and dir -1 visits 3, 2 and 1 and also
    /// returns 0.
    /// </summary>
    public static int CurrentNextIndex(int dir = 1)
    {
        var result = CurrentShoeIndex();
        bool didFindValid = false;
        pan.PlayerPrefs.SetInt(SNEAKERS_SAVEDATA_BASE + 0.ToString(), 1);

        while (!didFindValid)
        {
            result += dir;
            if (result > ShoeMaxIndex())
            {
                result = 0;
            }
            if (result < 0)
            {
                result = ShoeMaxIndex();
            }

            didFindValid = pan.PlayerPrefs.GetInt(SNEAKERS_SAVEDATA_BASE + result.ToString(), 0) != 0;
        }

        pan.PlayerPrefs.SetInt(SNEAKERS_SELECTED_DATA, result);

        MadMulletCopTM.instance.FlagPrefsChange();

        return result;
    }

    /// <summary>
    /// Damage per hazard hit: BigFan hazards deal 3 and every other kind deals 1.
    /// </summary>
    internal static float GetDamageKindFor(BgHazard.HazardDamageKind damageToPlayerKind)
    {
        if (damageToPlayerKind == BgHazard.HazardDamageKind.BigFan)
        {
            return 3;
        }

           return 1;
    }

    /// <summary>
    /// Reads isFestival from the singleton, not from this instance. The demo check comes first and
    /// ends the demo from chapter index 1 on, while a festival build ends from index 2 on. Other
    /// builds never report an end here.
    /// </summary>
    internal bool IsDemoEndCondition()
    {
        Debug.Log("is demo: " + IsDemo().ToString() + " curr chap index: " + MMC.GetCurrentChapterIndex().ToString());
        if (IsDemo())
        {
            return MMC.GetCurrentChapterIndex() >= 1;
        }
        else if (i.isFestival)
        {
            return MMC.GetCurrentChapterIndex() >= 2;
        }

        return false;
    }

    /// <summary>
    /// The demo always skips chapter select, whatever the field says.
    /// </summary>
    public bool AvoidChapterSelectScreen()
    {
        return avoidChapterSelectScreen || IsDemo();
    }

    internal bool InstakillHalfDamage()
    {
        return false;
    }

    private void Awake()
    {
        if (!i)
        {
            i = this;
        }
    }

    /// <summary>
    /// Only the singleton applies unlockAll, and it reads the field directly, so unlike UnlockAll()
    /// this also runs outside the editor.
    /// </summary>
    void Start()
    {
        if (i != this)
        {
            return;
        }

        if (unlockAll)
        {
            UnlockAmercaRifle();
        }
    }

    /// <summary>
    /// Outside the editor this is always false, whatever unlockAll is set to.
    /// </summary>
    public static bool UnlockAll()
    {
        if (!Application.isEditor)
        {
            return false;
        }
        return i.unlockAll;
    }

    /// <summary>
    /// The gate is the singleton's sniperIsUnlockable, not this instance's own field.
    /// </summary>
    public void UnlockSniperRifle()
    {
        if (!SniperIsUnlockable())
        {
            return;
        }

        pan.PlayerPrefs.SetInt(SNIPER_WEAPON, 1);
        MadMulletCopTM.instance.FlagPrefsChange();
    }

    public bool SniperIsUnlocked()
    {
        return pan.PlayerPrefs.GetInt(SNIPER_WEAPON, 0) != 0;
    }

    public bool SniperEndlessIsUnlocked()
    {
        return false;
    }

    internal void UnlockAmercaRifle()
    {
        pan.PlayerPrefs.SetInt(AMERICANRIFLE_SAVEDATA, 1);
        MadMulletCopTM.instance.FlagPrefsChange();
    }
    /// <summary>
    /// True whenever the difficulty is Easy or SuperEasy, on any level; every other difficulty
    /// gives false.
    /// </summary>
    internal bool HalfDamageDifficultyCondition()
    {
        if (MMC.IsOnBossLevel() && MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Easy || 
            (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Easy) ||
            (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.SuperEasy))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only on a boss level while MadMulletCopTM.IsHardMode reports hard mode.
    /// </summary>
    internal bool DoubleDamageCondition()
    {
        if (MMC.IsOnBossLevel() && MadMulletCopTM.IsHardMode())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Permadeath is the only difficulty that disallows saving and loading.
    /// </summary>
    public static bool IsSaveLoadAllowed()
    {
        return MadMulletCopTM.instance.gameDifficulty != MadMulletCopTM.GameDifficulty.Permadeath;
    }

    internal static bool IsDemo()
    {
        return BootModule.IsDemo();
    }


    /// <summary>
    /// A counted id raises its stored counter by one and unlocks once the counter reaches its
    /// limit; every other id unlocks at once. The counter keeps rising past the limit, so each
    /// later call unlocks again. Example: id 23 at 99 becomes 100, meets limit 100 and unlocks
    /// "ACHIEV_23".
    /// </summary>
    internal static void FlagAchievCount(int v)
    {
        if (AchievIsCount(v))
        {
            var currv = pan.PlayerPrefs.GetInt("ACHIEV_C_" + v.ToString(), 0);
            currv++;
            pan.PlayerPrefs.SetInt("ACHIEV_C_" + v.ToString(), currv);

            var limit = GetAchievLimit(v);
            MadMulletCopTM.instance.FlagPrefsChange();
            if (currv >= limit)
            {
                CallAchievUnlock("ACHIEV_" + v.ToString());
            }
        }
        else
        {
            CallAchievUnlock("ACHIEV_" + v.ToString());
        }
    }

    /// <summary>
    /// Re-sends an unlock to PlatformManager only for an achievement already stored as unlocked in
    /// the prefs; it never sets that flag itself.
    /// </summary>
    public static void TestForAchievUnlock(int achievIndex)
    {
        var achid = "ACHIEV_" + achievIndex.ToString();
        Debug.Log("test achiev " + achid);
        if (pan.PlayerPrefs.GetInt(achid, 0) != 0)
        {
            PlatformManager.UnlockAchievement(achid, 100f);
        }
    }

    /// <summary>
    /// Calls CallAchievUnlock for every counted achievement whose stored counter is at or above its
    /// limit.
    /// </summary>
    public void TestCountAchievs()
    {
        for (int i = 0; i < countAchievs.Length; i++)
        {
            var currv = pan.PlayerPrefs.GetInt("ACHIEV_C_" + countAchievs[i].ToString(), 0);
            var limit = GetAchievLimit(countAchievs[i]);

            if (currv >= limit)
            {
                CallAchievUnlock("ACHIEV_" + countAchievs[i].ToString());
            }
        }
    }

    /// <summary>
    /// Stores the unlock flag under the id, then passes the id with progress 100 to
    /// PlatformManager; TestForAchievUnlock reads this same flag.
    /// </summary>
    public static void CallAchievUnlock(string achievID)
    {
        pan.PlayerPrefs.SetInt(achievID, 1);
        PlatformManager.UnlockAchievement(achievID, 100f);
    }

    /// <summary>
    /// Returns the limit paired with id, or -1 when id is not in countAchievs.
    /// </summary>
    private static int GetAchievLimit(int id)
    {
        for (int i = 0; i < countAchievs.Length; i++)
        {
            if (id == countAchievs[i])
            {
                return countAchievLimits[i];
            }
        }

        return -1;
    }

    internal static bool SniperIsUnlockable()
    {
        return i.sniperIsUnlockable;
    }

    /// <summary>
    /// This must list the same ids as countAchievs. An id accepted here but missing there would get
    /// limit -1, which any counter meets, so it would unlock on its first count.
    /// </summary>
    private static bool AchievIsCount(int v)
    {
        return v == 1 || v == 23 || v == 30 || v == 41;
    }
}
