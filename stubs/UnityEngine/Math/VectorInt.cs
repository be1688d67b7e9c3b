// Stand-in for Unity's Vector2Int and Vector3Int (UnityEngine): the integer vector types, named by the code (no members used).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2Int
    {
    }

    [Serializable]
    public struct Vector3Int
    {
    }
}
