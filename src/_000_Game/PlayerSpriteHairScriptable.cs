/*
 * Asset holding hair sprite arrays, one for male and one for female avatars.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Hair", menuName = "Player Avatar/Sprites/Hair", order = 0)]
    public class PlayerSpriteHairScriptable : ScriptableObject
    {
        public Sprite[] maleSprite;
        public Sprite[] femaleSprite;
    }
}
