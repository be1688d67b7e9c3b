// The OPENING scene, built in code as the editor would have saved it: the opening video, whose end (or a
// held skip) hands on to the chapter's intro stage through OpeningHelper; and the game master's cheat codes.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scenes
{
    // Length of the opening video.
    public const float OpeningSeconds = 3f;

    static void RegisterOpening()
    {
        Host.RegisterScene(Opening, BuildOpening);
    }

    static void BuildOpening()
    {
        OpeningHelper helper = new GameObject("OpeningHelper").AddComponent<OpeningHelper>();
        GameObject go = new GameObject("OpeningVideo");
        MyVideoPlayer video = go.AddComponent<MyVideoPlayer>();
        video.videoPlayer = go.AddComponent<VideoPlayer>();
        video.rawImage = go.AddComponent<RawImage>();
        video.videoclips = new[] { Host.VideoClip("Opening", OpeningSeconds, 30) };
        video.onStart = new UnityEvent();
        video.onComplete = new UnityEvent();
        video.onComplete.AddPersistentListener(helper, "OpeningFinished");
        helper.disableOnSceneSkip = new[] { go };
    }
}
