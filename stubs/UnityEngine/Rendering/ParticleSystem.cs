// Stand-in for Unity's ParticleSystem (UnityEngine): play state and module values are stored and read back; no particles are simulated. A system plays when enabled (playOnAwake) and stops when disabled.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private MinMaxGradient startColor = new MinMaxGradient(Color.white);
        private ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
        private float radius = 1f;

        public bool isPlaying { get; private set; }
        public float startSize { get; set; } = 1f;
        public MainModule main { get { return new MainModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                system.isPlaying = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                system.isPlaying = false;
            }
        }

        /// <summary>
        /// Play starts on every enable, since there is no playOnAwake setting to turn it off as
        /// there is in Unity.
        /// </summary>
        private void OnEnable()
        {
            isPlaying = true;
        }

        private void OnDisable()
        {
            isPlaying = false;
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
            public ParticleSystemScalingMode scalingMode { get { return system.scalingMode; } set { system.scalingMode = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float radius { get { return system.radius; } set { system.radius = value; } }
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }
        }
    }

    public enum ParticleSystemScalingMode
    {
        Hierarchy = 0,
        Local = 1,
        Shape = 2
    }
}
