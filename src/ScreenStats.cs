/*
 * Fills the chapter-complete results screen. FillData stores the play time and calls
 * RefreshWindow, which sets the title, shows one randomly chosen rank object, grades kills against
 * the enemy count into a rank letter and color, and writes each stat field. ShowTimeData then
 * saves the best time, awards medals, unlocks shoes and uploads to the leaderboards. Medal indices
 * run from 0 (platinum) to 3 (bronze), 666 means no medal, and medals are kept in both
 * CurrentSaveData and pan.PlayerPrefs. The serializable helper classes hold per-field text, rank
 * thresholds and per-chapter medal times.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using pelderen;
using pan;

public class ScreenStats : MonoBehaviour {
    public DeathStatText[] fields;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI textNumRetries;
    public TextMeshProUGUI[] textRankLetters;
    public Text[] medalTimeStamps;
    public StageTimeData[] stagesMedalTime;
    public GameObject[] ranks;
    public GameObject[] medalObjects;
    public LeaderboardsWindowV2 leaderboards;
    private float currentPlayTime;
    public MaskableGraphic[] rankPiecesToColor;
    public RankData[] rankData;
    public ScreenChapterComplete screenChapterComplete;

    public void FillData(float playTime) {
        currentPlayTime = playTime;
        this.RefreshWindow();
    }


    private void RefreshWindow() {
        int number;

        // Chapter indices are zero-based, so the title key uses index + 1; for example, chapter
        // index 2 reads "ID_CHAPTER_TITLE_3".
        this.titleText.text = StringMap.getText("ID_CHAPTER_TITLE_" + (MMC.GetCurrentChapterIndex() + 1).ToString());

        int enemiesKilled = PlayerDataHelper.instance.GetNumEnemiesOnChapter();

        int randomRank = Utils.Random(0, ranks.Length);

        for (int i = 0; i < ranks.Length; i++) {
            if(i == randomRank) ranks[i].SetActive(true);
            else ranks[i].SetActive(false);
        }

        // performance = round(all stats / enemies on chapter × 100); for example, 45 of 60 gives
        // 75. The float division means zero enemies yields infinity or NaN rather than an
        // exception.
        float performance = Mathf.Round(((ScoreSystem.instance.GetAllStats()*1.0f)/((PlayerDataHelper.instance.GetNumEnemiesOnChapter()*1.0f))) * 100);
        bool rankFound = false;
        // Only the first entry whose minVal is met is applied, so rankData must run from the
        // highest threshold to the lowest. Example: with thresholds 90, 70, 50, a score of 75
        // picks the second entry. If nothing matches, the letters and colors keep their previous
        // values.
        for (int i = 0; i < rankData.Length; i++) {
            if (!rankFound && performance >= rankData[i].minVal) {
                if (i == 0) GameDataHelper.FlagAchievCount(47);
                rankFound = true;
                foreach (TextMeshProUGUI textObj in textRankLetters) {
                    textObj.text = rankData[i].rankLetter;
                }
                foreach(MaskableGraphic graphObj in rankPiecesToColor) {
                    graphObj.color = rankData[i].color;
                }
            }
        }

        for (int i = 0; i < this.fields.Length; i++) {
            if (this.fields[i] != null && this.fields[i].textfield) {
                DeathStatText deaths = this.fields[i];
                string txt = "0";
                string txtLabel = "";
                if (deaths.scoreType == ScoreSystem.ScoreType.KillsAll) {
                    float killPercent = 0f;
                    // With zero enemies the field shows "0%" instead of the result of the division
                    // above.
                    if(PlayerDataHelper.instance.GetNumEnemiesOnChapter() != 0) killPercent = performance;
                    txt = Mathf.Round(killPercent) + "%";
                    txtLabel = StringMap.getText("STATS_KILLS");
                } else if (deaths.scoreType == ScoreSystem.ScoreType.Headshot) {
                    number = ScoreSystem.instance.GetStatsFor(deaths.scoreType);
                    txt = number.ToString();
                    txtLabel = StringMap.getText("STATS_HEADSHOTS");
                } else if (deaths.scoreType == ScoreSystem.ScoreType.NutCrusher) {
                    number = ScoreSystem.instance.GetStatsFor(deaths.scoreType);
                    txt = number.ToString();
                    txtLabel = StringMap.getText("STATS_NUTSHOTS");
                } else if (deaths.scoreType == ScoreSystem.ScoreType.FinishDash) {
                    number = ScoreSystem.instance.GetStatsFor(deaths.scoreType);
                    txt = number.ToString();
                    txtLabel = StringMap.getText("STATS_FINISHES");
                } else if (deaths.scoreType == ScoreSystem.ScoreType.RestInPieces) {
                    number = ScoreSystem.instance.GetStatsFor(deaths.scoreType);
                    txt = number.ToString();
                    txtLabel = StringMap.getText("STATS_EXPLODED");
                } else if (deaths.scoreType == ScoreSystem.ScoreType.Shocker) {
                    number = ScoreSystem.instance.GetStatsFor(deaths.scoreType);
                    txt = number.ToString();
                    txtLabel = StringMap.getText("STATS_ELETRO");
                } else if (deaths.scoreType == ScoreSystem.ScoreType.MeatGrinder) {
                    number = ScoreSystem.instance.GetStatsFor(deaths.scoreType);
                    txt = number.ToString();
                    txtLabel = StringMap.getText("STATS_GRINDED");
                } else if (deaths.scoreType == ScoreSystem.ScoreType.Frostpunk) {
                    number = ScoreSystem.instance.GetStatsFor(deaths.scoreType);
                    txt = number.ToString();
                    txtLabel = StringMap.getText("STATS_FROZEN");
                } else if (deaths.scoreType == ScoreSystem.ScoreType.Sashimi || deaths.scoreType == ScoreSystem.ScoreType.Sayonara) {
                    number = ScoreSystem.instance.GetStatsFor(ScoreSystem.ScoreType.Sayonara) + ScoreSystem.instance.GetStatsFor(ScoreSystem.ScoreType.Sashimi);
                    txt = number.ToString();
                    txtLabel = StringMap.getText("STATS_SLASHED");
                }
                
                // When numText exists, the label and the number go in separate texts. Otherwise
                // the number is appended to the label, which is why the label is assigned first.
                TextMeshProUGUI numText = deaths.GetNumText();
                fields[i].textfield.text = txtLabel;
                if (numText) {
                    numText.text = txt;
                }else fields[i].textfield.text += txt;
                
            }

        }
        this.ShowTimeData();
        if ((bool)this.textNumRetries) {
            this.textNumRetries.text = MainPlayer.instance.GetNumRetries().ToString();
            MainPlayer.instance.ClearNumRetries();
        }

        // Stats are wiped only after every read above, including the ones made in ShowTimeData.
        ScoreSystem.instance.WipeStats(true);
    }


    /// <summary>
    /// Example: chapter 3 at difficulty index 1 gives "Chapter3_1".
    /// </summary>
    public static string GetChapterLeaderboardsName(int chapter, MadMulletCopTM.GameDifficulty difficulty) {
        return "Chapter" + chapter + "_" + MadMulletCopTM.GetDifficultIndex(difficulty);
    }

    public static int GetMedalIndex(int chapter) {
        // A lower index is a better medal, so the minimum over all difficulties is the best one.
        // The result is 666 when nothing is saved.
        int bestMedal = 666;
        foreach (MadMulletCopTM.GameDifficulty gd in Enum.GetValues(typeof(MadMulletCopTM.GameDifficulty))) {
            int curMed = Mathf.RoundToInt(CurrentSaveData.GetFloat("CMDL" + chapter + "-" + MadMulletCopTM.GetDifficultIndex(gd), 666));
            if (curMed < bestMedal) bestMedal = curMed;
        }
        return bestMedal;
    }
    /// <summary>
    /// Like GetMedalIndex, but it reads CurrentSaveData as int, ignores negative values, and also
    /// checks pan.PlayerPrefs, returning the best medal from either store.
    /// </summary>
    public static int GetGlobalMedalIndex(int chapter) {
        int bestMedal = 666;
        foreach (MadMulletCopTM.GameDifficulty gd in Enum.GetValues(typeof(MadMulletCopTM.GameDifficulty))) {
            int curMed = Mathf.RoundToInt(CurrentSaveData.GetInt("CMDL" + chapter + "-" + MadMulletCopTM.GetDifficultIndex(gd), 666));
            if(curMed >= 0)
                if (curMed < bestMedal) bestMedal = curMed;
        }
        foreach (MadMulletCopTM.GameDifficulty gd in Enum.GetValues(typeof(MadMulletCopTM.GameDifficulty))) {
            int curMed = Mathf.RoundToInt(pan.PlayerPrefs.GetFloat("CMDL" + chapter + "-" + MadMulletCopTM.GetDifficultIndex(gd),666));
            if (curMed >= 0)
                if (curMed < bestMedal) bestMedal = curMed;
        }
        return bestMedal;
    }

    /// <summary>
    /// Chapter indices that count toward the all-platinum and all-gold shoe unlocks.
    /// </summary>
    public static int[] clearedNeeded = new int[] { 0, 1, 2, 4,5,6,7 };
    private void ShowTimeData() {
        int chapter = MMC.GetCurrentChapterIndex();
        float chapterTime = currentPlayTime;
        // The best-time key always uses the Normal difficulty index, whatever difficulty was
        // played. The default -1 means no time is stored yet, and the time is written when none
        // exists or the new one is faster.
        string curl = "Chapter" + chapter + "TD" + MadMulletCopTM.GetDifficultIndex(MadMulletCopTM.GameDifficulty.Normal);
        float oldChapterTime = SaveDataHelper.StringToFloat(CurrentSaveData.GetString(curl, "-1"));
        if(oldChapterTime <0 || oldChapterTime > chapterTime)
            CurrentSaveData.AddString(curl, SaveDataHelper.FloatToString(chapterTime));

        Debug.Log("Chapter time for evaluation: " + chapterTime);
        if (GameDataHelper.i.medalsForChapterTime) {
            bool shouldUploadScoreToBoards = MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Normal || MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Challenge;
            // Indexed by chapter, so stagesMedalTime needs an entry for every chapter index
            // reached.
            StageTimeData platData = stagesMedalTime[MMC.GetCurrentChapterIndex()];
            int platM = -1;

            // Tiers are tested from fastest to slowest. Example: a gold value of 5 means 300 s, so
            // a 290 s run that misses platinum gets 1.
            if (platData.BeatsPlatinum(chapterTime)) platM = 0;
            else if (platData.BeatsGold(chapterTime)) platM = 1;
            else if (platData.BeatsSilver(chapterTime)) platM = 2;
            else if (platData.BeatsBronze(chapterTime)) platM = 3;

            string test = "CMDL"+ MMC.GetCurrentChapterIndex() +"-" + MadMulletCopTM.GetDifficultIndex(MadMulletCopTM.GameDifficulty.Normal);
            Debug.Log("platinum test key: " + test);
            float curMed = SaveDataHelper.StringToFloat(CurrentSaveData.GetString(test, "666"));
            float curMed2 = SaveDataHelper.StringToFloat(pan.PlayerPrefs.GetString(test, "666"));
            // Keeps the better (lower, non-negative) medal from the two stores. A negative value
            // left after this counts as no medal (666).
            if (curMed2 >= 0 && curMed2 < curMed) curMed = curMed2;
            if (curMed < 0) curMed = 666;

            // Medals are written to both stores only when they improve on the stored one.
            if (platM != -1 && curMed > platM) {
                CurrentSaveData.AddString(test, ""+platM);
                pan.PlayerPrefs.SetData(test, ""+platM);
                MadMulletCopTM.instance.FlagPrefsChange();
            }
            bool doneAllGold = true;
            bool donePlat = true;

            int platCount = 0;
            int goldCount = 0;
            // A platinum medal keeps both flags, a gold clears only donePlat, and anything else,
            // including 666, clears both.
            for (int k = 0; k < clearedNeeded.Length; k++) {
                int medalIndex = GetGlobalMedalIndex(clearedNeeded[k]);
                Debug.Log("platinum test key loop: " + clearedNeeded[k]+" index: "+k +" medal registered: " + medalIndex);
                if (medalIndex == 0) platCount++;
                else if (medalIndex == 1) {
                    goldCount++;
                    donePlat = false;
                } else {
                    doneAllGold = false;
                    donePlat = false;
                }
            }
            Debug.Log("stats: num platinum: " + platCount + " numgold: " + goldCount + " ap: " + donePlat + " ag: " + doneAllGold +" len: "+ clearedNeeded.Length);
            if (platCount >= clearedNeeded.Length)donePlat = true;
            if (goldCount >= clearedNeeded.Length)doneAllGold = true;

            // Shoe 11 rewards all listed chapters at platinum and shoe 10 all at gold or better.
            // The unlock check means each window appears only the first time.
            if (donePlat) {
                if (!GameDataHelper.ShoeIsUnlocked(11)) {
                    GameDataHelper.UnlockNewSneakers(11);
                    screenChapterComplete.ShowPlatinumWindow();
                }

            }
            if (doneAllGold) {
                if (!GameDataHelper.ShoeIsUnlocked(10)) {
                    GameDataHelper.UnlockNewSneakers(10);
                    screenChapterComplete.ShowGoldWindow();
                }
            }
            // Shows only the medal earned this run; with platM at -1, all medal objects stay
            // hidden.
            for (int i = 0; i < medalObjects.Length; i++) {
                medalObjects[i].SetActive(i == platM);
            }
            // Expects four time stamps, ordered platinum, gold, silver, bronze, each converted
            // from minutes to seconds.
            medalTimeStamps[0].text = HudPhone.FormatTimeFull(platData.secsPlatinum * 60, false);
            medalTimeStamps[1].text = HudPhone.FormatTimeFull(platData.secsGold * 60, false);
            medalTimeStamps[2].text = HudPhone.FormatTimeFull(platData.secsSilver * 60, false);
            medalTimeStamps[3].text = HudPhone.FormatTimeFull(platData.secsBronze * 60, false);
            HudPhone.FormatTimeFull(chapterTime, false);
            medalObjects[0].transform.parent.gameObject.SetActive(true);
            // Uploads only on Normal or Challenge. rowsUsesPreviousRefPositions is set before the
            // window is activated.
            if (shouldUploadScoreToBoards) {
                string lbName = GetChapterLeaderboardsName(chapter, MadMulletCopTM.instance.gameDifficulty);
                leaderboards.rowsUsesPreviousRefPositions = true;
                leaderboards.gameObject.SetActive(true);
                leaderboards.UploadStrictScore(lbName, chapterTime);
            } else leaderboards.gameObject.SetActive(false);
            // Returning here skips the hiding below, which runs only when medals for chapter time
            // are off.
            return;

        }
        // Hides the medal panel (the parent of the first medal object) and the leaderboards.
        if (medalObjects.Length > 0) medalObjects[0].transform.parent.gameObject.SetActive(false);
        leaderboards.gameObject.SetActive(false);
    }
}
[Serializable]
public class DeathStatText {
    public TextMeshProUGUI textfield;

    public TextMeshProUGUI numTextfield;


    public ScoreSystem.ScoreType scoreType;

    /// <summary>
    /// Looks up the first child of textfield once and caches it in numTextfield. This fails if
    /// textfield has no children.
    /// </summary>
    internal TextMeshProUGUI GetNumText() {
        if (!numTextfield) {
            numTextfield = textfield.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        }
        return numTextfield;
    }
}

[Serializable]
public class RankData {
    /// <summary>
    /// Compared against the rounded kill percentage computed in RefreshWindow.
    /// </summary>
    public float minVal = 90;
    public Color color = Color.red;
    public string rankLetter = "A";
}

[Serializable]
public class StageTimeData {
    /// <summary>
    /// These values are treated as minutes: each Beats method multiplies by 60 before comparing
    /// with a play time in seconds.
    /// </summary>
    public float secsPlatinum;
    public float secsGold;
    public float secsSilver;
    public float secsBronze;

    private bool BeatsTime(float playtime, float targettime) {
        // An equal time counts as a pass; for example, 300 s against a value of 5 passes.
        bool ret = playtime <= targettime;
        Debug.Log("player beat target time? " + playtime + "<" + targettime + "=" + ret);
        return ret;
    }

    internal bool BeatsPlatinum(float chapterTime) {
        return BeatsTime(chapterTime, secsPlatinum * 60);
    }

    internal bool BeatsGold(float chapterTime) {
        return BeatsTime(chapterTime, secsGold * 60);
    }

    internal bool BeatsSilver(float chapterTime) {
        return BeatsTime(chapterTime, secsSilver * 60);
    }

    internal bool BeatsBronze(float chapterTime) {
        return BeatsTime(chapterTime, secsBronze * 60);
    }
}
