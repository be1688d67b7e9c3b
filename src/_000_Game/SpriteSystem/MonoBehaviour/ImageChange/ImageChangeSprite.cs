/*
 * Flips through a sprite array on this object's Image, or on its SpriteRenderer when there is no
 * Image. OnEnable picks the target, resets the index and countdown, and turns the component off if
 * the array is empty. Update runs the countdown and shows the next sprite each time it drops below
 * zero. When loop is off, the last sprite stays shown. A second path, SetCoroutineDirty, shows the
 * first sprite at once and starts the ChangeSprite coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace _000_Game.SpriteSystem.MonoBehaviour.ImageChange
{
    public class ImageChangeSprite : UnityEngine.MonoBehaviour
    {
        [SerializeField] private bool           loop = true;
        [SerializeField] private float          timeBetweenChanges = 0.1f;
        [SerializeField] private Sprite[]       arrSprites;

        private          Coroutine      _coroutine;
        private          WaitForSeconds _wait;
        private          Image          _image;
        private          SpriteRenderer _imageRenderer;
        private          int            index;
        private          float          interval;

        private void OnEnable()
        {
            if (_image == null)
                _image = GetComponent<Image>();

            // An Image takes precedence. The SpriteRenderer is looked up only when there is no
            // Image, and ShowImage then writes to it.
            if (_image == null)
                _imageRenderer = GetComponent<SpriteRenderer>();

            if (arrSprites.Length == 0)
            {
                // Turning the component off stops Update, so an empty array is never indexed.
                enabled = false;
                return;
            }

            // Each enable restarts at index 0 but shows nothing until the first interval ends, so
            // the first change displays index 1.
            index = 0;
            interval = timeBetweenChanges;
        }

        private void Update()
        {
            interval -= Time.deltaTime;
            if (!(interval < 0)) return;
            // Adding the interval keeps the overshoot. With 0.1 and 0.03-second frames, the
            // countdown reaches -0.02 after four frames and becomes 0.08.
            interval += timeBetweenChanges;
            ShowNextSprite();
        }

        private void ShowNextSprite()
        {
            index++;
            // Past the end, loop wraps to index 0. Otherwise the index stays on the last sprite,
            // which is reassigned every interval.
            if (index >= arrSprites.Length)
            {
                if (loop)
                    index = 0;
                else
                    index = arrSprites.Length - 1;
            }

            ShowImage(arrSprites[index]);
        }

        private void SetCoroutineDirty()
        {
            if (arrSprites.Length == 0) return;
            ShowImage(arrSprites[0]);
            if (_coroutine == null)
                _coroutine = StartCoroutine(ChangeSprite());
        }

        private void ShowImage(Sprite spr)
        {
            if (!_image)
            {
                _imageRenderer.sprite = spr;
                return;
            }

            _image.sprite = spr;
        }

        private void OnDisable()
        {
            StopAllCoroutines();
            _coroutine = null;
        }

        private IEnumerator ChangeSprite()
        {
            for (int length = arrSprites.Length, i = 0; i < length; i++)
            {
                yield return _wait;
                ShowImage(arrSprites[i]);
                if (loop && i == length - 1)
                    i = 0;
            }

            _coroutine = null;
        }

        /// <summary>
        /// Replaces only the array. Index and countdown carry on, and the next change is kept
        /// within the new array's length.
        /// </summary>
        public void SetSpriteArray(Sprite[] sprites)
        {
            arrSprites = sprites;
        }
    }
}
