/*
 * Asset with clothes texture arrays for male and female avatars, plus an array of display names.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Clothes", menuName = "Player Avatar/Textures/Clothes", order = 0)]
    public class PlayerTextureClothesScriptable : ScriptableObject
    {
        public Texture[] textureMale;
        public Texture[] textureFemale;
        public string[] displayName;
    }
}
