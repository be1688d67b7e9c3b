/*
 * Applies the ear from the shared avatar asset: with isHd it sets this UI Image's sprite,
 * otherwise the mesh material's main texture, and isCartoon picks the cartoon or normal group.
 */
using _000_Game.Interface;
using UnityEngine;
using UnityEngine.UI;

namespace _000_Game
{
    [RequireComponent(typeof(OnPlayerUpdate))]
    public class EarUpdate : MonoBehaviour, IUpdatePlayerAvatar
    {
        [SerializeField] private bool isHd;
        [SerializeField] private bool isCartoon;

        public void OnUpdateThis()
        {
            if (isHd) GetComponent<Image>().sprite = isCartoon ? AvatarScriptableInstance.Avatar.baseCartoon.earSprite : AvatarScriptableInstance.Avatar.baseNormal.earSprite;
            else GetComponent<MeshRenderer>().material.mainTexture = isCartoon ? AvatarScriptableInstance.Avatar.baseCartoon.ear : AvatarScriptableInstance.Avatar.baseNormal.ear;
        }
    }
}
