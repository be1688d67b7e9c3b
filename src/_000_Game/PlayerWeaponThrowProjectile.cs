/*
 * Animates a SpriteRenderer by stepping through a sprite array at a fixed interval. Enabling the
 * object or passing in a new array shows the first sprite at once and starts the stepping
 * coroutine, unless one is already running. Disabling stops it and clears the handle, so the next
 * enable starts it again.
 */
using UnityEngine;

namespace _000_Game
{
    public class PlayerWeaponThrowProjectile : MonoBehaviour
    {
        [SerializeField] private bool loop = true;
        [SerializeField] private float timeBetweenChanges = 0.1f;

        [SerializeField] private SpriteRenderer spriteRenderer;
        [SerializeField] private Sprite[] arrSprites;


        private Coroutine _coroutine;
        private WaitForSeconds _wait;
        
        private void OnEnable()
        {
            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }
            
            // The wait is built once here, so a changed timeBetweenChanges only takes effect after
            // a re-enable.
            _wait = new WaitForSeconds(timeBetweenChanges);
            
            SetCoroutineDirty();
        }
        private void SetCoroutineDirty()
        {
            // An empty array keeps the current sprite and starts nothing.
            if (arrSprites.Length == 0)
            {
                return;
            }
            
            spriteRenderer.sprite = arrSprites[0];
            
            if (_coroutine != null)
            {
                return;
            }
            _coroutine = StartCoroutine(ChangeSprite());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
            _coroutine = null;
        }

        private System.Collections.IEnumerator ChangeSprite()
        {
            var arrSpritesLength = arrSprites.Length;
            for (int i = 0; i < arrSpritesLength; i++)
            {
                yield return _wait;
                // Length is read again after every wait because SetSpriteArray can swap the array
                // mid-cycle. With a shorter array the cycle restarts at index 0, and with an empty
                // one the loop ends.
                arrSpritesLength = arrSprites.Length;
                if (i >= arrSpritesLength)
                {
                    if (arrSpritesLength == 0)
                    {
                        break;
                    }
                    i = 0;
                }
                spriteRenderer.sprite = arrSprites[i];
                // Setting i to -1 lets the loop's increment land on 0, so three looping sprites
                // show 0, 1, 2, 0, 1. With loop off, the coroutine ends on the last sprite.
                if (loop && i == (arrSpritesLength - 1))
                {
                    i = -1;
                }
            }
            
            _coroutine = null;
        }
        public void SetSpriteArray(Sprite[] sprites)
        {
            arrSprites = sprites;
            SetCoroutineDirty();
        }
    }
}
