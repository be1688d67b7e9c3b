/*
 * Asset holding eye patch sprite arrays, one for male and one for female avatars.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "EyePatch", menuName = "Player Avatar/Sprites/EyePatch", order = 0)]
    public class PlayerSpriteEyePatchScriptable : ScriptableObject
    {
        public Sprite[] maleSprite;
        public Sprite[] femaleSprite;
    }
}
