/*
 * Asset holding face scar sprite arrays, one for male and one for female avatars.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "FaceScar", menuName = "Player Avatar/Sprites/FaceScar", order = 0)]
    public class PlayerSpriteFaceScarScriptable : ScriptableObject
    {
        public Sprite[] maleSprite;
        public Sprite[] femaleSprite;
    }
}
