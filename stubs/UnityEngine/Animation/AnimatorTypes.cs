// Stand-in for Unity's animator value types (UnityEngine): state info, clip info, parameters and update mode.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        internal int layer;

        public float normalizedTime { get; internal set; }
        public float length { get { return 1f; } }

        public bool IsName(string name)
        {
            return this.name != null && (name == this.name || name == Animator.LayerName(layer) + "." + this.name);
        }
    }

    public struct AnimatorClipInfo
    {
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
}
