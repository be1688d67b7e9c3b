/*
 * Asset holding head sprite arrays, one for male and one for female avatars.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Head", menuName = "Player Avatar/Sprites/Head", order = 0)]
    public class PlayerSpriteHeadScriptable : ScriptableObject
    {
        public Sprite[] male;
        public Sprite[] female;
    }
}
