/*
 * Asset holding mustache sprite arrays, one for male and one for female avatars.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Mustache", menuName = "Player Avatar/Sprites/Mustache", order = 0)]
    public class PlayerSpriteMustacheScriptable : ScriptableObject
    {
        public Sprite[] maleSprite;
        public Sprite[] femaleSprite;
    }
}
