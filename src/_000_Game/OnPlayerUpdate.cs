/*
 * Registers this object with PlayerAvatarManager while it is enabled. On refresh it calls
 * OnUpdateThis on each IUpdatePlayerAvatar component beside it, such as the part updaters in this
 * folder.
 */
using System.Collections;
using _000_Game.Interface;
using UnityEngine;

namespace _000_Game
{
    public class OnPlayerUpdate : MonoBehaviour, IOnUpdatePlayer
    {
        private Coroutine _coroutine;
        private IUpdatePlayerAvatar[] _update;
        
        public void OnEnable()
        {
            // With no coroutine running, enabling only starts one; a frame later that coroutine
            // calls OnEnable again with the handle set, so it registers, collects components and
            // updates, then clears the handle.
            if (_coroutine == null)
            {
                _coroutine = StartCoroutine(CoroutineLateOnEnable());
                return;
            }
            
            PlayerAvatarManager.instance.Register(this);
            _update = GetComponents<IUpdatePlayerAvatar>();
            OnUpdateThis();
        }

        public IEnumerator CoroutineLateOnEnable()
        {
            yield return null;
            OnEnable();
            _coroutine = null;
        }

        public void OnDisable()
        {
            PlayerAvatarManager.instance.Unregister(this);
        }

        public void OnUpdateThis()
        {
            for (var i = 0; i < _update.Length; i++)
            {
                _update[i]?.OnUpdateThis();
            }
        }
    }
}
