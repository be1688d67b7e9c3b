/*
 * Asset with armor texture arrays for male and female avatars, plus an array of display names.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Armor", menuName = "Player Avatar/Textures/Armor", order = 0)]
    public class PlayerTextureArmorScriptable : ScriptableObject
    {
        public Texture[] maleTexture;
        public Texture[] femaleTexture;
        public string[] displayName;
    }
}
