/*
 * Asset holding one array of face scar textures, not split by sex.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "FaceScar", menuName = "Player Avatar/Textures/FaceScar", order = 0)]
    public class PlayerTextureFaceScarScriptable : ScriptableObject
    {
        public Texture[] texture;
    }
}
