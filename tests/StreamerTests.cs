/*
 * Drives the streamer screen through scene setup and frame stepping, checking which mascot voice
 * events it plays, what its balloon reveals and how the retry button behaves. Each test starts
 * from Screen, which builds the game master and player and empties the shared FMOD played list, so
 * later assertions see only voices from the step under test. The Voices prefix turns a played
 * event back into its StringMap key, and Said lets that key's text be compared with the balloon.
 * The chat test builds its own mascot and chat by hand and uses Call to record each event in
 * order.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StreamerTests : World
{
    /// <summary>
    /// Every streamer voice event starts with this prefix, so stripping its length gives the
    /// StringMap key: Voices + "MC_PRESHOP_1" leaves "MC_PRESHOP_1".
    /// </summary>
    const string Voices = "event:/Voice Over/vo_streamer/";

    static StreamerScreen Screen()
    {
        Host.Build(Scenes.BuildGameMaster);
        Scenes.BuildPlayer(Vector3.zero);
        Frames(5);
        // Cleared after the five setup frames so that voices played while the scene starts don't
        // count against the single-voice checks.
        FMODUnity.RuntimeManager.played.Clear();
        return StreamerScreen.instance;
    }

    // The balloon's line as read, without the colour tags that hide the letters not yet said.
    static string Said(Text balloon)
    {
        return Regex.Replace(balloon.text, "<[^>]*>", "");
    }

    [Fact]
    public void GameOverScreenShowsAMascotLineAndRetryStartsARestart()
    {
        StreamerScreen screen = Screen();
        StreamerScreen.ShowGameoverScreen();
        Frames(5);
        Assert.True(StreamerScreen.IsOnStreamerMode());
        // The retry button stays hidden until the intro animation completes.
        Assert.False(screen.retryButton.activeSelf);
        screen.IntroAnimationComplete();
        string voice = Assert.Single(FMODUnity.RuntimeManager.played);
        Assert.StartsWith(Voices + "MC_", voice);
        string mood;
        // The mood from the out parameter is ignored; only the key's text is compared with what
        // the balloon has revealed.
        Assert.Equal(StringMap.GetText(voice.Substring(Voices.Length), out mood), Said(screen.mascotSys.balloonText));
        Assert.True(StreamerScreen.IsNotOnRestart());
        Assert.True(Host.Click(screen.retryButton));
        Assert.False(screen.retryButton.activeSelf);
        Assert.False(StreamerScreen.IsNotOnRestart());
    }

    // On the game over screen a line ending in a mood tag is said in full without the tag.
    [Fact]
    public void AMascotLineEndingInAMoodTagIsSaidWithoutTheTag()
    {
        StreamerScreen screen = Screen();
        StreamerScreen.ShowGameoverScreen();
        Frames(5);
        screen.mascotSys.TalkAgain("SEE YOU NEXT RUN /smile");
        Frames(5);
        // The space before the tag is kept in the said text.
        Assert.Equal("SEE YOU NEXT RUN ", Said(screen.mascotSys.balloonText));
        Assert.True(screen.mascotSys.FinishedTalking());
    }

    // A kiosk build counts its retries and, at the session's death limit, sends the player to the main menu instead.
    [Fact]
    public void KioskRetriesEndAtTheDeathLimit()
    {
        StreamerScreen screen = Screen();
        GameDataHelper.i.isKiosk = true;
        GameDataHelper.i.demoMaxDeathsPerSession = 2;
        for (int death = 1; death <= 2; death++)
        {
            StreamerScreen.ShowGameoverScreen();
            Frames(5);
            screen.IntroAnimationComplete();
            Assert.True(Host.Click(screen.retryButton));
            Assert.Equal(death, CurrentSaveData.GetInt("DEMODEATHS", 0));
            // With a limit of 2, the first retry starts a restart and the second does not, because
            // that death reaches the limit.
            Assert.Equal(death == 1, !StreamerScreen.IsNotOnRestart());
            Frames(120);
        }
        Assert.Equal(Scenes.Title, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    // The elevator screen talks about the shop 2 s after it opens, the after-shop screen at once, unless the no-talk chance wins;
    // neither shows the retry button.
    [Theory]
    [InlineData(false, 0f, "MC_PRESHOP_", "MC_ENDLESS_GAMEOVER_")]
    [InlineData(true, 0f, "MC_AFTER_PURCHASE_", "MC_AFTER_PURCHASE_")]
    [InlineData(false, 1f, null, null)]
    [InlineData(true, 1f, null, null)]
    public void ElevatorAndAfterShopScreensTalkUnlessTheChanceSaysNo(bool afterShop, float noTalkChance, string line, string otherLine)
    {
        StreamerScreen screen = Screen();
        GameDataHelper.i.streamerNoTalkChanceOnShop = noTalkChance;
        StreamerScreen.ShowElevatorScreen();
        Frames(110);
        Assert.True(StreamerScreen.IsOnStreamerMode());
        // Checked before the further 20 frames, so the elevator screen has not spoken on its own
        // yet.
        Assert.Empty(FMODUnity.RuntimeManager.played);
        Frames(20);
        if (afterShop)
        {
            // Cleared again so that only the after-shop screen's voice is counted.
            FMODUnity.RuntimeManager.played.Clear();
            StreamerScreen.ShowAftershopScreen();
            Assert.True(screen.timerText.transform.parent.gameObject.activeSelf);
        }
        screen.IntroAnimationComplete();
        Assert.False(screen.retryButton.activeSelf);
        if (line == null)
        {
            Assert.Empty(FMODUnity.RuntimeManager.played);
            return;
        }
        string key = Assert.Single(FMODUnity.RuntimeManager.played).Substring(Voices.Length);
        // The elevator screen may pick either line family, so both prefixes are accepted; the key
        // is passed as the failure message.
        Assert.True(key.StartsWith(line) || key.StartsWith(otherLine), key);
        string mood;
        // The stand-in's voices have no length, so a line said while another voice plays is not revealed yet.
        if (!afterShop)
        {
            Assert.Equal(StringMap.GetText(key, out mood), Said(screen.mascotSys.balloonText));
        }
    }

    // A chat says its numbered lines in turn with their voices, calls each line's events and the last-line ones, then its end.
    [Fact]
    public void ChatSaysItsLinesAndCallsTheirEvents()
    {
        Screen();
        List<string> calls = new List<string>();
        ChatSystem chat = null;
        Text balloon = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject("Chat");
            MascotSys mascot = go.AddComponent<MascotSys>();
            mascot.mascotType = MascotSys.MascotType.MrCortex;
            mascot.expressions = new Animator[0];
            mascot.mutePcShortcut = new GameObject[0];
            GameObject box = new GameObject("Balloon");
            box.transform.SetParent(go.transform);
            balloon = mascot.balloonText = new GameObject("Text").AddComponent<Text>();
            balloon.transform.SetParent(box.transform);
            chat = go.AddComponent<ChatSystem>();
            chat.chatKey = "MC_PRESHOP_1";
            chat.autoplay = true;
            chat.mascotSys = mascot;
            // Events are matched to lines by chatIndex, not by array order: 0 fires with the first
            // line, 1 with the second, and -1 with the last, which here is also the second.
            chat.chatEventCalls = new[] { Call(1, calls, "second"), Call(-1, calls, "last"), Call(0, calls, "first") };
            chat.whenChatFinishes = new UnityEngine.Events.UnityEvent();
            chat.whenChatFinishes.AddListener(() => calls.Add("end"));
        });
        Frames(30);
        string mood;
        Assert.Equal(StringMap.GetText("MC_PRESHOP_1", out mood), Said(balloon));
        Assert.Equal(new[] { "first" }, calls);
        Frames(120);
        Assert.Equal(StringMap.GetText("MC_PRESHOP_2", out mood), Said(balloon));
        // MC_PRESHOP_2 is the chat's last line, so its own event and the -1 event fire together.
        Assert.Equal(new[] { "first", "second", "last" }, calls);
        Frames(120);
        Assert.Equal(new[] { "first", "second", "last", "end" }, calls);
        // Only voice events under the prefix are compared, in the order they were played.
        Assert.Equal(new[] { Voices + "MC_PRESHOP_1", Voices + "MC_PRESHOP_2" }, FMODUnity.RuntimeManager.played.FindAll(e => e.StartsWith(Voices)));
    }

    /// <summary>
    /// Builds a call for one line index whose single UnityEvent appends name to calls.
    /// </summary>
    static ChatEventCall Call(int index, List<string> calls, string name)
    {
        UnityEngine.Events.UnityEvent e = new UnityEngine.Events.UnityEvent();
        e.AddListener(() => calls.Add(name));
        return new ChatEventCall { chatIndex = index, eventsToCall = new[] { e } };
    }
}
