using _000_Game.Interface;
using UnityEngine;

namespace _000_Game
{
    [RequireComponent(typeof(OnPlayerUpdate))]
    public class HeadUpdate : MonoBehaviour, IUpdatePlayerAvatar
    {
        [SerializeField] private bool isHd;
        
        /// <summary>
        /// Does nothing, so a head object gets no look applied through this component.
        /// </summary>
        public void OnUpdateThis()
        {
        }
    }
}
