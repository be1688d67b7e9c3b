/*
 * Asset with one array of helmet textures, plus arrays of hair-enabled flags and display names.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Helmet", menuName = "Player Avatar/Textures/Helmet", order = 0)]
    public class PlayerTextureHelmetScriptable : ScriptableObject
    {
        public Texture[] texture;
        public bool[] isHairEnabled;
        public string[] displayName;
    }
}
