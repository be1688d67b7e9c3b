/*
 * Sets this mesh's material texture to the body texture from the shared avatar asset, using the
 * cartoon group when isCartoon is set.
 */
using _000_Game.Interface;
using UnityEngine;

namespace _000_Game
{
    [RequireComponent(typeof(OnPlayerUpdate))]
    public class BodyUpdate : MonoBehaviour, IUpdatePlayerAvatar
    {
        [SerializeField] private bool isCartoon;

        public void OnUpdateThis()
        {
            GetComponent<MeshRenderer>().material.mainTexture = isCartoon ? AvatarScriptableInstance.Avatar.baseCartoon.body : AvatarScriptableInstance.Avatar.baseNormal.body;
        }
    }
}
