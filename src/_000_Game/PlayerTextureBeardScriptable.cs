/*
 * Asset holding one array of beard textures, not split by sex.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Beard", menuName = "Player Avatar/Textures/Beard", order = 0)]
    public class PlayerTextureBeardScriptable : ScriptableObject
    {
        public Texture[] texture;
    }
}
