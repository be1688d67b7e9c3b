/*
 * Turns kill events into time-bonus values and on-screen messages. A single scene instance holds
 * the ScoreData table. The static GrantScore finds the entry for a ScoreType, adds upgrade perks
 * and adjusts for difficulty. Unless dataOnly is set, it then flags the kill on the player, shows
 * the message, bumps the entry's stat and plays a voice line. GrantMultikillScore does the same
 * for chained kills through the GangBang entry, while the stat getters and WipeStats read and
 * reset the per-entry counters.
 */
using UnityEngine;

public class ScoreSystem : MonoBehaviour
{
    /// <summary>
    /// ScoreData entries store this enum in serialized data, so the explicit numbers must stay
    /// fixed; renumbering or reusing a value would remap existing entries to another type.
    /// </summary>
    public enum ScoreType
    {
        Default = 0,
        Headshot = 1,
        NutCrusher = 2,
        DoubleDealer = 3,
        GangBang = 4,
        RestInPieces = 5,
        BoomStick = 6,
        Sayonara = 7,
        Sashimi = 8,
        Trespasser = 9,
        MeatGrinder = 10,
        Shocker = 11,
        Barbecue = 12,
        Frostpunk = 13,
        KickSomeIce = 14,
        KickSomeAss = 15,
        FriendlyFire = 16,
        Environmental = 17,
        Kickdash = 18,
        Slidedash = 19,
        BulletDeflect = 20,
        Blocked = 21,
        FinishDash = 22,
        Airborne = 23,
        DroneKilled = 24,
        BottleKill = 25,
        FlyinDroneKill = 26,
        BaseKill = 27,
        SeeYa = 28,
        GoreLovers = 29,
        KickDrone = 30,
        RestInPieceLaserBonus = 31,
        KillsAll = 32,
        ComboFiveKillGoodToGo = 33
    }
    /// <summary>
    /// Lookups walk this array in order; a type missing from it grants 0 and counts no stat.
    /// </summary>
    public ScoreData[] scoreData;
    /// <summary>
    /// Set by the first ScoreSystem to wake; every static method and both stat getters read data
    /// through it, so one must exist in the scene before they are called.
    /// </summary>
    public static ScoreSystem instance;
    /// <summary>
    /// When true, Environmental kills return 0 before any lookup, message or stat count.
    /// </summary>
    public bool skipEnvironmentalBonus = true;

    /// <summary>
    /// Calls GrantScore for a Default kill with dataOnly, so difficulty rules apply but no perks,
    /// messages, stats or voice (outside offline or assist mode); e.g. scoreGranted 2 on Normal
    /// gives 2 - 1 = 1 and returns "1".
    /// </summary>
    internal string GetScorePerBasekill()
    {
        return Mathf.Round(GrantScore(ScoreType.Default, Vector3.zero,
            true)).ToString();
    }

    /// <summary>
    /// Returns the stat of the first entry with this type, or 0 if none; it reads the singleton's
    /// array even when called on another component.
    /// </summary>
    internal int GetStatsFor(ScoreType scoreType)
    {
        for (int i = 0; i < instance.scoreData.Length; i++)
        {
            if (scoreType == instance.scoreData[i].scoreType)
            {
                return instance.scoreData[i].stats;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the stat of the first BaseKill entry, or 0 when there is none.
    /// </summary>
    internal int GetAllStats()
    {
        int total = 0;
        for (int i = 0; i < instance.scoreData.Length; i++)
        {
            if (instance.scoreData[i].scoreType == ScoreType.BaseKill)
            {
                return instance.scoreData[i].stats;
            }
        }

        return total;
    }

    /// <summary>
    /// The first instance becomes the singleton; any later one disables itself, and static calls
    /// never read its data.
    /// </summary>
    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            enabled = false;
        }
    }

    /// <summary>
    /// Zeroes the counters on this component's own entries; with wipeNumEnemies it also has
    /// PlayerDataHelper reset its enemy count.
    /// </summary>
    public void WipeStats(bool wipeNumEnemies = false)
    {
        foreach (var score in scoreData)
        {
            score.stats = 0;
        }

        if (wipeNumEnemies)
        {
            PlayerDataHelper.instance.ResetNumEnemies();
        }
    }

    /// <summary>
    /// Returns the time bonus for one kill of scoreType at pos. With dataOnly it only computes the
    /// value: no perk checks, achievement counts, kill flag, message, stat or voice. Returns 0 in
    /// offline or assist mode, for a skipped Environmental kill, a missing type or a locked entry.
    /// </summary>
    public static float GrantScore(ScoreType scoreType, Vector3 pos, bool dataOnly = false)
    {
        if (MainPlayer.instance)
        {
            if (MainPlayer.instance.offlineMode || MainPlayer.AssistMode())
            {
                // Offline or assist mode grants nothing but still tallies every entry of this
                // type, dataOnly calls included.
                for (var i = 0; i < instance.scoreData.Length; i++)
                {
                    if (scoreType == instance.scoreData[i].scoreType)
                    {
                        instance.scoreData[i].CountForStat();
                    }
                }

                return 0f;
            }
        }

        bool pepUpgradeUsed = false;
        bool bonusExplosionBonus = false;
        // The laser variant is scored through the RestInPieces entry; the flag keeps the extra
        // laser perk and the laser voice line.
        if (scoreType == ScoreType.RestInPieceLaserBonus)
        {
            bonusExplosionBonus = true;
            scoreType = ScoreType.RestInPieces;
        }

        // Messages appear 2 units above the kill point.
        pos += Vector3.up * 2f;
        if (instance.skipEnvironmentalBonus)
        {
            if (scoreType == ScoreType.Environmental)
            {
                return 0f;
            }
        }

        ScoreData scoreDataTemp = null;
        // No break: if a type appears more than once, the last matching entry is used.
        for (int i = 0; i < instance.scoreData.Length; i++)
        {
            if (scoreType == instance.scoreData[i].scoreType)
            {
                scoreDataTemp = instance.scoreData[i];
            }
        }


        // A locked entry grants 0 and counts no stat.
        if (scoreDataTemp != null && !scoreDataTemp.tempLock)
        {
            float totalScore = scoreDataTemp.scoreGranted;
            // Each perk below adds this 1, and only for real kills, not dataOnly.
            float bonusAmount = 1f;

            if (!dataOnly)
            {
                if (scoreDataTemp.scoreType == ScoreType.Headshot)
                {
                    if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.HeadshotBonus))
                    {
                        totalScore += bonusAmount;
                        pepUpgradeUsed = true;
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.HeadshotBonus);
                    }
                }
                else if (scoreDataTemp.scoreType == ScoreType.NutCrusher)
                {
                    if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.NutShot))
                    {
                        totalScore += bonusAmount;
                        pepUpgradeUsed = true;
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.NutShot);
                    }
                }
                else if ((scoreDataTemp.scoreType == ScoreType.RestInPieces) ||
                         (scoreDataTemp.scoreType == ScoreType.BoomStick))
                {
                    if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ExplosiveBonus))
                    {
                        totalScore += bonusAmount;
                        pepUpgradeUsed = true;
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.ExplosionBonus);
                    }
                }
                else if ((scoreDataTemp.scoreType == ScoreType.Sashimi) ||
                         (scoreDataTemp.scoreType == ScoreType.Sayonara))
                {
                    if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.KatanaBonus))
                    {
                        totalScore += bonusAmount;
                        pepUpgradeUsed = true;
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.KatanaBonus);
                    }
                }
                else if (scoreDataTemp.scoreType == ScoreType.KickDrone)
                {
                    if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.DroneKicker))
                    {
                        totalScore += bonusAmount;
                        pepUpgradeUsed = true;
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.DroneKicker);
                    }
                }
                else if (scoreDataTemp.scoreType == ScoreType.GoreLovers)
                {
                    if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.GoreLovers))
                    {
                        totalScore += bonusAmount;
                        pepUpgradeUsed = true;
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.GoreLover);
                    }
                }


                // Checked apart from the chain above, so a laser kill with both ExplosiveBonus and
                // LaserBonus gets +2: scoreGranted 2 becomes 4 before difficulty.
                if (scoreDataTemp.scoreType == ScoreType.RestInPieces ||
                    scoreDataTemp.scoreType == ScoreType.BoomStick)
                {
                    if (bonusExplosionBonus)
                    {
                        if (PlayerDataHelper.instance.HasGeneralUpgrade(
                            HeroUpgradeGeneral.HeroUpgradeType.LaserBonus))
                        {
                            totalScore += bonusAmount;
                            pepUpgradeUsed = true;
                            InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.LaserTrap);
                        }
                    }
                }

                // These achievement counters advance whether or not a perk applied.
                if (scoreDataTemp.scoreType == ScoreType.RestInPieces ||
                    scoreDataTemp.scoreType == ScoreType.BoomStick)
                {
                    GameDataHelper.FlagAchievCount(23);
                }
                
                if (scoreDataTemp.scoreType == ScoreType.KickSomeIce)
                {
                    GameDataHelper.FlagAchievCount(25);
                }
            }

            // Applies to dataOnly calls too. SuperEasy adds 2, or sets a flat 15 when the
            // GameDataHelper flag is on; Easy adds 1 only above 1; very hard takes 2; hard takes
            // 1. Very hard is tested first, so it skips the hard branch.
            if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.SuperEasy)
            {
                totalScore += 2;
                if (GameDataHelper.i.superEasyGives15secsPerKill)
                {
                    totalScore = 15;
                }
            }
            else if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Easy)
            {
                // E.g. a total of 1 stays 1 on Easy, while 2 becomes 3.
                if (totalScore > 1)
                {
                    totalScore += 1; //extra seconds for easy
                }
            }
            else if (MadMulletCopTM.IsVERYHardMode())
            {
                totalScore -= 2;
            }
            else if (MadMulletCopTM.IsHardMode())
            {
                totalScore -= 1;
            }
            else if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Normal)
            {
                //score stays as is.
            }

            if (!dataOnly)
            {
                //enviromentalist.
                if (scoreDataTemp.scoreType == ScoreType.MeatGrinder ||
                    scoreDataTemp.scoreType == ScoreType.Shocker || scoreDataTemp.scoreType == ScoreType.SeeYa)
                {
                    GameDataHelper.FlagAchievCount(24);
                    if (PlayerDataHelper.instance.HasGeneralUpgrade(
                        HeroUpgradeGeneral.HeroUpgradeType.Enviromentalist))
                    {
                        totalScore += bonusAmount;
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.Enviromentalist);
                    }
                }
            }


            //bonus less for basic kill in harder modes
            if (scoreType == ScoreType.Default)
            {
                if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Easy ||
                    MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Normal ||
                    MadMulletCopTM.IsHardMode())
                {
                    totalScore--;
                }
            }

            // In very hard mode Frostpunk kills are pinned to 1 whatever the earlier steps gave.
            if (MadMulletCopTM.IsVERYHardMode())
            {
                if (scoreType == ScoreType.Frostpunk)
                {
                    totalScore = 1;
                }
            }

            if (!dataOnly)
            {
                // The player is flagged with the total as it stands here; the FinishDash override
                // below changes only the shown and returned value.
                MainPlayer.FlagEnemyKilled(totalScore);
                if (scoreDataTemp.scoreType !=
                    ScoreType.BaseKill) //cummulative only, don't show messages and stuff in cummlative
                {
                    if (scoreDataTemp.scoreType == ScoreType.FinishDash)
                    {
                        // FinishDash replaces every earlier adjustment with a flat 15, or 10 in a
                        // 10-second game.
                        totalScore = 15;
                        if (MadMulletCopTM.instance.Is10SecondsGame())
                        {
                            totalScore = 10;
                        }
                    }
                    // A zero or negative Default or DroneKilled total is still shown with forcered
                    // set; Default uses titleText2 directly, DroneKilled goes through GetTextID.
                    if (totalScore <= 0 && (scoreType == ScoreType.Default || scoreType == ScoreType.DroneKilled))
                    {
                        if (scoreType == ScoreType.Default)
                        {
                            ShowMessage(StringMap.getText(scoreDataTemp.titleText2), totalScore, pos, pepUpgradeUsed,
                                true);
                        }
                        else
                        {
                            ShowMessage(StringMap.getText(scoreDataTemp.GetTextID()), totalScore,
                                pos, pepUpgradeUsed,
                                true);
                        }
                    }
                    else
                    {
                        // Same alternation as ScoreData.GetTextID: from index 0 it shows
                        // titleText2 and resets index to 0.
                        if (scoreDataTemp.titleText2 != "")
                        {
                            scoreDataTemp.index++;
                            if (scoreDataTemp.index >= 1)
                            {
                                scoreDataTemp.index = 0;
                                ShowMessage(StringMap.getText(scoreDataTemp.titleText2), totalScore, pos,
                                    pepUpgradeUsed);
                            }
                            else
                            {
                                ShowMessage(StringMap.getText(scoreDataTemp.titleText), totalScore, pos,
                                    pepUpgradeUsed);
                            }
                        }
                        else
                        {
                            ShowMessage(StringMap.getText(scoreDataTemp.titleText), totalScore, pos, pepUpgradeUsed);
                        }
                    }
                }


                // The stat is counted for BaseKill too, though BaseKill shows no message.
                scoreDataTemp.CountForStat();
                // Laser kills voice the laser type, not the RestInPieces entry they were scored
                // under.
                if (bonusExplosionBonus)
                {
                    JackVoiceHelper.SayKill(ScoreType.RestInPieceLaserBonus);
                }
                else
                {
                    JackVoiceHelper.SayKill(scoreDataTemp.scoreType);
                }
            }

            return totalScore;
        }

        return 0f;
    }

    /// <summary>
    /// Forced messages always pass the score text, even at 0 or below; otherwise a score of 0 or
    /// less passes an empty string with the fourth argument false.
    /// </summary>
    public static void ShowMessage(string txt, float score, Vector3 pos, bool yellowBonus = false,
        bool forcered = false)
    {
        if (forcered)
        {
            MessageLiveSystem.ShowTempMessage(txt, score.ToString(), pos, true, yellowBonus, true);
            return;
        }

        if (score > 0)
        {
            MessageLiveSystem.ShowTempMessage(txt, score.ToString(), pos, true, yellowBonus);
        }
        else
        {
            MessageLiveSystem.ShowTempMessage(txt, "", pos, false, yellowBonus);
        }
    }

    /// <summary>
    /// Multikill bonus from the GangBang entry; grants nothing in offline or assist mode and counts
    /// no stat. The total is multiKillCounter times scoreGranted and is flagged on the player.
    /// </summary>
    internal static void GrantMultikillScore(Vector3 pos, int multiKillCounter)
    {
        if (MainPlayer.instance)
        {
            if (MainPlayer.instance.offlineMode || MainPlayer.AssistMode())
            {
                return;
            }
        }

        ScoreData scoreDataTemp = null;
        for (int i = 0; i < instance.scoreData.Length; i++)
        {
            if (instance.scoreData[i].scoreType == ScoreType.GangBang)
            {
                scoreDataTemp = instance.scoreData[i];
            }
        }

        if (scoreDataTemp != null)
        {
            // E.g. counter 3 with scoreGranted 2 gives 6, shown with the label "X7".
            float totalScore = (float)multiKillCounter * scoreDataTemp.scoreGranted;
            string evt = StringMap.getText(scoreDataTemp.titleText);
            // Same titleText/titleText2 alternation as GrantScore.
            if (scoreDataTemp.titleText2 != "")
            {
                scoreDataTemp.index++;
                if (scoreDataTemp.index >= 1)
                {
                    scoreDataTemp.index = 0;
                    evt = StringMap.getText(scoreDataTemp.titleText2);
                }
            }

            string multikillTxt = "X" + (totalScore + 1).ToString();
            MessageLiveSystem.ShowBonusMessage(evt, totalScore.ToString(), multikillTxt);
            MainPlayer.FlagEnemyKilled(totalScore);
        }
    }
}
