/*
 * Serializable entry linking a voice category to a string-table key, plus the priority and chance
 * values that JackVoiceHelper.Say reads when deciding whether a line plays.
 */
using UnityEngine;

[System.Serializable]
public class JackVoiceCategory
{
    public enum JackVoiceCat
    {
		Damage,
        Killed,
        RandomKills,
        StartFloor,
        Finish,
        GameOver,
        Soda,
        AcidAndLava,
        WeaponHandgun,
        WeaponKatana,
        WeaponMacAndPlasma,
        WeaponPistol,
        WeaponRailgun,
        WeaponShotgun,
        EnemyKicked,
        EnemyExploded,
        LaserTrap,
        MeatGrinder,
        Slider,
        TvDeath,
        GlassKill,
        IceKill,
        ShockKill
    };

    public JackVoiceCat voiceCategory;
    public string voiceKey = "";
    public float priority = 0.5f;
    /// <summary>
    /// Say rejects the line when its random roll is above this value, so 1 lets every roll pass and
    /// 0 blocks nearly all.
    /// </summary>
    public float chance = 0.5f;
    public int talkRatioNeeded = 1;
}
