/*
 * Asset holding one array of bandana textures, not split by sex.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Bandana", menuName = "Player Avatar/Textures/Bandana", order = 0)]
    public class PlayerTextureBandanaScriptable : ScriptableObject
    {
        public Texture[] texture;
    }
}
