// Stand-in for Unity's Vector2Int and Vector3Int (UnityEngine): integer vectors.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2Int
    {
        public int x;
        public int y;
    }

    [Serializable]
    public struct Vector3Int
    {
        public int x;
        public int y;
        public int z;
    }
}
