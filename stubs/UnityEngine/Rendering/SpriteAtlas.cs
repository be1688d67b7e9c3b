// Stand-in for Unity's SpriteAtlas and SpriteAtlasManager (UnityEngine.U2D): atlases are plain assets; nothing requests them.
using System;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
    }

    public static class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
    }
}
