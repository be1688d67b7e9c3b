/*
 * Asset holding face paint sprite arrays, one for male and one for female avatars.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "FacePaint", menuName = "Player Avatar/Sprites/FacePaint", order = 0)]
    public class PlayerSpriteFacePaintScriptable : ScriptableObject
    {
        public Sprite[] maleSprite;
        public Sprite[] femaleSprite;
    }
}
