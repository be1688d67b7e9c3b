// Stand-in for Unity's lights, reflection probes, occlusion portals and render settings (UnityEngine): values are stored and read back; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public class ReflectionProbe : Behaviour
    {
        /// <summary>
        /// Renders nothing and returns nothing, while Unity's RenderProbe starts a render and
        /// returns its id.
        /// </summary>
        public void RenderProbe()
        {
        }
    }

    public class OcclusionPortal : Component
    {
        public bool open { get; set; } = true;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static Material skybox { get; set; }
        public static float ambientIntensity { get; set; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            Reset();
            EngineLoop.onReset += Reset;
        }

        private static void Reset()
        {
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            skybox = null;
            ambientIntensity = 1f;
        }
    }
}
