/*
 * Asset holding one array of mustache textures, not split by sex.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Mustache", menuName = "Player Avatar/Textures/Mustache", order = 0)]
    public class PlayerTextureMustacheScriptable : ScriptableObject
    {
        public Texture[] texture;
    }
}
