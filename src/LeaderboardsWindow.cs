/*
 * Drives a leaderboard panel in two modes. With isIndependent set it uses LeaderboardService
 * itself: boot finds the board, the find callback either uploads the full campaign playtime or
 * requests entries, the upload callback then requests entries, and a successful download fills the
 * rows. Otherwise downloads go through endlessResultsScreen, which calls back through
 * SetDownloading, SetDownloadComplete and FillRow. The downloading flag blocks new independent
 * requests until a result arrives, and rows are hidden whenever loading starts or an error shows.
 */
using FMODUnity;
using pan;
using PortsShared;
using PortsShared.Leaderboard;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsWindow : MonoBehaviour
{
    /// <summary>
    /// Looked up on boot outside demo builds; demo builds use a fixed name instead.
    /// </summary>
    public string leaderboardname = "EndlessLeaderboards";

    public GameObject continueButton;

    public EventReference buttonClick;

    public LeaderboardsRow[] rows;

    public EndlessResultsScreen endlessResultsScreen;

    public bool isIndependent;

    /// <summary>
    /// Created in Awake, where its find, download and upload events are wired to this component,
    /// and unsubscribed in OnDestroy.
    /// </summary>
    private LeaderboardService _leaderboard;

    public GameObject[] buttonMarks;

    public GameObject[] mainButtons;

    /// <summary>
    /// Rows filled per result; 0 until BootIndependent sets 7, so a download result arriving before
    /// boot fills nothing.
    /// </summary>
    private int m_nLeaderboardEntries;

    private bool booted;

    private bool leaderboardFound;

    /// <summary>
    /// Set on every enable and cleared by each upload; the find callback only uploads while it is
    /// still set.
    /// </summary>
    private bool pleaseUpdload;

    public GameObject errorWindow;

    public GameObject loadingWindow;

    private List<LBoardsData> data = new List<LBoardsData>();

    public bool uploadTotalGameTime;
    bool but;

    /// <summary>
    /// Runs once: booted is set only after the platform check passes, so a failed check shows the
    /// error and a later enable can retry.
    /// </summary>
    internal void BootIndependent()
    {

        if (booted)
        {
            return;
        }
        ClearRows();
        if (!PlatformManager.PlatformIsReady())
        {
            ShowError(-1);
            return;
        }
        Debug.Log("EndlessResults Boot");
        booted = true;
        m_nLeaderboardEntries = 7;
        _leaderboard.Setup(m_nLeaderboardEntries);
        if (GameDataHelper.IsDemo())
        {
            FindLeaderboard("ohmygoshy");
            return;
        }
        FindLeaderboard(leaderboardname);
    }

    public void FindLeaderboard(string name)
    {
        _leaderboard.FindLeaderboard(name);
    }

    /// <summary>
    /// On success with uploadTotalGameTime and a pending upload, the download waits for the
    /// upload's own callback; otherwise the global board is requested at once.
    /// </summary>
    private void OnLeaderboardFind(bool success)
    {
        if (!success)
        {
            Debug.Log("Leaderboard not found");
            ShowError(1);
            return;
        }
        leaderboardFound = true;
        if (uploadTotalGameTime && pleaseUpdload)
        {
            UploadFullCampaignScore();
            return;
        }
        DownloadScoresIndep(LeaderboardRequestType.k_ELeaderboardDataRequestGlobal);
    }

    private void ShowError(int v = -1)
    {
        errorWindow.SetActive(true);
        ClearRows();
    }

    /// <summary>
    /// Retries with a global download; in delegated mode this asks endlessResultsScreen again.
    /// </summary>
    public void ClickedOnErrorButton()
    {
        DownloadGlobal();
    }

    /// <summary>
    /// Keeps the loading window and the downloading flag in step; starting a load hides all rows.
    /// </summary>
    private void SetLoading(bool loadin)
    {
        loadingWindow.SetActive(loadin);
        downloading = loadin;
        if (loadin)
        {
            ClearRows();
        }
    }

    /// <summary>
    /// The data parameter shadows the field. At most the smallest of m_nLeaderboardEntries,
    /// data.Count and rows.Length rows are filled: 7 entries, 4 results and 10 rows fill rows 0 to
    /// 3.
    /// </summary>
    private void OnDownloadScore(bool success, List<LBoardsData> data)
    {
        SetLoading(false);
        if (success)
        {
            ClearRows();
            for (int i = 0; i < m_nLeaderboardEntries; i++)
            {
                if (i < data.Count && i < rows.Length)
                {
                    LBoardsData item = data[i];
                    FillRow(i, item);
                }
            }
        }
        else
        {
            ShowError(2);
        }
    }

    /// <summary>
    /// In independent mode a board already found is uploaded to or downloaded at once, otherwise
    /// boot runs. But() runs in both modes, and delegated mode downloads only once that call has
    /// gone through.
    /// </summary>
    private void OnEnable()
    {
        Debug.Log("EndlessResultsWindow 1.0 OnEnable()");
        pleaseUpdload = true;
        if (GameDataHelper.IsDemo())
        {
            // Demo builds keep only the second main button visible.
            for (int i = 0; i < mainButtons.Length; i++)
            {
                mainButtons[i].SetActive(i == 1);
            }
        }
        if (errorWindow)
        {
            errorWindow.SetActive(false);
        }
        if (isIndependent)
        {
            if (leaderboardFound)
            {
                if (uploadTotalGameTime)
                {
                    UploadFullCampaignScore();
                }
                else
                {
                    DownloadScoresIndep(LeaderboardRequestType.k_ELeaderboardDataRequestGlobal);
                }
            }
            else
            {
                BootIndependent();
            }
        }
        But();
        // In delegated mode the continue button stays hidden after enable until ShowContinueButton
        // runs again.
        if (!isIndependent && !continueButtonAvailable)
        {
            if (continueButton)
            {
                continueButton.SetActive(false);
            }
        }
        if (but)
        {
            if (endlessResultsScreen)
            {
                DownloadScores();
            }
        }
    }

    /// <summary>
    /// Playtime is sent in hundredths of a second: 83.456 s becomes 8346. The pending flag is
    /// cleared before the board check, so a call that returns false is not retried by the find
    /// callback.
    /// </summary>
    public bool UploadFullCampaignScore()
    {
        pleaseUpdload = false;
        float playtime = PlayerDataHelper.instance.GetFullPlaytime(true);
        Debug.Log("Upload score! Playtime: " + playtime);
        int time = Mathf.RoundToInt(playtime * 100f);
        if (!_leaderboard.HasLeaderboard)
        {
            return false;
        }
        _leaderboard.UploadScore(time);
        return true;
    }

    /// <summary>
    /// A successful upload is followed by a global download.
    /// </summary>
    private void OnScoreUploadResult(bool success, bool highScoreChanged)
    {
        if (!success)
        {
            ShowError(-1);
        }
        else
        {
            DownloadScoresIndep(LeaderboardRequestType.k_ELeaderboardDataRequestGlobal);
        }
    }

    /// <summary>
    /// Calls the service's But at most once per component; the flag stays false while the platform
    /// is not ready, so a later enable tries again.
    /// </summary>
    private void But()
    {
        if (!PlatformManager.PlatformIsReady())
        {
            ShowError(-1);
            return;
        }
        if (!but)
        {
            but = true;
            _leaderboard.But();
        }
    }

    private void DownloadScores()
    {
        ClearRows();
        if (!isIndependent)
        {
            endlessResultsScreen.Boot();
            fullyInitialized = endlessResultsScreen.DownloadScores(this);
        }
    }

    private void ShowButtonMarks(int index = 0)
    {
        for (int i = 0; i < buttonMarks.Length; i++)
        {
            buttonMarks[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// In independent mode a request already in flight makes this a no-op; otherwise the default
    /// global request is made.
    /// </summary>
    public void DownloadGlobal()
    {
        if (isIndependent)
        {
            if (downloading)
            {
                return;
            }
            DownloadScoresIndep();
        }
        else
        {
            endlessResultsScreen.DownloadScores(this);
        }
    }

    /// <summary>
    /// Makes the same requests as DownloadGlobal in both modes.
    /// </summary>
    public void DownloadTop5()
    {
        if (isIndependent)
        {
            if (downloading)
            {
                return;
            }
            DownloadScoresIndep();
        }
        else
        {
            endlessResultsScreen.DownloadScores(this);
        }
    }

    /// <summary>
    /// Independent mode requests friends with a range of -3 to 3; delegated mode passes the type to
    /// endlessResultsScreen.
    /// </summary>
    public void DownloadFriends()
    {
        if (isIndependent)
        {
            if (downloading)
            {
                return;
            }
            DownloadScoresIndep(LeaderboardRequestType.k_ELeaderboardDataRequestFriends);
        }
        else
        {
            endlessResultsScreen.DownloadScores(this, LeaderboardRequestType.k_ELeaderboardDataRequestFriends);
        }
    }

    /// <summary>
    /// Also identical to DownloadGlobal in both modes.
    /// </summary>
    public void DownloadDaily()
    {
        if (isIndependent)
        {
            if (downloading)
            {
                return;
            }
            DownloadScoresIndep();
        }
        else
        {
            endlessResultsScreen.DownloadScores(this);
        }
    }

    /// <summary>
    /// Highlights a mark by request type: around-user 0, friends 1, global 2, anything else hides
    /// all marks; then enters the loading state.
    /// </summary>
    public void SetDownloading(LeaderboardRequestType settings)
    {
        if (settings == LeaderboardRequestType.k_ELeaderboardDataRequestGlobalAroundUser)
        {
            ShowButtonMarks(0);
        }
        else if (settings == LeaderboardRequestType.k_ELeaderboardDataRequestFriends)
        {
            ShowButtonMarks(1);
        }
        else if (settings == LeaderboardRequestType.k_ELeaderboardDataRequestGlobal)
        {
            ShowButtonMarks(2);
        }
        else
        {
            ShowButtonMarks(-1);
        }
        SetLoading(true);
    }

    public void SetDownloadComplete()
    {
        SetLoading(false);
    }

    /// <summary>
    /// Returns false without entering the loading state when no board is known. Global requests ask
    /// for entries -5 to 5, any other type -3 to 3.
    /// </summary>
    public bool DownloadScoresIndep(LeaderboardRequestType settings = LeaderboardRequestType.k_ELeaderboardDataRequestGlobal)
    {
        errorWindow.SetActive(false);
        if (!_leaderboard.HasLeaderboard)
        {
            return false;
        }
        SetDownloading(settings);
        int rangeStart = -3;
        int rangeEnd = 3;
        if (settings == LeaderboardRequestType.k_ELeaderboardDataRequestGlobal)
        {
            rangeStart = -5;
            rangeEnd = 5;
        }
        _leaderboard.RequestEntries(settings, rangeStart, rangeEnd);
        return true;
    }

    bool downloading;

    bool continueButtonAvailable;

    /// <summary>
    /// The button is only marked available when its object exists.
    /// </summary>
    internal void ShowContinueButton()
    {
        Debug.Log("=====SHOW CONTINUE button!");
        if (!continueButton)
        {
            return;
        }
        continueButton.SetActive(true);
        continueButtonAvailable = true;
    }

    /// <summary>
    /// Ignored until ShowContinueButton has run. In delegated mode the button is hidden and
    /// disabled at once, and LatePlayerAwake follows 0.125 s later through Invoke, which finds the
    /// method by name; in independent mode the panel just closes.
    /// </summary>
    public void ContinueButtonPressed()
    {
        if (!continueButtonAvailable)
        {
            return;
        }
        Debug.Log("!!!! Clicou continue button do leaderboards. " + isIndependent);
        if (!isIndependent)
        {
            AudioManager.instance.PlayAudio(buttonClick);
            Debug.Log("=====clicou em encerrar hint");
            StreamerScreen.instance.ShowRetryText();
            if (continueButton)
            {
                continueButton.SetActive(false);
            }
            ScreenBlinker.BlinkRetryGame();
            continueButtonAvailable = false;
            Invoke("LatePlayerAwake", 0.125f);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void LatePlayerAwake()
    {
        Hide();

        Debug.Log("Late Hintsmanager Player Awake call");
        StreamerScreen.instance.ShowLotsOfLikes();
        StreamerScreen.instance.FlagClickedRestart();
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rows are hidden rather than destroyed, so FillRow can still clone row 0; the cached list and
    /// lastProcess are reset too.
    /// </summary>
    internal void ClearRows()
    {
        foreach (var item in rows)
        {
            if (item)
            {
                item.gameObject.SetActive(false);
            }
        }
        data.Clear();
        lastProcess = 0;
    }

    private void Update()
    {
    }

    internal void FillRow(int i, LBoardsData data)
    {
        FillRow(i, data.name, data.texture, data.score, data.globalrank);
    }

    /// <summary>
    /// For i &gt; 0 the slot is replaced by a clone of row 0 shifted i row heights from it, and the
    /// old row is destroyed, so every filled row copies row 0's layout. With a row height of 40,
    /// row 3 moves 120 units on y. Row 0 is reused in place.
    /// </summary>
    internal void FillRow(int i, string name, Texture2D image, int m_nScore, int m_nGlobalRank)
    {
        if (i > 0)
        {
            // Clona a primeira
            GameObject newRow = GameObject.Instantiate(rows[0].gameObject, rows[0].transform.position, rows[0].transform.rotation, rows[0].transform.parent);
            GameObject.Destroy(rows[i].gameObject);
            rows[i] = newRow.GetComponent<LeaderboardsRow>();
            // Ajusta a posição
            RectTransform t = newRow.transform as RectTransform;
            Vector2 v = t.anchoredPosition;
            v.y += t.sizeDelta.y * i;
            t.anchoredPosition = v;
        }

        // The formatted time is discarded; the row shows the raw score.
        bool format = true;
        string sIn = m_nScore.ToString();
        if (format)
        {
            HudPhone.FormatTimeWithHours(m_nScore / 100f);
        }

        // isMainPlayer keeps its default, so rows filled here are never highlighted.
        rows[i].GetData(name, image, m_nScore.ToString(), m_nGlobalRank);
    }

    internal void HideContinueButton()
    {
        if (continueButton)
        {
            continueButton.SetActive(false);
        }
    }

    /// <summary>
    /// Creating and subscribing here, before OnEnable, lets the first boot's callbacks reach this
    /// component.
    /// </summary>
    private void Awake()
    {
        _leaderboard = new LeaderboardService();
        _leaderboard.OnDownloadLeaderboardEvent += OnDownloadScore;
        _leaderboard.ScoreUploadEvent += OnScoreUploadResult;
        _leaderboard.OnLeaderboardFindEvent += OnLeaderboardFind;
    }

    private void OnDestroy()
    {
        _leaderboard.OnDownloadLeaderboardEvent -= OnDownloadScore;
        _leaderboard.ScoreUploadEvent -= OnScoreUploadResult;
        _leaderboard.OnLeaderboardFindEvent -= OnLeaderboardFind;
    }

    bool fullyInitialized;

    int lastProcess;
}

/// <summary>
/// The constructor sets only score and global rank; the other fields keep their defaults until
/// assigned.
/// </summary>
[Serializable]
public class LBoardsData
{
    public Texture2D texture;
    public string name;
    public bool isMainPlayer;

    public int score;

    public int globalrank;
    public ulong userId;

    public LBoardsData(int nScore, int nGlobalRank)
    {
        score = nScore;
        globalrank = nGlobalRank;
    }
}
