// Stand-in for Unity's Text, FontData and Font (UnityEngine.UI, UnityEngine): the text and its font settings are stored; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public class FontData
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }
}

namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
