/*
 * Moves a UI Image's colour along a gradient while the component is enabled. A coroutine adds
 * speed times frame time to a timer each frame and samples the gradient at that timer. At 1 it
 * either restarts or stops. OnDisable kills the coroutine and clears the handle, so the next
 * enable starts again from the gradient's beginning.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace _000_Game.SpriteSystem.MonoBehaviour.ImageChange
{
    public class ImageChangeColor : UnityEngine.MonoBehaviour
    {
        [SerializeField] private bool loop = true;
        [SerializeField] private float speed = 1;
        [SerializeField] private Gradient gradient;

        private          Coroutine _coroutine;
        private          Image     _image;

        private void Awake()
        {
            _image = GetComponent<Image>();
        }

        private void OnEnable()
        {
            if (_coroutine == null)
                _coroutine = StartCoroutine(ChangeGradient());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
            _coroutine = null;
        }

        private IEnumerator ChangeGradient()
        {
            float timer = 0;

            while (true)
            {
                // Yields first, so the first colour appears one frame after enabling.
                yield return null;
                // Example: with speed 0.5, the timer takes two seconds to go from 0 to 1.
                timer    += (speed * Time.deltaTime);
                _image.color = gradient.Evaluate(timer);

                if (timer < 1) continue;
                if (!loop) break;
                // Setting 0 instead of subtracting 1 drops the overshoot, so the colour jumps back
                // to the gradient's start.
                timer = 0;
            }

            _coroutine = null;
        }
    }
}
