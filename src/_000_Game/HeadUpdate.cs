using _000_Game.Interface;
using _000_Game.SpriteSystem.MonoBehaviour.ImageChange;
using _000_Game.SpriteSystem.MonoBehaviour.MaterialChange;
using UnityEngine;

namespace _000_Game
{
    [RequireComponent(typeof(OnPlayerUpdate))]
    public class HeadUpdate : MonoBehaviour, IUpdatePlayerAvatar
    {
        [SerializeField] private bool isHd;
        
        /// <summary>
        /// The head's frames go to the sprite or texture changer beside it: sprites with isHd,
        /// textures otherwise.
        /// </summary>
        public void OnUpdateThis()
        {
            if (isHd) GetComponent<ImageChangeSprite>().SetSpriteArray(AvatarScriptableInstance.Avatar.baseNormal.headSprite);
            else GetComponent<MatChangeTexture>().SetTextureArray(AvatarScriptableInstance.Avatar.baseNormal.head);
        }
    }
}
