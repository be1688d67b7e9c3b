/*
 * Asset with cape texture arrays for male and female avatars, plus arrays of hair-enabled flags
 * and display names.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Cape", menuName = "Player Avatar/Textures/Cape", order = 0)]
    public class PlayerTextureCapeScriptable : ScriptableObject
    {
        public Texture[] textureMale;
        public Texture[] textureFemale;
        public bool[] isHairEnabled;
        public string[] displayName;
    }
}
