/*
 * Applies hair from the shared avatar asset to this UI Image's sprite when isHd is set, otherwise
 * to the mesh material's main texture, with isCartoon choosing the group. It also shows or hides
 * that image or renderer from baseIsHairEnabled.
 */
using _000_Game.Interface;
using UnityEngine;
using UnityEngine.UI;

namespace _000_Game
{
    [RequireComponent(typeof(OnPlayerUpdate))]
    public class HairUpdate : MonoBehaviour, IUpdatePlayerAvatar
    {
        [SerializeField] private bool isHd;
        [SerializeField] private bool isCartoon;

        public void OnUpdateThis()
        {
            if (isHd)
            {
                var img = GetComponent<Image>();
                
                img.sprite = isCartoon ? AvatarScriptableInstance.Avatar.baseCartoon.hairSprite : AvatarScriptableInstance.Avatar.baseNormal.hairSprite;
                // The sprite is assigned even when hair is disabled, so it is already in place
                // once the flag turns on.
                img.enabled = AvatarScriptableInstance.Avatar.baseIsHairEnabled;
            }
            else
            {
                var mesh = GetComponent<MeshRenderer>();
                
                mesh.material.mainTexture = isCartoon ? AvatarScriptableInstance.Avatar.baseCartoon.hair : AvatarScriptableInstance.Avatar.baseNormal.hair;
                mesh.enabled = AvatarScriptableInstance.Avatar.baseIsHairEnabled;
            }
        }
    }
}
