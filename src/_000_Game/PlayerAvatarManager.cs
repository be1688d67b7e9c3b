/*
 * Holds a set of IOnUpdatePlayer listeners behind a static instance assigned in Awake.
 * UpdateAvatarInfos calls OnUpdateThis on each registered listener, and the clothes manager calls
 * it after every appearance change.
 */
using System.Collections.Generic;
using _000_Game.Interface;
using UnityEngine;

namespace _000_Game
{
    public class PlayerAvatarManager : MonoBehaviour
    {
        public static PlayerAvatarManager instance;
        /// <summary>
        /// This is a HashSet, so registering the same listener twice has no effect. Register or
        /// Unregister calls made from inside OnUpdateThis would change the set during enumeration,
        /// which HashSet rejects with an exception.
        /// </summary>
        private readonly HashSet<IOnUpdatePlayer> _updates = new();

        private void Awake()
        {
            instance = this;
        }
        
        public void Register(IOnUpdatePlayer script)
        {
            if (script == null) return;
            _updates.Add(script);
        }
        
        public void Unregister(IOnUpdatePlayer script)
        {
            if (script == null) return;
            _updates.Remove(script);
        }
        
        public void UpdateAvatarInfos()
        {
            foreach (IOnUpdatePlayer script in _updates)
            {
                script?.OnUpdateThis();
            }
        }
    }
}
