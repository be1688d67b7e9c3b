/*
 * Singleton that picks and plays the protagonist's voice lines through FMOD Studio. Say filters a
 * category by settings, by whether the talking protagonist is active, by group cooldowns and by
 * priority against the line still playing. It then rolls the category's chance, takes a random
 * sound key from the string map and calls PlayJackVoice, which replaces the current event
 * instance. SayKill maps kill score types to categories, Update ticks every group's cooldown, and
 * a static FMOD callback records the length of the sound that started.
 */
using FMODUnity;
using pelderen;
using static UnityEngine.Debug;
using System;
using UnityEngine;
using FMOD.Studio;

public class JackVoiceHelper : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and disabled on later copies; the static methods dereference it, so
    /// one helper must exist before Say or SayKill is called.
    /// </summary>
    public static JackVoiceHelper instance;

    /// <summary>
    /// Stopped and released before each new line, so only one voice line plays at a time.
    /// </summary>
    private EventInstance jackSoundState;

    /// <summary>
    /// Length in milliseconds reported by the FMOD callback; reset to -1 when a new line starts,
    /// until the callback runs.
    /// </summary>
    private int jackSoundLength = -1;

    /// <summary>
    /// Update ticks all of these, and Say refuses a category if any group containing it is cooling
    /// down.
    /// </summary>
    public JackVoiceGroup[] voiceGroup;
    /// <summary>
    /// Only Contains is used: Say drops these categories when the talking protagonist is not
    /// selected.
    /// </summary>
    public JackVoiceGroup talkingProtagQuotes;
    /// <summary>
    /// Killed is never looked up in jackVoiceCategory; GetVoiceCat returns this entry or
    /// killedTalking depending on the protagonist.
    /// </summary>
    public JackVoiceCategory killedSilent;
    public JackVoiceCategory killedTalking;
    /// <summary>
    /// Searched in order by GetVoiceCat; the first entry with a matching category wins and later
    /// duplicates are ignored.
    /// </summary>
    public JackVoiceCategory[] jackVoiceCategory;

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

	void Update()
	{
        foreach (var grp in voiceGroup)
        {
            grp.Update();
        }
    }

    public void HaltVoice()
    {
        jackSoundState.stop(STOP_MODE.IMMEDIATE);
    }

    /// <summary>
    /// preKey is prepended to build the FMOD event path, e.g. "line" becomes "event:/Voice
    /// Over/vo_jack/line".
    /// </summary>
    internal void PlayJackVoice(string finalKey, string preKey = "event:/Voice Over/vo_jack/", bool currentStreamerClipIsMutable = false)
    {
        jackSoundLength = -1;

        finalKey = preKey + finalKey;
        // Stopping and releasing the previous instance first cuts off any line still playing.
        jackSoundState.stop(STOP_MODE.IMMEDIATE);
        jackSoundState.release();
        jackSoundState = RuntimeManager.CreateInstance(finalKey);
        RuntimeManager.AttachInstanceToGameObject(jackSoundState, transform);
        // Kept in a field so the delegate stays reachable while native FMOD holds the callback.
        jackCallback = new EVENT_CALLBACK(SoundCallbackJack);

        // The handle's pointer becomes the event instance's user data.
        timelineHandle = System.Runtime.InteropServices.GCHandle.Alloc(timelineInfo);
        jackSoundState.setUserData(System.Runtime.InteropServices.GCHandle.ToIntPtr(timelineHandle));
        // Only SOUND_PLAYED is registered, so the callback fires when a sound inside the event
        // starts.
        jackSoundState.setCallback(jackCallback, EVENT_CALLBACK_TYPE.SOUND_PLAYED);

        jackSoundState.start();
    }

	/// <summary>
	/// Static and marked for AOT so native FMOD can call it; it reaches the helper only through the
	/// static instance.
	/// </summary>
	[AOT.MonoPInvokeCallback(typeof(EVENT_CALLBACK))]
	static FMOD.RESULT SoundCallbackJack(EVENT_CALLBACK_TYPE type, IntPtr instancePtr, IntPtr parameterPtr)
	{
        EventInstance eventInstance = new EventInstance(instancePtr);

        // Retrieve data about the sound
        if (type == EVENT_CALLBACK_TYPE.SOUND_PLAYED)
        {
            FMOD.Sound sound = new FMOD.Sound(parameterPtr);
            FMOD.RESULT result;
            string name;
            // If the name query fails, that error result is returned and no length is stored.
            result = sound.getName(out name, 256);
            if (result != FMOD.RESULT.OK)
            {
                return result;
            }
            uint v;
            // On success the rounded millisecond length is stored on the singleton and the result
            // returned.
            result = sound.getLength(out v, FMOD.TIMEUNIT.MS);
            if (result == FMOD.RESULT.OK)
            {
                instance.jackSoundLength = Mathf.RoundToInt(v);
                return result;
            }
            else
            {
                instance.jackSoundLength = Mathf.RoundToInt(v);
            }
        }

        return FMOD.RESULT.OK;
    }

    /// <summary>
    /// Every state other than STOPPED, including starting and stopping, counts as speaking.
    /// </summary>
    public bool IsJackSpeaking()
    {
        PLAYBACK_STATE ps;
        jackSoundState.getPlaybackState(out ps);
        return (ps != PLAYBACK_STATE.STOPPED);
    }

    private EVENT_CALLBACK jackCallback;
    private TimelineInfo timelineInfo;
    private System.Runtime.InteropServices.GCHandle timelineHandle;

    class TimelineInfo
    {
        public int CurrentMusicBar = 0;
        public FMOD.StringWrapper LastMarker;
    }

    /// <summary>
    /// Set only after a line starts; Say compares its priority against a new request while that
    /// line is still playing.
    /// </summary>
    private JackVoiceCategory.JackVoiceCat lastCategorySpoken;

    /// <summary>
    /// Does nothing unless the talking protagonist is selected and kill quotes are on. The five
    /// style-kill types speak only on a 20% roll; of those, 10% (2% overall) pick a category from
    /// the current weapon and the rest use RandomKills. Other listed types map to one category
    /// each, and unlisted types say nothing.
    /// </summary>
    internal static void SayKill(ScoreSystem.ScoreType scoreType)
    {
        if (!IsTalkingProtag()) return;
        if (!GameDataHelper.i.jackSaysKillQuotes)
        {
            return;
        }
        Debug.Log("SAY Kill Score " + scoreType.ToString());
        if (scoreType == ScoreSystem.ScoreType.ComboFiveKillGoodToGo
            || scoreType == ScoreSystem.ScoreType.Headshot
            || scoreType == ScoreSystem.ScoreType.NutCrusher
            || scoreType == ScoreSystem.ScoreType.Sayonara
            || scoreType == ScoreSystem.ScoreType.Sashimi)
        {
            if (Utils.Random(0f, 1f) < 0.2f)
            {
                if (Utils.Random(0f, 1f) < 0.1f)
                {
                    if (MainPlayer.instance.CurrentWeaponIsSword())
                    {
                        Say(JackVoiceCategory.JackVoiceCat.WeaponKatana);
                    } else if (MainPlayer.instance.CurrentWeaponIsPistol())
                    {
                        Say(JackVoiceCategory.JackVoiceCat.WeaponPistol);
                    }
                    else if (MainPlayer.instance.CurrentWeaponIsShotgun())
                    {
                        Say(JackVoiceCategory.JackVoiceCat.WeaponShotgun);
                    }
                    else if (MainPlayer.instance.CurrentWeaponIsUzi())
                    {
                        Say(JackVoiceCategory.JackVoiceCat.WeaponMacAndPlasma);
                    }
                    else if (MainPlayer.instance.CurrentWeaponIsRailgun())
                    {
                        Say(JackVoiceCategory.JackVoiceCat.WeaponRailgun);
                    }
                    else if (MainPlayer.instance.CurrentWeaponIsFingergun())
                    {
                        Say(JackVoiceCategory.JackVoiceCat.WeaponHandgun);
                    }
                    else
					{
                        Say(JackVoiceCategory.JackVoiceCat.RandomKills);
                    }
                }
                else
				{
                    Say(JackVoiceCategory.JackVoiceCat.RandomKills);
                }
            }
        }
        else if (scoreType == ScoreSystem.ScoreType.RestInPieces)
        {
            Say(JackVoiceCategory.JackVoiceCat.EnemyExploded);
        }
        else if (scoreType == ScoreSystem.ScoreType.RestInPieceLaserBonus)
        {
            Say(JackVoiceCategory.JackVoiceCat.LaserTrap);
        }
        else if (scoreType == ScoreSystem.ScoreType.MeatGrinder)
        {
            Say(JackVoiceCategory.JackVoiceCat.MeatGrinder);
        }
        else if (scoreType == ScoreSystem.ScoreType.KickSomeIce)
        {
            Say(JackVoiceCategory.JackVoiceCat.IceKill);
        }
        else if (scoreType == ScoreSystem.ScoreType.Shocker)
        {
            Say(JackVoiceCategory.JackVoiceCat.ShockKill);
        }
    }

    public static void Say(JackVoiceCategory.JackVoiceCat voiceCategory)
    {
        // With kill quotes off, Slider, TvDeath and GlassKill are dropped; other categories go on.
        if (!GameDataHelper.i.jackSaysKillQuotes)
        {
            if (voiceCategory == JackVoiceCategory.JackVoiceCat.Slider ||
                voiceCategory == JackVoiceCategory.JackVoiceCat.TvDeath ||
                voiceCategory == JackVoiceCategory.JackVoiceCat.GlassKill)
			{
                return;
			}
        }
        
        Debug.Log("SAY " + voiceCategory.ToString());
        if (!IsTalkingProtag() && instance.talkingProtagQuotes.Contains(voiceCategory)) return;
        // A category in several groups is blocked if any one of them is cooling down.
        foreach (var voiceCat in instance.voiceGroup)
        {
            if (voiceCat.IsOnCooldown(voiceCategory))
            {
                return;
            }
        }

        var catToRead = instance.GetVoiceCat(voiceCategory);

        // While a line plays, the new one cuts in only with strictly higher priority. For the
        // talking protagonist Damage is scaled by 0.2, e.g. 0.5 becomes 0.1 and loses to a playing
        // 0.3. When either entry is missing, no priority check blocks.
        if (instance.IsJackSpeaking())
        {
            JackVoiceCategory from = instance.GetVoiceCat(instance.lastCategorySpoken);
            float prioFrom = 0f;
            float prioTo = 0f;
            if (from != null)
            {
                prioFrom = from.priority;
            }
            if (catToRead != null)
            {
                prioTo = catToRead.priority;
                if (IsTalkingProtag() && voiceCategory == JackVoiceCategory.JackVoiceCat.Damage)
                {
                    prioTo *= 0.2f;
                }
            }
            if (from != null && catToRead != null && prioFrom >= prioTo)
            {
                return;
            }
        }

        if (catToRead != null)
        {
            // A roll above chance drops the line without setting any cooldown.
            var rndChance = Utils.Random(0f, 1f);
            if (rndChance > catToRead.chance)
            {
                return;
            }

            string key = "";
            string soundKey = "";
            // Only the sound key is used, as the tail of the FMOD event path.
            StringMap.GetRandomText(catToRead.voiceKey, out key, out soundKey);
            instance.PlayJackVoice(soundKey);
            instance.lastCategorySpoken = voiceCategory;

            // Only the first group containing the category gets its cooldown started, while
            // IsOnCooldown checks every group.
            var voiceGroupObject = instance.GetVoiceGroup(voiceCategory);
            voiceGroupObject?.SetCooldown();
        }
    }
    
    public static bool IsTalkingProtag()
    {
        return PlayerDataHelper.IsTalkerMax();
    }

    /// <summary>
    /// Killed picks between the two dedicated entries by protagonist; any other category returns
    /// the first match in jackVoiceCategory, or null when none matches.
    /// </summary>
    private JackVoiceCategory GetVoiceCat(JackVoiceCategory.JackVoiceCat voiceCategory)
    {
        if (voiceCategory == JackVoiceCategory.JackVoiceCat.Killed)
        {
            if (IsTalkingProtag())
            {
                return killedTalking;
            }
            return killedSilent;
        }

        foreach (var cat in jackVoiceCategory)
        {
            if (cat.voiceCategory == voiceCategory)
            {
                return cat;
            }
        }
        return null;
    }

    private JackVoiceGroup GetVoiceGroup(JackVoiceCategory.JackVoiceCat voiceCategory)
    {
        foreach (var grp in voiceGroup)
        {
            if (grp.Contains(voiceCategory))
            {
                return grp;
            }
        }
        return null;
    }
}
