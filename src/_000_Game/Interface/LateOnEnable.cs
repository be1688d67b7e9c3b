/*
 * On enable, starts a coroutine unless one is already running. The coroutine waits one frame,
 * calls OnEnable again and then clears the handle.
 */
using System.Collections;
using UnityEngine;

namespace _000_Game.Interface
{
    public class LateOnEnable : MonoBehaviour
    {
        private Coroutine _coroutine;

        public void OnEnable()
        {
            if (_coroutine == null)
            {
                _coroutine = StartCoroutine(CoroutineLateOnEnable());
                return;
            }
        }

        private IEnumerator CoroutineLateOnEnable()
        {
            yield return null;
            // The handle is still set during this call, so the repeated OnEnable starts no second
            // coroutine.
            OnEnable();
            _coroutine = null;
        }
    }
}
