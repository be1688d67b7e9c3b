/*
 * Asset holding one array of ear sprites, not split by sex.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Ear", menuName = "Player Avatar/Sprites/Ear", order = 0)]
    public class PlayerSpriteEarScriptable : ScriptableObject
    {
        public Sprite[] sprite;
    }
}
