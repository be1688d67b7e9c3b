/*
 * Fades a SpriteRenderer's colour along a gradient after an optional delay. OnEnable resets
 * progress and, if onEnable is set, starts the coroutine. The coroutine advances a 0 to 1 timer by
 * speed per second, evaluating the gradient each frame, then raises onFadeEvent. OnDisable stops
 * any fade in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace _000_Game
{
    public class SpriteRendererFade : MonoBehaviour
    {
        [SerializeField] private Gradient gradient;
        [SerializeField] private bool     onEnable = true;
        [SerializeField] private float    speed;
        [SerializeField] private float    delayToStart;
        [SerializeField] private SpriteRenderer     spriteRenderer;
        [SerializeField] private UnityEvent onFadeEvent;

        private Coroutine      _coroutine;
        private float          _timer;
        private WaitForSeconds _wait;

        /// <summary>
        /// Runs each time a fade starts, so the renderer is looked up lazily and the delay wait is
        /// rebuilt from the current delayToStart.
        /// </summary>
        private void DirtyComponents()
        {
            if (delayToStart > 0)
            {
                _wait = new WaitForSeconds(delayToStart);
            }

            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }
        }
        private void OnEnable()
        {
            // Resetting here means a re-enabled object restarts from the gradient's start colour.
            _timer = 0;
            if (onEnable)
            {
                // StartFading is started only from here, so with onEnable false nothing in this
                // class begins a fade.
                _coroutine = StartCoroutine(StartFading());
            }
        }
        private IEnumerator StartFading()
        {
            DirtyComponents();
            if (delayToStart > 0)
            {
                yield return _wait;
            }

            // The duration is 1 / speed seconds, so speed 0.5 takes about 2 seconds; a speed of 0
            // never finishes.
            while (_timer < 1)
            {
                _timer += speed * Time.deltaTime;
                spriteRenderer.color = gradient.Evaluate(_timer);
                yield return null;
            }

            onFadeEvent?.Invoke();
            _coroutine = null;
        }
        /// <summary>
        /// Does nothing when no fade is running, so disabling after a finished fade is harmless.
        /// </summary>
        private void StopFading()
        {
            if(_coroutine == null) return;
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        private void OnDisable()
        {
            StopFading();
        }
    }
}
