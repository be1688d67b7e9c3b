// Stand-in for Unity's Time (UnityEngine): simulated; each frame advances by Host.frameTime (scaled by timeScale),
// with fixed steps of the same length.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, fixedNow, unscaledNow;
        internal static bool inFixedStep;
        static float frameDelta;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Fixed steps here are always one frame long and cannot be set, unlike Unity, whose
        /// fixedDeltaTime has its own settable value.
        /// </summary>
        public static float fixedDeltaTime { get { return Host.frameTime; } }
        public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Host.frameTime;
            frameDelta = Host.frameTime * timeScale;
            now += frameDelta;
            unscaledNow += Host.frameTime;
        }

        internal static bool FixedStep()
        {
            inFixedStep = fixedNow + fixedDeltaTime <= now + 1e-6;
            if (inFixedStep)
            {
                fixedNow += fixedDeltaTime;
            }
            return inFixedStep;
        }

        internal static void Reset()
        {
            now = fixedNow = unscaledNow = 0;
            frameDelta = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            inFixedStep = false;
        }
    }
}
