/*
 * Asset holding one array of ear textures, not split by sex.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Ear", menuName = "Player Avatar/Textures/Ear", order = 0)]
    public class PlayerTextureEarScriptable : ScriptableObject
    {
        public Texture[] texture;
    }
}
