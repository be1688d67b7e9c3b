/*
 * Drives the game's AudioManager, MusicPlayer, JackVoiceHelper and MyFmodAudioLoop in a built
 * scene and checks what reaches FMOD: the ordered event paths in RuntimeManager.played and the
 * parameters of the newest instance of an event. BuildAudio must run first in each test, since it
 * fills every reference the calls use and empties played after one frame. The voice test advances
 * frames between calls to check cooldown, priority and chance.
 */
using System.Linq;
using FMOD;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using Xunit;
using Cat = JackVoiceCategory.JackVoiceCat;

public class AudioTests : World
{
    static EventReference Ev(string path)
    {
        return new EventReference { Path = path };
    }

    /// <summary>
    /// Last matching EventState handle, so a replayed event is read at its newest instance; Last
    /// throws if no handle has this path.
    /// </summary>
    static EventState Instance(string path)
    {
        return Handles.All<EventState>().Last(s => Handles.Get<string>(s.description) == path);
    }

    /// <summary>
    /// voiceKey is the enum's name, so Cat.Damage gives "Damage", the last segment of the voice
    /// path the tests expect.
    /// </summary>
    static JackVoiceCategory Category(Cat cat, float priority, float chance)
    {
        return new JackVoiceCategory { voiceCategory = cat, voiceKey = cat.ToString(), priority = priority, chance = chance };
    }

    static void BuildAudio()
    {
        Host.Build(() =>
        {
            var go = new GameObject("Audio");
            go.AddComponent<StudioListener>();
            var audio = go.AddComponent<AudioManager>();
            audio.buttonSelect = Ev("event:/ui/select");
            audio.buttonSelectShop = Ev("event:/ui/select_shop");
            audio.letterSoundStandard = Ev("event:/ui/letter");
            audio.letterSoundRed = Ev("event:/ui/letter_red");
            var music = go.AddComponent<MusicPlayer>();
            // Thirteen tracks with paths event:/music/0 to event:/music/12; the tests expect boss
            // hind music to start track 8 and the boss intro track 2.
            music.musicTracks = Enumerable.Range(0, 13).Select(i =>
            {
                var helper = new GameObject("Track" + i).AddComponent<MusicHelper>();
                helper.eventName = Ev("event:/music/" + i);
                return helper;
            }).ToArray();
            go.AddComponent<GameDataHelper>().jackSaysKillQuotes = true;
            PlayerDataHelper.instance = go.AddComponent<PlayerDataHelper>();
            var jack = go.AddComponent<JackVoiceHelper>();
            jack.talkingProtagQuotes = new JackVoiceGroup { categories = new Cat[0] };
            jack.voiceGroup = new[] { new JackVoiceGroup { categories = new[] { Cat.Damage, Cat.Soda }, cooldownTime = 1f } };
            // GameOver has chance 0, so it is expected never to play; only Damage and Soda share
            // the group with the 1-second cooldown.
            jack.jackVoiceCategory = new[] { Category(Cat.Damage, 0.5f, 1f), Category(Cat.Soda, 0.2f, 1f), Category(Cat.Finish, 0.9f, 1f), Category(Cat.GameOver, 1f, 0f), Category(Cat.StartFloor, 0.1f, 1f) };
        });
        Frames(1);
        // Dropping whatever start-up played lets each assert compare played from empty.
        RuntimeManager.played.Clear();
    }

    [Fact]
    public void SoundsMusicVoiceAndLoopsReachFmod()
    {
        BuildAudio();
        AudioManager.instance.PlayButtonSelect(AudioManager.ButtonType.shop);
        AudioManager.instance.PlayButtonSelect(AudioManager.ButtonType.small);
        AudioManager.instance.PlayLetterSound(9);
        MusicPlayer.instance.PlayBossHindMusic(2);
        JackVoiceHelper.Say(Cat.Damage);
        // Calls and expected paths match one to one, in order: shop button, small button, letter 9
        // (standard sound), boss hind music, Damage voice.
        Assert.Equal(new[] { "event:/ui/select_shop", "event:/ui/select", "event:/ui/letter", "event:/music/8", "event:/Voice Over/vo_jack/Damage" }, RuntimeManager.played);
        // The argument 2 is expected as the intensity parameter on track 8's instance.
        Assert.Equal(2f, Instance("event:/music/8").parameters["music_boss_07_intensity"]);
        MusicPlayer.instance.PlayBossMusicIntro();
        Assert.Equal(0f, Instance("event:/music/2").parameters["music_boss"]);

        GameObject loopObject = null;
        Host.Build(() =>
        {
            loopObject = new GameObject("Loop");
            var loop = loopObject.AddComponent<MyFmodAudioLoop>();
            loop.playOnEnable = true;
            loop.soundData = new MyFmodSoudData { soundToPlay = Ev("event:/sfx/fan"), parameterToChange = "on", Target = loopObject };
        });
        // playOnEnable with the object built active is expected to set the parameter to 1;
        // deactivating sets it to 0.
        Assert.Equal(1f, Instance("event:/sfx/fan").parameters["on"]);
        loopObject.SetActive(false);
        Assert.Equal(0f, Instance("event:/sfx/fan").parameters["on"]);
        // Enabled again, the loop sounds again.
        loopObject.SetActive(true);
        Assert.Equal(1f, Instance("event:/sfx/fan").parameters["on"]);
    }

    [Fact]
    public void VoiceKeepsCooldownPriorityAndChance()
    {
        BuildAudio();
        JackVoiceHelper.Say(Cat.Damage);
        JackVoiceHelper.Say(Cat.Finish);
        JackVoiceHelper.Say(Cat.GameOver);
        // In one frame Damage and Finish play, while GameOver (chance 0) and StartFloor are
        // expected to stay silent.
        JackVoiceHelper.Say(Cat.StartFloor);
        Frames(1);
        // Soda shares Damage's group, whose 1-second cooldown is still running one frame later.
        JackVoiceHelper.Say(Cat.Soda);
        Assert.Equal(new[] { "event:/Voice Over/vo_jack/Damage", "event:/Voice Over/vo_jack/Finish" }, RuntimeManager.played);
        // The test relies on 61 frames outlasting cooldownTime 1, so Soda may play now.
        Frames(61);
        JackVoiceHelper.Say(Cat.Soda);
        // StartFloor in the same frame as Soda stays silent, leaving three entries in all.
        JackVoiceHelper.Say(Cat.StartFloor);
        Assert.Equal("event:/Voice Over/vo_jack/Soda", RuntimeManager.played.Last());
        Assert.Equal(3, RuntimeManager.played.Count);
    }
}
