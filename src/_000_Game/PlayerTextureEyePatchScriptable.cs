/*
 * Asset holding one array of eye patch textures, not split by sex.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "EyePatch", menuName = "Player Avatar/Textures/EyePatch", order = 0)]
    public class PlayerTextureEyePatchScriptable : ScriptableObject
    {
        public Texture[] texture;
    }
}
