/*
 * Asset holding a plain array of sprites set in the inspector.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "SpriteArray", menuName = "SpriteSystem/Sprite Array")]
    public class SpriteArrayScriptable : ScriptableObject
    {
        public Sprite[] sprites;
    }
}
