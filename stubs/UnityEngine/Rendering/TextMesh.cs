// Stand-in for Unity's TextMesh (UnityEngine): text and colour are stored and read back; nothing is drawn.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
