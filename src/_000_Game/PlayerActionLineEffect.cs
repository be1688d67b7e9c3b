using System.Collections;
using UnityEngine;

namespace _000_Game
{
    public class PlayerActionLineEffect : MonoBehaviour
    {
        public static PlayerActionLineEffect I;
        
        [SerializeField] private float lineEffectSpeed = 0.1f;
        
        private CanvasGroup _canvasGroup;
        private Coroutine _coroutine;
        private WaitForSeconds _wait;

        private void Awake()
        {
            I = this;
            _canvasGroup = GetComponent<CanvasGroup>();
            _wait = new WaitForSeconds(0.05f);
        }

        public void EnableLineEffect()
        {
            _canvasGroup.alpha = 1;
            if (_coroutine == null)
            {
                _coroutine = StartCoroutine(nameof(DisableLineEffect));
            }
        }

        private IEnumerator DisableLineEffect()
        {
            // With the default speed of 0.1 and the 0.05 s wait, alpha falls from 1 to 0 in ten
            // steps, about half a second.
            while (_canvasGroup.alpha > 0)
            {
                yield return _wait;
                _canvasGroup.alpha -= lineEffectSpeed;
            }

            _coroutine = null;
        }
    }
}
