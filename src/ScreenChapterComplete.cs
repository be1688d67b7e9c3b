/*
 * Runs the end-of-chapter screen. On enable it resets its popups and fills the time and stats
 * panels. It then either shows the permadeath or speedrun score panel, or starts music and resets
 * chapter play time. Button callbacks step through prize windows and the stats OK button to
 * CheckIfAllPermsCollected. That method routes to demo-end popups, the perk animation or straight
 * to the chapter end.
 */
using UnityEngine;

public class ScreenChapterComplete : MonoBehaviour
{
    public GameObject permanentUpgradeWindow;
    public PermanentModifiersWindow permsWindow;

    public GameObject sharewareWindow;
    
    public GameObject permadeathDemoScore;
    Animator a;
    public ChapterTotalTime ctotalTime;
    public ScreenStats screenStats;
    CanvasGroup cv;

    public GameObject bgMusic;
    public GameObject statsOkButton;

    public GameObject prizeWindowSniper;
    public GameObject prizeWindowGold;
    public GameObject prizeWindowPlatinum;

    public GameObject[] demoEndPopups;
    
    void Awake()
    {
        a = GetComponent<Animator>();
        if (a)
        {
            // Animator values reset to defaults when the screen is disabled, so each showing
            // starts from the initial pose.
            a.writeDefaultValuesOnDisable = true;
        }

        cv = GetComponent<CanvasGroup>();
    }

    void OnEnable()
    {
        CloseSniperWindow();

        float fullPlaytime = PlayerDataHelper.instance.GetFullPlaytime(false);

        // Panels are filled only on the normal path; the permadeath or speedrun end shows its own
        // score panel instead.
        if (!PermadeathEndCondition())
        {
            ctotalTime.FillData(fullPlaytime);
            screenStats.FillData(fullPlaytime);
        }

        statsOkButton.SetActive(false);
        permanentUpgradeWindow.SetActive(false);
        if (sharewareWindow)
        {
            sharewareWindow.SetActive(false);
        }

        if (permadeathDemoScore)
        {
            permadeathDemoScore.SetActive(false);
        }

        permsWindow.InitGeneral();

        if (PermadeathEndCondition())
        {
            ShowPermadeathNonDemoEnd();
        }
        else
        {
            // Music is skipped when the HUD asked for silence; the flag is cleared below on both
            // paths, so it lasts one showing.
            bgMusic.gameObject.SetActive(!InGameHud.instance.chapterCompleteSilence);
            PlayerDataHelper.instance.ResetPlayTime(false);
        }
        InGameHud.instance.chapterCompleteSilence = false;
        if (MainPlayer.instance)
        {
            MainPlayer.instance.ChapterCompleteScreenEntered();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Blocks button input while the game is paused.
        cv.interactable = !MadMulletCopTM.IsGamePaused();
    }


    public void ChapterCompleteStatsDisplayed()
    {
        statsOkButton.SetActive(true);
    }

    public void ShowSniperWindow()
    {
        prizeWindowSniper.SetActive(true);
    }

    public void ShowGoldWindow()
    {
        prizeWindowGold.SetActive(true);
    }

    public void ShowPlatinumWindow()
    {
        prizeWindowPlatinum.SetActive(true);
    }

    public void CloseSniperWindow()
    {
        prizeWindowSniper.SetActive(false);
    }

    /// <summary>
    /// Each click closes only the first open prize window, in the order sniper, gold, platinum;
    /// once none are open it hides the OK button and runs the perk check.
    /// </summary>
    public void ClickedStatsCheck()
    {
        if (prizeWindowSniper.activeSelf)
        {
            CloseSniperWindow();
        }
        else if (prizeWindowGold.activeSelf)
        {
            prizeWindowGold.SetActive(false);
        }
        else if (prizeWindowPlatinum.activeSelf)
        {
            prizeWindowPlatinum.SetActive(false);
        }
        else
        {
            statsOkButton.SetActive(false);
            CheckIfAllPermsCollected();
        }
    }

    /// <summary>
    /// Shows popup c and hides all others; does nothing outside the demo.
    /// </summary>
    private void ShowDemoEndPopup(int c)
    {
        if (!GameDataHelper.IsDemo()) return;
        Debug.Log("show demo end popup c: " + c);
        for (var i = 0; i < demoEndPopups.Length; i++)
        {
            demoEndPopups[i].SetActive(i == c && GameDataHelper.IsDemo());
        }
    }

    bool PermadeathEndCondition()
    {
        // True only from chapter index 9 onward in permadeath or speedrun mode; e.g. chapter 8 in
        // permadeath gives false.
        var ret = (MadMulletCopTM.instance.IsPermadeathGame() || SpeedrunTimerSys.OnSpeedrunMode());

        if (MMC.GetCurrentChapterIndex() < 9)
        {
            return false;
        }

        return ret;
    }

    void ShowPermadeathNonDemoEnd()
    {
        PlayerDataHelper.instance.RecordLevelTime(MainPlayer.instance.totalStageTime, true);
        permadeathDemoScore.SetActive(true);
        a.SetTrigger("SetNada");
    }


    public void DemoPermaLeaderboardsOk()
    {
        sharewareWindow.SetActive(true);
        ShowDemoEndPopup(0);
    }

    public void CheckIfAllPermsCollected()
    {
        var allPermsCollected = permsWindow.AllPermsCollectedQuestion();

        Debug.Log("check all perms call. All collected: " + allPermsCollected);

        // Demo or permadeath/speedrun ends take priority over perks: Hard unlocks permadeath and
        // shows popup 1, Permadeath shows the score panel, any other difficulty shows popup 0.
        if (GameDataHelper.i.IsDemoEndCondition() || PermadeathEndCondition())
        {
            Debug.Log("demo end condition again");
            if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Hard)
            {
                MadMulletCopTM.UnlockPermadeath();
                sharewareWindow.SetActive(true);
                ShowDemoEndPopup(1);
            }
            else if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Permadeath)
            {
                ShowPermadeathNonDemoEnd();
            }
            else
            {
                sharewareWindow.SetActive(true);
                ShowDemoEndPopup(0);
            }
        }
        else if (allPermsCollected)
        {
            Debug.Log("all perms collected of non valid");
            permsWindow.enabled = false;
            permsWindow.ProceedToEnd();
        }
        else
        {
            Debug.Log("show perms");
            permsWindow.enabled = true;
            a.SetTrigger("SetPerms");
        }
    }

    public void ClickedSharewareOkButton()
    {
        sharewareWindow.SetActive(false);
        MadMulletCopTM.instance.ReturnToMainMenu();
    }

    public void ClickedDemoScoreOkButton()
    {
        permadeathDemoScore.SetActive(false);
        // Non-permadeath runs that reach this panel continue into the ending instead of returning
        // to the menu.
        if (MadMulletCopTM.instance.IsPermadeathGame())
        {
            MadMulletCopTM.instance.ReturnToMainMenu();
        }
        else
        {
            SpeedrunTimerSys.instance.ShowTimer(false);
            SpeedrunTimerSys.instance.SetFixedLevels(false);
            End7Helper.LoadEnlessGameEndver();
            InGameHud.instance.cutsceneSys.ResetGeneral();
        }
    }
}
