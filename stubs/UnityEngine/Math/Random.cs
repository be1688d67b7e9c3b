// Stand-in for Unity's Random (UnityEngine): seedable, backed by System.Random; reseeded with 0 when the world is reset.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Starts from seed 0 and is reseeded with 0 on a world reset, so runs repeat; Unity seeds
        /// from an arbitrary value at startup and uses another generator, so its numbers differ
        /// even for the same seed.
        /// </summary>
        private static System.Random s_Random = new System.Random(0);

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.onReset += () => InitState(0);
        }

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        public static float value { get { return s_Random.Next(0x1000001) / (float)0x1000000; } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return s_Random.Next(minInclusive, maxExclusive);
            }
            if (minInclusive > maxExclusive)
            {
                return minInclusive - s_Random.Next(0, minInclusive - maxExclusive);
            }
            return minInclusive;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
