/*
 * Sets this mesh's material texture to a shield texture from the shared avatar asset. isNormal
 * picks shieldNormal over shieldSide, and isCartoon picks the cartoon group over the normal one.
 */
using _000_Game.Interface;
using UnityEngine;

namespace _000_Game
{
    [RequireComponent(typeof(OnPlayerUpdate))]
    public class ShieldUpdate : MonoBehaviour, IUpdatePlayerAvatar
    {
        [SerializeField] private bool isNormal;
        [SerializeField] private bool isCartoon;

        public void OnUpdateThis()
        {
            if (isNormal) 
                GetComponent<MeshRenderer>().material.mainTexture = isCartoon ? AvatarScriptableInstance.Avatar.baseCartoon.shieldNormal : AvatarScriptableInstance.Avatar.baseNormal.shieldNormal; 
            else 
                GetComponent<MeshRenderer>().material.mainTexture = isCartoon ? AvatarScriptableInstance.Avatar.baseCartoon.shieldSide : AvatarScriptableInstance.Avatar.baseNormal.shieldSide;
        }
    }
}
