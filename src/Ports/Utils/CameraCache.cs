using UnityEngine;

namespace Ports.Utils
{
    /// <summary>
    /// Keeps the main camera once found, so callers don't search for it every frame.
    /// </summary>
    public static class CameraCache
    {
        private static Camera cached;

        public static Camera main
        {
            get
            {
                if (!cached)
                {
                    cached = Camera.main;
                }
                return cached;
            }
        }

        public static bool exists
        {
            get { return main != null; }
        }
    }
}
