/*
 * Moves the colour of this mesh's material along a gradient while the component is enabled. A
 * coroutine adds speed times frame time to a timer each frame, samples the gradient at that timer,
 * and either restarts or stops at 1. OnDisable stops it, so each enable starts again from the
 * beginning.
 */
using System.Collections;
using UnityEngine;

namespace _000_Game.SpriteSystem.MonoBehaviour.MaterialChange
{
    public class MatChangeColor : UnityEngine.MonoBehaviour
    {
        [SerializeField] private bool loop = true;
        [SerializeField] private float speed = 1;
        [SerializeField] private Gradient gradient;

        private Coroutine _coroutine;
        private Material _mat;

        private void Awake()
        {
            // Renderer.material gives this renderer its own material instance, so the colour
            // change leaves other objects sharing the material alone.
            _mat = GetComponent<MeshRenderer>().material;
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
                timer += (speed * Time.deltaTime);
                _mat.color = gradient.Evaluate(timer);

                if (timer < 1) continue;
                if (!loop) break;
                // Setting 0 instead of subtracting 1 drops any overshoot past 1.
                timer = 0;
            }

            _coroutine = null;
        }
    }
}
