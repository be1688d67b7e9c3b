/*
 * Tests MyVideoPlayer and nearby cutscene pieces. Player builds a GameObject holding a
 * MyVideoPlayer, a VideoPlayer, a RawImage, the clip list and new start and complete events, so
 * listeners can be attached. Clips come from Host.VideoClip. The tests check that clips play in
 * order and the last one loops, the logo-passed flag, pausing and completion, the chapter title
 * text, and ending or skipping the opening into Stage1.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class VideoTests : World
{
    static MyVideoPlayer Player(params VideoClip[] clips)
    {
        MyVideoPlayer player = null;
        // The player is assigned inside the build callback and returned after it.
        Host.Build(() =>
        {
            GameObject go = new GameObject("Video");
            player = go.AddComponent<MyVideoPlayer>();
            player.videoPlayer = go.AddComponent<VideoPlayer>();
            player.rawImage = go.AddComponent<RawImage>();
            player.videoclips = clips;
            player.onStart = new UnityEvent();
            player.onComplete = new UnityEvent();
        });
        return player;
    }

    [Fact]
    public void IntroThenLogoThenLoopingClipAndTheLogoIsMarkedPassed()
    {
        VideoClip intro = Host.VideoClip("Intro", 1, 30), logo = Host.VideoClip("Logo", 0.5, 30), ova = Host.VideoClip("Ova", 2, 30);
        MyVideoPlayer player = Player(intro, logo, ova);
        int started = 0;
        player.onStart.AddListener(() => started++);
        Frames(2);
        // The image stays black until playback starts and turns white once the first clip plays.
        Assert.Equal(Color.black, player.rawImage.color);
        Frames(10);
        Assert.Equal(1, started);
        Assert.Equal(Color.white, player.rawImage.color);
        // Clips play in array order: intro, then logo, then the last clip.
        Assert.Same(intro, player.videoPlayer.clip);
        Assert.True(player.videoPlayer.isPlaying);
        Frames(60);
        Assert.Same(logo, player.videoPlayer.clip);
        // The logo counts as passed only once the last clip starts, and that also sets the static
        // NextCutscene.logoHasPassed, which World resets for each test.
        Assert.False(player.LogoHasPassed());
        Frames(32);
        Assert.Same(ova, player.videoPlayer.clip);
        // The last clip loops and is still playing 300 frames later.
        Assert.True(player.videoPlayer.isLooping);
        Assert.True(player.LogoHasPassed());
        Assert.True(NextCutscene.logoHasPassed);
        Frames(300);
        Assert.Same(ova, player.videoPlayer.clip);
        Assert.True(player.videoPlayer.isPlaying);
    }

    [Fact]
    public void ASingleClipCompletesAndTheGamePauseHaltsIt()
    {
        Host.Build(() => Scenes.BuildGameMaster());
        MyVideoPlayer player = Player(Host.VideoClip("Opening", 1, 30));
        int completed = 0;
        player.onComplete.AddListener(() => completed++);
        Frames(30);
        // The game is flagged playable before the pause message is sent with false as its
        // argument.
        MadMulletCopTM.FlagIsPlayable();
        MadMulletCopTM.instance.SendMessage("PauseGame", false);
        Frames(120);
        // While paused the clip stops and no completion fires; after unpausing, completion fires
        // exactly once.
        Assert.False(player.videoPlayer.isPlaying);
        Assert.Equal(0, completed);
        MadMulletCopTM.UnpauseGame();
        Frames(60);
        Assert.Equal(1, completed);
    }

    [Theory]
    [InlineData(false, "CHAPTER 2")]
    [InlineData(true, "EPILOGUE")]
    public void ChapterTitleShowsTheCurrentChapterOrTheEpilogue(bool epilogue, string shown)
    {
        Host.Build(() => Scenes.BuildGameMaster());
        // Chapter index 1 is shown one-based as "CHAPTER 2".
        MMC.SetCurrentChapterHC(1);
        NewChapterScreenTitle title = null;
        Host.Build(() =>
        {
            title = new GameObject("NewChapterTitle").AddComponent<NewChapterScreenTitle>();
            title.chapterTitle = new[] { new GameObject("Main").AddComponent<Text>() };
            title.chapterTitleName = new[] { new GameObject("Name").AddComponent<Text>() };
            // The title is built inactive so that ShowEpilogueTitle can run before activation sets
            // the text, which gives "EPILOGUE" instead.
            title.gameObject.SetActive(false);
        });
        Frames(5);
        if (epilogue)
        {
            title.ShowEpilogueTitle();
        }
        title.gameObject.SetActive(true);
        Frames(1);
        Assert.Equal(shown, title.chapterTitleName[0].text);
    }

    [Theory]
    [InlineData(false, 200)]
    [InlineData(true, 90)]
    public void OpeningEndsOrIsSkippedIntoTheChapterIntroStage(bool holdSkip, int frames)
    {
        // The opening is loaded after the title. The skip case holds Space for 90 frames and the
        // other case waits 200 frames for the opening to end.
        OptionsTests.OpenTitle();
        Host.LoadScene(Scenes.Opening);
        Frames(2);
        Assert.True(CutsceneSkipper.isOnCutscene);
        if (holdSkip)
        {
            Host.Press(KeyCode.Space);
        }
        Frames(frames);
        // Space is released in both cases, even when it was never pressed.
        Host.Release(KeyCode.Space);
        Frames(60);
        Assert.Equal(Scenes.Stage1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(CutsceneSkipper.isOnCutscene);
    }
}
