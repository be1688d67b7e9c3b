/*
 * On Awake, loads the AvatarSprites resource, puts an instantiated copy in the static Avatar
 * field, and keeps this object across scene loads.
 */
using UnityEngine;

namespace _000_Game
{
    public class AvatarScriptableInstance : MonoBehaviour
    {
        public static PlayerAvatarSpriteReferences Avatar;

        private void Awake()
        {
            Avatar = Instantiate(Resources.Load<PlayerAvatarSpriteReferences>("AvatarSprites"));
            DontDestroyOnLoad(this);
        }
    }
}
