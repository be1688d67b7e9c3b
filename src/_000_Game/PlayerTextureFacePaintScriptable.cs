/*
 * Asset holding one array of face paint textures, not split by sex.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "FacePaint", menuName = "Player Avatar/Textures/FacePaint", order = 0)]
    public class PlayerTextureFacePaintScriptable : ScriptableObject
    {
        public Texture[] texture;
    }
}
