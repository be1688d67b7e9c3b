/*
 * Asset holding two single shield textures, a normal one and a side one.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Shield", menuName = "Player Avatar/Textures/Shield", order = 0)]
    public class PlayerTextureShieldScriptable : ScriptableObject
    {
        public Texture normal;
        public Texture side;
    }
}
