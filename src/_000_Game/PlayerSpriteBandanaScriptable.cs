/*
 * Asset holding bandana sprite arrays, one for male and one for female avatars.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Bandana", menuName = "Player Avatar/Sprites/Bandana", order = 0)]
    public class PlayerSpriteBandanaScriptable : ScriptableObject
    {
        public Sprite[] maleSprite;
        public Sprite[] femaleSprite;
    }
}
