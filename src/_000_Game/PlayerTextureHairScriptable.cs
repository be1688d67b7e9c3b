/*
 * Asset holding one array of hair textures, not split by sex.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Hair", menuName = "Player Avatar/Textures/Hair", order = 0)]
    public class PlayerTextureHairScriptable : ScriptableObject
    {
        public Texture[] texture;
    }
}
