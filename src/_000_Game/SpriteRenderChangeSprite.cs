/*
 * Plays a sprite sequence from a SpriteArrayScriptable on a SpriteRenderer at fixed intervals. The
 * sequence starts from OnEnable when startOnEnable is set, or whenever SetCoroutineDirty is
 * called. It either loops forever or, after the last frame, deactivates objToDisable. Disabling
 * stops the coroutine and clears the handle, so a later start can run again.
 */
using System.Collections;
using UnityEngine;

namespace _000_Game
{
    public class SpriteRenderChangeSprite : MonoBehaviour
    {
        [Header("Events")]
        [SerializeField] private bool startOnEnable;

        [Header("Animation configs")]
        [SerializeField] private bool loop = true;
        [SerializeField] private float timeBetweenChanges = .1f;

        [SerializeField, Tooltip("Pegado no OnEnable se não tiver setado")] 
        private GameObject objToDisable;
        [SerializeField, Tooltip("Pegado no OnEnable se não tiver setado")] 
        private SpriteRenderer spriteRenderer;
        [SerializeField] private SpriteArrayScriptable spritesScriptable;

        private Coroutine     _coroutine;
        private WaitForSeconds _wait;

        private void OnEnable()
        {
            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }

            // Built on the first enable only; changes to timeBetweenChanges after that are
            // ignored.
            if (_wait == null)
            {
                _wait = new WaitForSeconds(timeBetweenChanges);
            }

            if (startOnEnable)
            {
                SetCoroutineDirty();
            }
        }

        public void SetCoroutineDirty()
        {
            if (spritesScriptable == null)
            {
                return;
            }
            if (spritesScriptable.sprites.Length == 0)
            {
                return;
            }

            // The first sprite is shown at once, even if a sequence is already running and no new
            // one starts.
            spriteRenderer.sprite = spritesScriptable.sprites[0];
            if(_coroutine == null)
                _coroutine = StartCoroutine(ChangeSprite());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
            _coroutine = null;
        }

        /// <summary>
        /// Trace with 3 sprites and looping: after each wait it shows sprite 0, 1, 2, then wraps to
        /// 0. Sprite 0 therefore stays up for the initial display plus one interval.
        /// </summary>
        private IEnumerator ChangeSprite()
        {
            var l = spritesScriptable.sprites.Length;
            for (int i = 0; i < l; i++)
            {
                yield return _wait;
                spriteRenderer.sprite = spritesScriptable.sprites[i];
                if (loop && i == l - 1)
                {
                    // Set to -1 because the for loop's increment follows and brings it back to 0.
                    i = -1;
                }
            }

            // Reached only when not looping, right after the last sprite is assigned, with no
            // further wait.
            _coroutine = null;
            objToDisable?.SetActive(false);
        }
    }
}
