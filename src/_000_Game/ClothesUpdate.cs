/*
 * Sets this mesh's material texture to the clothes texture from the shared avatar asset, taking
 * the cartoon group when isCartoon is set.
 */
using _000_Game.Interface;
using UnityEngine;

namespace _000_Game
{
    [RequireComponent(typeof(OnPlayerUpdate))]
    public class ClothesUpdate : MonoBehaviour, IUpdatePlayerAvatar
    {
        [SerializeField] private bool isCartoon;
        
        public void OnUpdateThis()
        {
            GetComponent<MeshRenderer>().material.mainTexture = isCartoon ? AvatarScriptableInstance.Avatar.baseCartoon.clothes : AvatarScriptableInstance.Avatar.baseNormal.clothes;
        }
    }
}
