// Stand-in for Unity's VideoPlayer and VideoClip (UnityEngine.Video): nothing is decoded; a playing clip's time advances each frame, so it reaches its end.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length { get; internal set; }
        public double frameRate { get; internal set; }
        public ulong frameCount { get { return (ulong)(length * frameRate); } }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private static readonly List<VideoPlayer> players = new List<VideoPlayer>();
        private bool preparing;

        public event EventHandler prepareCompleted;

        public VideoClip clip { get; set; }
        public bool isLooping { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPrepared { get; private set; }
        public double time { get; set; }
        public ulong frameCount { get { return clip == null ? 0UL : clip.frameCount; } }

        public long frame
        {
            get
            {
                long last = (long)frameCount - 1;
                return last < 0 ? 0 : System.Math.Min((long)(time * clip.frameRate), last);
            }
            set
            {
                time = clip == null || clip.frameRate <= 0 ? 0 : value / clip.frameRate;
            }
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.afterUpdate += StepAll;
            EngineLoop.onReset += players.Clear;
        }

        private static void StepAll()
        {
            foreach (VideoPlayer player in players.ToArray())
            {
                player.Step();
            }
        }

        private void OnEnable()
        {
            players.Add(this);
        }

        private void OnDisable()
        {
            players.Remove(this);
            isPlaying = false;
        }

        public void Prepare()
        {
            // Prepare only sets a flag here. The next afterUpdate step marks the player prepared
            // and raises prepareCompleted, and nothing is decoded.
            preparing = true;
        }

        public void Play()
        {
            // Play marks the player prepared at once here, while Unity first prepares the clip
            // asynchronously and only then reports isPrepared.
            isPrepared = true;
            preparing = false;
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
            preparing = false;
            time = 0;
        }

        private void Step()
        {
            if (preparing)
            {
                preparing = false;
                isPrepared = true;
                if (prepareCompleted != null)
                {
                    prepareCompleted(this);
                }
            }
            if (!isPlaying)
            {
                return;
            }
            double length = clip == null ? 0 : clip.length;
            if (time >= length)
            {
                time = 0;
            }
            time += Time.unscaledDeltaTime;
            if (time >= length)
            {
                if (isLooping)
                {
                    time = length > 0 ? time % length : 0;
                }
                else
                {
                    time = length;
                    isPlaying = false;
                }
            }
        }
    }
}
