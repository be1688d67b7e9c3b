/*
 * Drives a leaderboard panel that turns a numeric mode into a board name, looks that board up
 * through a LeaderboardService, and then either uploads a score or downloads entries into
 * on-screen rows. Control is driven by callbacks. FindLeaderboard marks the panel busy, and the
 * service answers through OnLeaderboardFind, OnScoreUploadResult and OnDownloadScore, each of
 * which starts the next request. uploadOrderState counts the uploads still pending, so one call
 * can post to the daily board, then to the standard board, and then show scores. isBusy blocks
 * mode and filter changes until the current request returns.
 */
using PortsShared.Leaderboard;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine.UI;
using UnityEngine;
using System;
using pan;

public class LeaderboardsWindowV2 : MonoBehaviour
{
    public GameObject[] buttonMarks;
    public GameObject[] mainButtons;
    public Text textTitle;
    public Text textScore;
    public GameObject dailyButton;
    /// <summary>
    /// Set once the service is created and subscribed. Awake checks it so its body runs only once,
    /// even though SelectMode and UploadStrictScore call Awake directly.
    /// </summary>
    private bool booted;
    private LeaderboardService _leaderboard;
    public LeaderboardsRow[] rows;
    public GameObject errorWindow;
    public GameObject loadingWindow;
    /// <summary>
    /// Emptied by ClearRows. OnDownloadScore works on its own parameter of the same name, not on
    /// this list.
    /// </summary>
    private List<LBoardsData> data = new List<LBoardsData>();
    /// <summary>
    /// The number of rows OnDownloadScore tries to fill, and the count passed to the service's
    /// Setup.
    /// </summary>
    public int m_nLeaderboardEntries = 9;
    /// <summary>
    /// Chooses the board name in ShowLeaderboardType. Modes 0, 2, 3, 4 and 5 are fixed names, 1
    /// switches between speedrun and permadeath, and 66 takes currentLeaderboardHC.
    /// </summary>
    public int currentLeaderboardMode;
    public string currentLeaderboardHC = "";
    private string currentLeaderboardName = "";
    /// <summary>
    /// 0 is global, 1 is friends (see DownloadScoresIndep), and 2 is daily, which appends "_daily"
    /// to the board name.
    /// </summary>
    public int currentLeaderboardType;
    /// <summary>
    /// The number of uploads still owed. 2 posts to the daily board and then the standard one, 1
    /// posts once, and 0 only downloads; OnScoreUploadResult counts it down.
    /// </summary>
    private int uploadOrderState;
    public bool uploadscoreOnEnable;
    public Text leaderboardTypeTitle;
    public bool isMainMenuVer;
    public GameObject[] navButtons;
    public BaseButton buttonOk;
    public bool strictMode;
    public GameObject sniperModeButton;
    private float strictScore;
    private string strictLeaderboardName;
    private bool isBusy;
    private bool leaderboardFound;
    /// <summary>
    /// When set, the next download after a find asks for entries around the player instead of the
    /// top of the board. OnLeaderboardFind clears it after one use.
    /// </summary>
    private bool showAroundUserFirst;
    /// <summary>
    /// Allows one fallback: if an around-player download holds no entry for the player,
    /// OnDownloadScore retries with the global top list.
    /// </summary>
    private bool showAroundUserAttempt;
    private bool continueButtonAvailable;

    public GameObject continueButton;
    public FMODUnity.EventReference buttonClick;
    public bool rowsUsesPreviousRefPositions;

    /// <summary>
    /// If the platform is not ready, the error window shows and the service stays null.
    /// FindLeaderboard then does nothing, and because booted is still false, the next call to Awake
    /// tries again.
    /// </summary>
    private void Awake() {
        if (booted) return;
        ClearRows();

        bool platIsReady = PlatformManager.PlatformIsReady();

        if (!platIsReady) {
            ShowError(-1);
            return;
        }

        Debug.Log("EndlessResults Boot");
        _leaderboard = new LeaderboardService();

        // OnDestroy removes these same three handlers.
        _leaderboard.OnDownloadLeaderboardEvent += OnDownloadScore;
        _leaderboard.ScoreUploadEvent += OnScoreUploadResult;
        _leaderboard.OnLeaderboardFindEvent += OnLeaderboardFind;

        booted = true;

        _leaderboard.Setup(m_nLeaderboardEntries);
    }

    private void Update() {
        if (Application.isEditor) {
            bool downArrow = Input.GetKeyDown(KeyCode.Space);
        }
    }
    private void OnEnable() {
        if (errorWindow) {
            errorWindow.SetActive(false);
        }

        #region DEMO MENU ADJUST
        // Demo builds keep only the main button at index 1 and force mode 1.
        if (GameDataHelper.IsDemo()) {
            for (int i = 0; i < mainButtons.Length; i++) {
                if (i != 1) mainButtons[i].SetActive(false);
            }

            currentLeaderboardMode = 1;
        }
        #endregion
        if (uploadscoreOnEnable) {
            ClearLeaderboardTitle();
        }
        // Strict mode leaves board choice to UploadStrictScore, so the mode selection below is
        // skipped.
        if (strictMode) {
            return;
        }

        showAroundUserFirst = true;
        showAroundUserAttempt = true;
        if (uploadscoreOnEnable) {
            uploadOrderState = 2;
        }
        // Outside the main menu, any mode other than 1 or 2 is replaced by the one matching the
        // endless variant just played: kick-only gives 4, sniper-only 5, weapon roulette 3, and
        // anything else 0.
        if (!isMainMenuVer && currentLeaderboardMode != 1 && currentLeaderboardMode != 2) {
            if (MadMulletCopTM.IsEndessKickOnly()) {
                currentLeaderboardMode = 4;
            } else if (MadMulletCopTM.IsEndessSniperOnly()) {
                currentLeaderboardMode = 5;
            } else {
                if (MadMulletCopTM.IsEndessWeaponRoulette()) {
                    currentLeaderboardMode = 3;
                } else {
                    currentLeaderboardMode = 0;
                }
            }
        }
        // A board chosen by name (mode 66) does not carry over into a new enable; it falls back to
        // the endless board.
        if (currentLeaderboardMode == 66) currentLeaderboardMode = 0;

        SelectMode(currentLeaderboardMode);

        foreach (var b in navButtons) {
            if (b) b.SetActive(isMainMenuVer);
        }

        if (isMainMenuVer) {
            if (sniperModeButton) sniperModeButton.SetActive(GameDataHelper.i.SniperEndlessIsUnlocked());

            if (buttonOk) buttonOk.gamepadButton = BaseButton.ButtonGamepadToggle.cancel;
        }
    }

    /// <summary>
    /// With the state at 2, the first lookup targets the daily board and a second upload follows to
    /// the standard board.
    /// </summary>
    public void UploadScore(int mode) {
        uploadOrderState = 2;


        SelectMode(mode);
    }

    bool UploadingDaily() {
        return uploadOrderState == 2;
    }

    public void ShowSpeedrunLeaderboard() {
        SelectMode("speedrun");
    }

    /// <summary>
    /// Stores the name and routes through mode 66, which ShowLeaderboardType resolves to exactly
    /// this name.
    /// </summary>
    public void SelectMode(string leaderboardNameHC) {
        currentLeaderboardHC = leaderboardNameHC;
        Debug.Log("strict: " + leaderboardNameHC);
        SelectMode(66);
    }



    /// <summary>
    /// Daily versions exist except for name-chosen boards and any name containing "speedrun". The
    /// check reads the name from the most recent lookup.
    /// </summary>
    bool DailyIsAvailable() {
        return currentLeaderboardMode != 66 && !currentLeaderboardName.Contains("speedrun");
    }

    /// <summary>
    /// Calls Awake first so the service exists even if this runs before Unity's own Awake. The call
    /// is ignored while a request is still running.
    /// </summary>
    public void SelectMode(int newMode) {
        Awake();
        if (IsBusy()) {
            return;
        }

        ClearLeaderboardTitle();

        showAroundUserFirst = true;
        showAroundUserAttempt = true;

        this.currentLeaderboardMode = newMode;

        // If two uploads are pending, the first lookup is the daily board; with one pending it is
        // the global board.
        if (uploadOrderState > 0) {
            ShowLeaderboardType(UploadingDaily() ? 2 : 0);
        } else {
            ShowLeaderboardType(0);
        }

        ShowLeaderboardTitle();


        if (dailyButton) dailyButton.SetActive(DailyIsAvailable());
    }

    private void ClearLeaderboardTitle() {
        if (textTitle) {
            textTitle.text = "";
            textScore.text = "";
        }

        for (int i = 0; i < mainButtons.Length; i++) {
            if (mainButtons[i]) {
                mainButtons[i].SetActive(false);
            }
        }
    }


    private void ShowLeaderboardTitle() {
        Debug.Log("ShowLeaderboard title: " + currentLeaderboardName + " mode " + currentLeaderboardMode);
        if (textTitle) {
            textTitle.text = "";
            textScore.text = "";
        }


        // The main button whose index equals the mode is the one shown. Speedrun boards use -1, so
        // no main button shows for them.
        int index = currentLeaderboardMode;
        bool isSpeedRun = false;
        if (currentLeaderboardName.Contains("speedrun")) {
            index = -1;
            isSpeedRun = true;
        };

        for (int i = 0; i < mainButtons.Length; i++) {
            if (mainButtons[i]) {
                mainButtons[i].SetActive(i == index);
            }
        }

        Debug.Log("ShowLeaderboard title lt: " + isSpeedRun.ToString() + " index "+ index);

        if (textTitle && isSpeedRun) {
            if (currentLeaderboardName.Contains("speedrun")) {
                textTitle.text = StringMap.getText("BTN_SPEEDRUN");
                textScore.text = StringMap.getText("STD_JST_TIME");
            }
        } else

        if (currentLeaderboardName.Contains("Chapter")) {
            string clean = currentLeaderboardName.Replace("Chapter", "");
            string[] parts = clean.Split('_');

            Debug.Log("ShowLeaderboard l: " + clean.Length.ToString() + " c: " + clean.ToString() + " pts: " + parts.Length);

            if (parts.Length == 2) {
                // int.Parse throws if either part is not an integer.
                int chaps = int.Parse(parts[0]) + 1;
                int levelMode = int.Parse(parts[1]);

                clean = StringMap.getText("ID_CHAPTER_TITLE_" + chaps) + " - " + MadMulletCopTM.GetDifficultTitle(levelMode);

                textTitle.text = clean;
                textScore.text = StringMap.getText("STD_JST_TIME");
            }
        }
    }


    /// <summary>
    /// Cycles the board type through 0..cap in either direction; cap is 1 when daily is
    /// unavailable. Going next from 2 wraps to 0, and going previous from 0 goes to 2 (or to 1).
    /// Switching by hand turns off both the around-player first view and its fallback.
    /// </summary>
    public void SwapLeaderboardFilter(bool next) {
        int cap = 2;

        if (!DailyIsAvailable()) {
            cap = 1;
        }

        if (next) {
            currentLeaderboardType++;
            if (currentLeaderboardType > cap) {
                currentLeaderboardType = 0;
            }
        } else {
            currentLeaderboardType--;
            if (currentLeaderboardType < 0) {
                currentLeaderboardType = cap;
            }
        }
        showAroundUserFirst = false;
        showAroundUserAttempt = false;
        ShowLeaderboardType(this.currentLeaderboardType);
    }

    /// <summary>
    /// Resolves the board name from the mode and type, then starts the lookup. A mode with no
    /// matching branch keeps the previous name.
    /// </summary>
    public void ShowLeaderboardType(int leadType) {
        if (IsBusy()) {
            return;
        }

        this.currentLeaderboardType = leadType;

        if (currentLeaderboardMode == 0) currentLeaderboardName = "EndlessLeaderboards";

        if (currentLeaderboardMode == 1) {
            // Mode 1 means the speedrun board during a normal in-game run, and the permadeath
            // board otherwise.
            if (MadMulletCopTM.instance.OnGameMode() && !MadMulletCopTM.instance.IsPermadeathGame()) {
                currentLeaderboardName = "speedrun";
            } else {
                currentLeaderboardName = "permadeath";
            }
        }
        ;

        if (currentLeaderboardMode == 2) currentLeaderboardName = "ohmygoshy";

        if (currentLeaderboardMode == 3) currentLeaderboardName = "EndlessRoll";

        if (currentLeaderboardMode == 4) currentLeaderboardName = "EndlessKick";

        if (currentLeaderboardMode == 5) currentLeaderboardName = "EndlessSniper";

        if (currentLeaderboardMode == 66) {
            currentLeaderboardName = currentLeaderboardHC;
        }

        // If a daily upload is pending but this board has no daily version, one upload is dropped
        // (the state becomes 1) and the standard board is used instead.
        if (leadType == 2 && UploadingDaily() && !DailyIsAvailable()) {
            uploadOrderState = 1;
            leadType = 0;
            this.currentLeaderboardType = 0;
        }

        if (leadType == 2) {
            currentLeaderboardName += "_daily";
        }

        FindLeaderboard(currentLeaderboardName);
    }

    /// <summary>
    /// Posts one score to a named board. State 1 means a single upload, after which
    /// OnScoreUploadResult downloads entries around the player; type 1 makes that download a
    /// friends list. The stored score is used only when strictMode is on.
    /// </summary>
    public void UploadStrictScore(string leaderboardname, float score) {
        Awake();

        strictScore = score;
        Debug.Log("Strict Score to upload: " + score.ToString());
        strictLeaderboardName = leaderboardname;
        currentLeaderboardName = strictLeaderboardName;
        currentLeaderboardType = 1;
        uploadOrderState = 1;

        FindLeaderboard(strictLeaderboardName);
    }


    /// <summary>
    /// Endless boards show raw scores; OnDownloadScore treats every other board as times.
    /// </summary>
    bool IsEndless() {
        return currentLeaderboardMode == 0 || currentLeaderboardMode == 3 || currentLeaderboardMode == 4 ||
               currentLeaderboardMode == 5;
    }

    bool IsBusy() {
        return isBusy;
    }

    /// <summary>
    /// Rows are hidden, not destroyed, so FillRow can reuse or replace them.
    /// </summary>
    internal void ClearRows() {
        foreach (var r in rows) {
            r.gameObject.SetActive(false);
        }

        data.Clear();
    }

    /// <summary>
    /// Also ends loading, which releases the busy lock.
    /// </summary>
    private void ShowError(int v = -1) {
        if (errorWindow) {
            errorWindow.SetActive(true);
        }


        ClearRows();
        SetLoading(false);
    }


    /// <summary>
    /// The loading state is also the busy lock checked by SelectMode and ShowLeaderboardType.
    /// Entering it hides the current rows.
    /// </summary>
    private void SetLoading(bool loadin) {
        if (loadingWindow) {
            loadingWindow.SetActive(loadin);
        }

        isBusy = loadin;
        if (loadin) {
            ClearRows();
        }
    }

    public void FindLeaderboard(string name) {
        if (_leaderboard == null) return;
        SetLoading(true);
        _leaderboard.FindLeaderboard(name);
    }

    /// <summary>
    /// When uploads are pending, a found board leads to an upload; otherwise it leads to a
    /// download, which is around the player only on the first download after SelectMode or
    /// OnEnable.
    /// </summary>
    private void OnLeaderboardFind(bool success) {
        if (!success) {
            Debug.Log("Leaderboard not found");

            ShowError(1);

            return;
        }

        leaderboardFound = true;

        if (uploadOrderState > 0) {
            UploadFullCampaignScore();
        } else {
            DownloadScoresIndep(showAroundUserFirst);
            // Cleared only after the call, because SetDownloading reads it to colour the selected
            // mark.
            showAroundUserFirst = false;
        }
    }

    bool UploadScoreCondition() {
        return false;
    }

    public void SetDownloading() {
        ShowButtonMarks(this.currentLeaderboardType);
        SetLoading(true);
    }

    /// <summary>
    /// The selected mark is gray while the around-player view loads and yellow otherwise; all
    /// others are black. Marks without an Image are instead shown only when selected.
    /// </summary>
    void ShowButtonMarks(int index = 0) {
        Debug.Log("ShowButtonMark: " + index + " showAroundUserFirst: " + showAroundUserFirst);


        for (int i = 0; i < buttonMarks.Length; i++) {
            if (buttonMarks[i]) {
                Color markColour = Color.black;
                bool sIndex = i == index;
                bool notShowAroundUserFirst = !showAroundUserFirst;

                if (sIndex) {
                    markColour = Color.gray;
                }

                if (sIndex && notShowAroundUserFirst) {
                    markColour = Color.yellow;
                }

                var img = buttonMarks[i].GetComponent<Image>();

                if (img) {
                    img.color = markColour;
                } else {
                    buttonMarks[i].SetActive(sIndex);
                }
            }
        }
    }

    internal void ShowContinueButton() {
        Debug.Log("=====SHOW CONTINUE button!");
        if (!continueButton) {
            return;
        }

        continueButton.SetActive(true);

        continueButtonAvailable = true;
    }

    /// <summary>
    /// Runs once for each ShowContinueButton. It plays the click, shows retry text, hides the
    /// button, triggers the retry blink, and calls LatePlayerAwake by name after 0.125 seconds.
    /// </summary>
    public void ContinueButtonPressed() {
        if (!continueButtonAvailable) {
            return;
        }

        Debug.Log("====== Clicou continue button do leaderboards. ");

        AudioManager.instance.PlayAudio(buttonClick);

        Debug.Log("=====clicou em encerrar hint");
        StreamerScreen.instance.ShowRetryText();

        if (continueButton) {
            continueButton.SetActive(false);
        }

        ScreenBlinker.BlinkRetryGame();

        continueButtonAvailable = false;

        Invoke("LatePlayerAwake", 0.125f);
    }

    /// <summary>
    /// A global request asks for ranks 1 to 10, and an around-player request for 5 above to 5 below
    /// the player. Type 1 switches to friends but keeps whichever range was chosen. Without a found
    /// board it returns false and leaves the loading state unchanged.
    /// </summary>
    public bool DownloadScoresIndep(bool showAroundUser = false) {
        LeaderboardRequestType type = LeaderboardRequestType.k_ELeaderboardDataRequestGlobal;
        int start = 1;
        int end = 10;

        if (showAroundUser) {
            type = LeaderboardRequestType.k_ELeaderboardDataRequestGlobalAroundUser;
            start = -5;
            end = 5;
        }

        if (currentLeaderboardType == 1) {
            type = LeaderboardRequestType.k_ELeaderboardDataRequestFriends;
        }

        if (errorWindow) {
            errorWindow.SetActive(false);
        }

        if (!_leaderboard.HasLeaderboard) {
            return false;
        }

        SetDownloading();

        Debug.Log("downloading aroundUser: " + showAroundUser);
        Debug.Log("downloading " + type.ToString() + " aroundUser: " + showAroundUser.ToString());
        _leaderboard.RequestEntries(type, start, end);
        return true;
    }

    private void OnDownloadScore(bool success, List<LBoardsData> data)
    {
        Debug.Log("OnDownloadScore()");
        SetLoading(false);

        if (success) {
            ClearRows();
            int amP = 0;

            // Fills at most m_nLeaderboardEntries rows, also limited by the entries received and
            // the rows available. For example, with 9 wanted and 4 received, rows 0 to 3 are
            // filled.
            for (int i = 0; i < m_nLeaderboardEntries; i++) {
                bool timever = !IsEndless();

                // Strict boards always display as times.
                if (strictMode) timever = true;

                // can show data?
                if (i < data.Count && i < rows.Length) {
                    LBoardsData entry = data[i];

                    FillRow(i, entry, timever);

                    if (entry.isMainPlayer) amP++;

                }
            }

            // If the around-player attempt returned no entry flagged as the player, a global top
            // list is requested 0.125 seconds later through LateNotAU.
            if (showAroundUserAttempt && amP <= 0) {
                Invoke("LateNotAU", 0.125f);
            }
        } else {
            ShowError(2);
        }

        // Cleared on success and on failure, so the fallback happens at most once per attempt.
        showAroundUserAttempt = false;
    }

    public void LateNotAU() {
        Debug.Log("no scores around user - go global");
        DownloadScoresIndep(false);
    }

    /// <summary>
    /// The score starts as the full playtime. Strict mode replaces it with strictScore, and a
    /// speedrun board in a non-permadeath speedrun replaces it with the session time; the last
    /// matching rule wins.
    /// </summary>
    public bool UploadFullCampaignScore() {
        float finalScore;

        if (PlayerDataHelper.instance) {
            finalScore = PlayerDataHelper.instance.GetFullPlaytime(true);
            Debug.Log("full playtime: " + finalScore +
                      " playertime: " + MainPlayer.instance.totalStageTime);
        } else {
            finalScore = 666f;
        }

        // do different score
        if (strictMode) {
            finalScore = strictScore;
        }

        if (!MadMulletCopTM.instance.IsPermadeathGame() && SpeedrunTimerSys.OnSpeedrunMode() &&
            currentLeaderboardName.Contains("speedrun")) {
            finalScore = MainPlayer.GetGameSessionTime();
        }

        // Seconds become hundredths: 83.456 becomes 8346.
        int s = Mathf.RoundToInt(finalScore * 100);
        Debug.Log("Upload score! " +
                  "Playtime: " + finalScore + " to board " + currentLeaderboardName + " currentLeaderboard " +
                  _leaderboard.HasLeaderboard + " strictmode: " + strictMode + " score: " + s);

        if (!_leaderboard.HasLeaderboard) {
            return false;
        }

        _leaderboard.UploadScore(s); // times 100 for score fraction
        return true;
    }

    /// <summary>
    /// Starting from state 2: the daily upload succeeds and the state drops to 1, SelectMode finds
    /// the standard board and uploads again, the state drops to 0, and scores around the player are
    /// downloaded. Loading is cleared first because SelectMode returns early while busy. On failure
    /// the state is left unchanged.
    /// </summary>
    private void OnScoreUploadResult(bool success, bool highScoreChanged) {
        if (!success) {
            ShowError();
            return;
        }

        uploadOrderState--;
        if (uploadOrderState > 0) {
            SetLoading(false);
            SelectMode(currentLeaderboardMode);
        } else {
            DownloadScoresIndep(true);
        }
    }

    internal void FillRow(int i, LBoardsData data, bool timever) {
        FillRow(i, data.name, data.texture, data.score, data.globalrank, data.isMainPlayer, timever);
    }

    /// <summary>
    /// Row 0 is the template and is filled in place. Each other row is replaced by a clone of row
    /// 0, placed where the old row was when rowsUsesPreviousRefPositions is set. Otherwise it is
    /// offset from row 0 by the row height times the index, so height 40 at index 3 adds 120 to y.
    /// </summary>
    internal void FillRow(int i, string name, Texture2D image, int m_nScore, int m_nGlobalRank, bool isMainPlayer,
        bool isTimeVer) {
        if (i > 0) {
            var r = GameObject.Instantiate(rows[0].gameObject, rows[0].transform.position,
                rows[0].transform.rotation, rows[0].transform.parent);

            var previousRectPosition = rows[i].transform as RectTransform;
            var higherPosition = Vector2.zero;
            var nextRect = r.transform as RectTransform;

            if (previousRectPosition && rowsUsesPreviousRefPositions) {
                higherPosition = previousRectPosition.anchoredPosition;
            } else {
                higherPosition = nextRect.anchoredPosition;
                higherPosition.y += nextRect.sizeDelta.y * i;
            }

            Destroy(rows[i].gameObject);
            rows[i] = r.GetComponent<LeaderboardsRow>();
            nextRect.anchoredPosition = higherPosition;
        }

        // Time boards hold hundredths of a second, so 12345 is formatted as 123.45 seconds.
        string stri = m_nScore + "";

        if (isTimeVer) {
            stri = HudPhone.FormatTimeWithHours(m_nScore / 100f) + "";
        }

        rows[i].GetData(name, image, stri, m_nGlobalRank, isMainPlayer);
    }

    #region STANDARDIZATION HELPERS

    public void HelperShowMainMenu() {
        MadMulletCopTM.instance.PleaseShowTheMainMenu(true);
    }

    #endregion

    private void OnDestroy() {
        // Nothing needs unhooking if Awake never created the service.
        if (_leaderboard == null) return;

        _leaderboard.OnDownloadLeaderboardEvent -= OnDownloadScore;
        _leaderboard.ScoreUploadEvent -= OnScoreUploadResult;
        _leaderboard.OnLeaderboardFindEvent -= OnLeaderboardFind;
    }
}
