/*
 * Asset holding beard sprite arrays, one for male and one for female avatars.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Beard", menuName = "Player Avatar/Sprites/Beard", order = 0)]
    public class PlayerSpriteBeardScriptable : ScriptableObject
    {
        public Sprite[] maleSprite;
        public Sprite[] femaleSprite;
    }
}
