/*
 * Asset holding body texture arrays, one for male and one for female avatars.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Body", menuName = "Player Avatar/Textures/Body", order = 0)]
    public class PlayerTextureBodyScriptable : ScriptableObject
    {
        public Texture[] male;
        public Texture[] female;
    }
}
