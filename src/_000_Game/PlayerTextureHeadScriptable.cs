/*
 * Asset holding head texture arrays, one for male and one for female avatars.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Head", menuName = "Player Avatar/Textures/Head", order = 0)]
    public class PlayerTextureHeadScriptable : ScriptableObject
    {
        public Texture[] male;
        public Texture[] female;
    }
}
