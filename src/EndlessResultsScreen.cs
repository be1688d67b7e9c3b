/*
 * Computes and shows the end-of-run score for endless mode, records the best floor per mode,
 * grants mode-specific unlock prizes and uploads the score through a LeaderboardService.
 * InitUploadProcess fills the result texts and calls RegisterHighScores, which boots the service
 * and asks it to find the board. The find callback uploads, and the upload callback repeats the
 * cycle while uploadState stays above zero, so one run posts first to the daily board and then to
 * the plain board. AnimationFinished must run before ClickedOnRetry does anything; it opens at
 * most one prize window, and each retry click closes that window before the retry event fires.
 * Service callbacks are wired in Awake and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using pan;
using PortsShared.Leaderboard;
using TMPro;
using UnityEngine.UI;
using PlayerPrefs = pan.PlayerPrefs;

public class EndlessResultsScreen : MonoBehaviour
{
    /// <summary>
    /// Replaced by a fresh instance in Awake before its events are subscribed.
    /// </summary>
    private LeaderboardService _leaderboard   = new LeaderboardService();

    public TextMeshProUGUI preFloorText;
    public TextMeshProUGUI floorText;
    public TextMeshProUGUI floorTitleText;
    public TextMeshProUGUI preTimeText;
    public TextMeshProUGUI timeText;
    public Text[] finalScoreText;
    public TextMeshProUGUI userName;
    public GameObject newHiScoreObj;


    /// <summary>
    /// Assigned on each RegisterHighScores call, not in Awake.
    /// </summary>
    public static EndlessResultsScreen instance;

    float stagetime;
    float totaltime;
    float score; 

    public LeaderboardsWindow showOnUpload;

    public TamagochanAnimControl isOhMyGoshi;
    public GameObject prizeWindow;
    public GameObject prizeWindowRoulette;
    public GameObject prizeWindowSniper;
    public GameObject prizeWindowKickRush;

    /// <summary>
    /// Stays false until AnimationFinished has run, so ClickedOnRetry ignores clicks until then;
    /// InitUploadProcess clears it for the next run.
    /// </summary>
    bool isReadyToGo = false;
    int floor;

    /// <summary>
    /// Prefix of the PlayerPrefs key that holds the best floor per endless mode, with the mode
    /// index appended to it.
    /// </summary>
    public const string LAST_FLOOR_TAG = "LSTNF";

    /// <summary>
    /// Reads the stored best floor for mode index pp and returns whether that mode's prize should
    /// be announced now. Mode 2 needs floor 10, and every other mode needs the configured
    /// endlessFloorToGrantSneakers. For modes other than 2, the sneakers are unlocked even when
    /// already owned, but the result turns false then so the prize card is not shown twice. Mode 2
    /// returns true whenever its floor is reached. Any index other than 1, 2 or 3 grants sneakers 5
    /// and also flags achievement 51.
    /// </summary>
    public static bool YellowSneakersUnlocked(int pp)
    {
        int lastFloorReached = PlayerPrefs.GetInt(LAST_FLOOR_TAG + pp.ToString(), 0);
        Debug.Log("yellow sneakers check. CodePP: " + pp.ToString() + " floor retrieved: " + lastFloorReached.ToString());
        bool prizeUnlocked = ( lastFloorReached >= GameDataHelper.i.endlessFloorToGrantSneakers );
        if (pp == 2) { prizeUnlocked = (lastFloorReached >= 10); }   //DAILY RUN ALWAYS GRANTS SNIPER RIFLE

        if (prizeUnlocked)
        {
            if (pp == 1)
            {
                                                                    //if already unlocked, it shouldn't give the card again
                if (GameDataHelper.ShoeIsUnlocked(7))
                    prizeUnlocked = false;
                GameDataHelper.UnlockNewSneakers(7);
            }
            else if (pp == 2)                                       //DAILY RUN ALWAYS GRANTS SNIPER RIFLE
            {
                GameDataHelper.i.UnlockSniperRifle();
            }
            else if (pp == 3)
            {
                                                                    //if already unlocked, it shouldn't give the card again
                if (GameDataHelper.ShoeIsUnlocked(8))
                    prizeUnlocked = false;
                GameDataHelper.UnlockNewSneakers(8);
            }
            else
            {
                                                                    //if already unlocked, it shouldn't give the card again
                if (GameDataHelper.ShoeIsUnlocked(5))
                    prizeUnlocked = false;
                GameDataHelper.UnlockNewSneakers(5);
                GameDataHelper.FlagAchievCount(51);
            }
        }

        return prizeUnlocked;
    }



    /// <summary>
    /// Resets the prize, error and high-score displays, computes this run's score, fills the result
    /// texts and starts the upload. Does nothing when neither GameFlag nor MainPlayer has an
    /// instance.
    /// </summary>
    public void InitUploadProcess()
    {
        if (!GameFlag.instance && !MainPlayer.instance)
            return;

        if (errorWindow)
            errorWindow.SetActive(false);

        if (prizeWindow)
        {
            prizeWindow.SetActive(false);
        }
        if (prizeWindowSniper)
        {
            prizeWindowSniper.SetActive(false);
        }
        if (prizeWindowRoulette)
        {
            prizeWindowRoulette.SetActive(false);
        }
        if (prizeWindowKickRush)
        {
            prizeWindowKickRush.SetActive(false);
        }

        isReadyToGo = false;

        // With isOhMyGoshi assigned, the score is just that control's total time times 100, so
        // 12.5 s gives 1250, and no breakdown texts are filled.
        if (isOhMyGoshi)
        {
            totaltime = isOhMyGoshi.GetTotalTime();
            score = (totaltime * 100f);
            newHiScoreThisTime = false;
            if (newHiScoreObj)
                newHiScoreObj.SetActive(false);
            if (userName)
                userName.text = "";
            // Two uploads follow: the first goes to the daily board while uploadState is 2, the
            // second to the plain board once OnScoreUploadResult lowers it to 1.
            uploadState = 2;
            RegisterHighScores();
        }
        else
        {
            totaltime = PlayerDataHelper.instance.GetFullPlaytime(false);

            float finalMod = 1000f;
            floor = PlayerDataHelper.instance.lastSurvivedFloor;

            // In sniper-only mode the kill count replaces the floor everywhere below, including
            // the stored best and the 1000-per-unit base score.
            if (MadMulletCopTM.IsEndessSniperOnly())        //SnipeAssist
            {
                StringMap.ApplyText(floorTitleText, StringMap.getText("STATS_KILLS"));
                floor = BodyCounter.GetBodyCount();
                if (BodyCounter.instance.gameObject)
                    BodyCounter.instance.gameObject.SetActive(false);
            }
            else
                StringMap.ApplyText(floorTitleText, StringMap.getText("HUD_FLOOR"));

            score = floor * finalMod;

            // Saves the value only when it beats the stored best for this mode, so
            // YellowSneakersUnlocked later sees the best run, not the last one.
            if(PlayerPrefs.GetInt(LAST_FLOOR_TAG + MadMulletCopTM.GetEndlessModeIndex(), 0) < floor)
            {
                PlayerPrefs.SetInt(LAST_FLOOR_TAG + MadMulletCopTM.GetEndlessModeIndex(), floor);
                MadMulletCopTM.instance.FlagPrefsChange();
            }

            // minutes and seconds feed only the log line below.
            float residualtime = totaltime;
            int seconds = Mathf.FloorToInt(residualtime);
            int minutes = Mathf.FloorToInt(seconds / 60f);
            seconds -= (minutes*60);


            string timestring = HudPhone.FormatTimeWithHours666(totaltime);
            // The malus is the formatted time with its colons stripped and read as one number, so
            // a time shown as 12:34 subtracts 1234; for floor 5 that gives 5000 - 1234 = 3766.
            timestring = timestring.Replace(":", "");

            Debug.Log("minutes: " + minutes.ToString() + " seconds: " + seconds.ToString() + " timestring: " + timestring);

            int timeMalus = Mathf.FloorToInt(float.Parse(timestring));

            // The parsed value is made non-negative so the time can only lower the score.
            if (timeMalus < 0)
                timeMalus *= -1;

            score -= timeMalus;


            // Clamped at zero, so a long run on a low floor scores 0 rather than a negative value.
            if (score < 0f)
                score = 0f;

            score = Mathf.Round(score);


            Debug.Log("FinalScore: " + score.ToString() + " time: " + totaltime.ToString() + " floor: " + floor.ToString());


            if (preFloorText)
                preFloorText.text = floor.ToString() + "=";
            if (floorText)
                floorText.text = (finalMod * floor).ToString();

            if (preTimeText)
                preTimeText.text = HudPhone.FormatTimeWithHours666(totaltime) + "=";
            if (timeText)
                timeText.text = "-" + timeMalus.ToString() + "</color>";

            // Every element gets the same rounded final score.
            foreach(Text curText in finalScoreText)
            {
                curText.text = score.ToString();
            }

            newHiScoreThisTime = false;
            if (newHiScoreObj)
                newHiScoreObj.SetActive(false);
            if (userName)
                userName.text = "";
            uploadState = 2;
            Debug.Log("<color=cyan>score upload EndlessResultsScreen InitUploadProcess()</color>" + GetLeaderboardName());
            RegisterHighScores();
        }

    }

    /// <summary>
    /// Shows the error window and empties the leaderboard rows if that window is open;
    /// RetryOperation is the way back from here.
    /// </summary>
    private void ShowError()
    {
        if (errorWindow)
            errorWindow.SetActive(true);
        if ((leaderboardsWindow) && (leaderboardsWindow.gameObject.activeSelf))
            leaderboardsWindow.ClearRows();
    }
    
    /// <summary>
    /// Demo builds always use demoLeaderboard. Otherwise the root depends on the endless variant,
    /// with kick-only checked before sniper-only and roulette, and "_daily" is appended while
    /// uploadState is 2; a sniper run therefore posts to EndlessSniper_daily first and
    /// EndlessSniper second.
    /// </summary>
    string GetLeaderboardName()
    {
        if (GameDataHelper.IsDemo())
            return demoLeaderboard;

        string endlessRoot = leaderboardName;
        if(MadMulletCopTM.IsEndessKickOnly())           //EndlessKick
            endlessRoot = "EndlessKick";
        else if (MadMulletCopTM.IsEndessSniperOnly())   //SnipeAssist
            endlessRoot = "EndlessSniper";
        else if (MadMulletCopTM.IsEndessWeaponRoulette())   
            endlessRoot = "EndlessRoll";

        if (isOnDaily())
            return endlessRoot + "_daily";
        return endlessRoot;
    }

    /// <summary>
    /// Tied only to uploadState, not to any daily-run setting; it is true during the first of the
    /// two uploads.
    /// </summary>
    bool isOnDaily()
    {
        return uploadState == 2;
    }

    /// <summary>
    /// Needs the platform to be ready; otherwise only the error window appears. Finding the board
    /// is asynchronous, and OnLeaderboardFind performs the actual upload.
    /// </summary>
    internal void RegisterHighScores()
    {
        instance = this;
        if (PlatformManager.PlatformIsReady())
        {
            Boot();

            if (userName)
                userName.text = PlatformManager.GetUsername();

            var leaderboard = GetLeaderboardName();
            FindLeaderboard(leaderboard);
            Debug.Log("score upload start to: " + leaderboard + " stage: " + uploadState);
        }
        else
        {
            ShowError();
        }
    }

    /// <summary>
    /// Runs setup at most once. An early return while the platform is not ready leaves booted
    /// false, so a later call can try again. The entry count of 7 matches the -3..+3 range
    /// DownloadScores asks for.
    /// </summary>
    internal void Boot()
    {
        if (booted) return;
        if (!PlatformManager.PlatformIsReady())
        {
            ShowError();
            return;
        }
        Debug.Log("EndlessResults Boot");
        booted = true;
        m_nLeaderboardEntries = 7;

        _leaderboard.Setup(m_nLeaderboardEntries);
    }


    // Load up the players in the 3 ranks around you
    public bool DownloadScores(LeaderboardsWindow leaderboardsWindow, LeaderboardRequestType settings = LeaderboardRequestType.k_ELeaderboardDataRequestGlobal)
    {
        // Returns false without requesting when no board is set up or a download is still pending.
        // Otherwise the window is kept for OnDownloadScore, which clears downloading when the
        // reply arrives.
        if (!_leaderboard.HasLeaderboard)
        {
            return false;
        }

        if (downloading)
            return false;


        leaderboardsWindow.SetDownloading(settings); 
        
        this.leaderboardsWindow = leaderboardsWindow;
        // Requests ranks from 3 above to 3 below the player, seven rows in all.
        _leaderboard.RequestEntries(
            settings,
  -3, 3
        );

        downloading = true;
        return true;
    }

    /// <summary>
    /// Ignored until AnimationFinished has run. Each click closes at most one open prize window,
    /// checked in the order roulette, sniper, kick rush and then the generic one. Only a click with
    /// no prize window open fires onRetryStandard.
    /// </summary>
    public void ClickedOnRetry()
    {
        if (!isReadyToGo)
            return;

        if (prizeWindowRoulette && prizeWindowRoulette.activeSelf)
        {
            prizeWindowRoulette.SetActive(false);
            return;
        }
        if (prizeWindowSniper && prizeWindowSniper.activeSelf)
        {
            prizeWindowSniper.SetActive(false);
            return;
        }
        if (prizeWindowKickRush && prizeWindowKickRush.activeSelf)
        {
            prizeWindowKickRush.SetActive(false);
            return;
        }
        if (prizeWindow && prizeWindow.activeSelf)
        {
            prizeWindow.SetActive(false);
            return;
        }


        onRetryStandard.Invoke();

    }

    internal void RetryButtonIsShowing()
    {
    }

    /// <summary>
    /// Its logic runs once per run because of isReadyToGo. When the current mode's prize is due it
    /// opens the matching window, and the sniper window also needs SniperIsUnlockable. prizeOn is
    /// set even when no window is assigned.
    /// </summary>
    public void AnimationFinished()
    {
        if (isReadyToGo)
            return;

        bool prizeOn = false;
                                                                                                    //SnipeAssist
        if (YellowSneakersUnlocked(MadMulletCopTM.GetEndlessModeIndex()))
        {
            if (MadMulletCopTM.IsEndessSniperOnly())
            {
                if ((prizeWindowSniper) && (GameDataHelper.SniperIsUnlockable()))
                {
                    prizeWindowSniper.SetActive(true);
                }
            }
            else if (MadMulletCopTM.IsEndessWeaponRoulette())
            {
                if (prizeWindowRoulette)
                {
                    prizeWindowRoulette.SetActive(true);
                }
            }
            else if (MadMulletCopTM.IsEndessKickOnly())
            {
                if (prizeWindowKickRush)
                {
                    prizeWindowKickRush.SetActive(true);
                }
            }
            else if (prizeWindow)
            {
                prizeWindow.SetActive(true);
            }

            prizeOn = true;
        }

        // In the ultimate endless game with no prize shown, the retry fires at once instead of
        // waiting for a click.
        if((MadMulletCopTM.IsUltimateEndlessGame()) && (!prizeOn))
        {

            isReadyToGo = true;
            ClickedOnRetry();
            return;
        }      

         isReadyToGo = true;

    }

    /// <summary>
    /// downloading is cleared on failure too, so DownloadScores can be called again; a failed reply
    /// leaves the existing rows untouched.
    /// </summary>
    private void OnDownloadScore(bool success, List<LBoardsData> data)
    {
        downloading = false;
        if (success)
        {
            Debug.Log("-=Scores downloaded=-");

            leaderboardsWindow.ClearRows();

            for (int i = 0; i < data.Count; i++)
            {
                leaderboardsWindow.FillRow(i, data[i]);
            }

            leaderboardsWindow.SetDownloadComplete();
        }
    }

    internal bool InitComplete()
	{
		return _leaderboard.HasLeaderboard;
	}

    /// <summary>
    /// Recovery path after ShowError. It retries whichever step had not succeeded: the upload if
    /// the board was found, otherwise the search. It then hides the error window.
    /// </summary>
    public void RetryOperation()
    {
        Boot();
        if (leaderboardFound)
            UploadScore();
        else
            FindLeaderboard(GetLeaderboardName());
        if(errorWindow)
            errorWindow.SetActive(false);
    }

    /// <summary>
    /// Once set it stays true until the next InitUploadProcess, so a high score reported by the
    /// daily upload still counts after the plain upload.
    /// </summary>
    bool newHiScoreThisTime = false;

    /// <summary>
    /// On failure only the error shows and uploadState is left unchanged, so RetryOperation repeats
    /// the same upload.
    /// </summary>
    private void OnScoreUploadResult(bool success, bool highScoreChanged)
    {
        if (!success)
        {
            ShowError();
            return;
        }

        if (!newHiScoreThisTime)
            newHiScoreThisTime = highScoreChanged;

        // The banner is skipped during the daily upload and can appear after the second one.
        if ((newHiScoreThisTime) && (!isOnDaily()) && (newHiScoreObj))
            newHiScoreObj.SetActive(true);

        if (showOnUpload)
        {
            gameObject.SetActive(false);
            showOnUpload.gameObject.SetActive(true);
        }

        // Each successful upload lowers the counter, so starting from 2 exactly two uploads are
        // made before the cycle stops.
        uploadState--;
        if (uploadState > 0)
            RegisterHighScores();
    }

    bool booted = false;

    int m_nLeaderboardEntries;

    private LeaderboardsWindow leaderboardsWindow;


    bool downloading;

    /// <summary>
    /// True after a new high score this run, or always when the game data asks for it.
    /// </summary>
    internal bool ShowLeaderboards()
    {
        return ((newHiScoreThisTime) || (GameDataHelper.i.alwaysShowsLeaderboardOnEndless));
    }

















    #region Leaderboard Logic
    /// <summary>
    /// Board used in demo builds whatever the endless mode.
    /// </summary>
    public const string demoLeaderboard = "ohmygoshy";
    public string leaderboardName = "EndlessLeaderboards";

    #region FindLeaderboard

    public void FindLeaderboard(string name)
    {
        Debug.Log("try to find leaderboard: " + name);
        _leaderboard.FindLeaderboard(name);        
    }

    /// <summary>
    /// Marks the board as found so RetryOperation skips the search next time. The upload only
    /// starts when MadMulletCopTM reports a game mode.
    /// </summary>
    private void OnLeaderboardFind(bool success)
    {
        if (!success)
        {
            Debug.Log("Leaderboard not found");
            ShowError();
            return;

        }

        leaderboardFound = true;
        if (MadMulletCopTM.instance.OnGameMode())
            UploadScore();
    }
    #endregion



    #region UploadScore
    /// <summary>
    /// Rounds the stored float score to the nearest int and returns false without uploading when
    /// the service has no board yet; the result arrives later in OnScoreUploadResult.
    /// </summary>
    public bool UploadScore()
    {

        var score = Mathf.RoundToInt(this.score);
        if (!_leaderboard.HasLeaderboard)
        {
            return false;
        }

        _leaderboard.UploadScore(score);

        return true;
    }


    #endregion

    /// <summary>
    /// Builds a fresh service and hooks the three callbacks the upload flow depends on; OnDestroy
    /// removes the same handlers.
    /// </summary>
    void Awake()
    {
        _leaderboard = new LeaderboardService();
        _leaderboard.OnDownloadLeaderboardEvent += OnDownloadScore;
        _leaderboard.ScoreUploadEvent += OnScoreUploadResult;
        _leaderboard.OnLeaderboardFindEvent += OnLeaderboardFind;
    }

    bool leaderboardFound = false;
    #endregion


    private void OnDestroy()
    {
        _leaderboard.OnDownloadLeaderboardEvent -= OnDownloadScore;
        _leaderboard.ScoreUploadEvent -= OnScoreUploadResult;
        _leaderboard.OnLeaderboardFindEvent -= OnLeaderboardFind;
    }

    /// <summary>
    /// Set to 2 at the start of each upload sequence and lowered after each successful upload; it
    /// also serves as the daily flag in isOnDaily.
    /// </summary>
    private int uploadState;

    public GameObject errorWindow;
    public UnityEvent onRetryStandard;
}
