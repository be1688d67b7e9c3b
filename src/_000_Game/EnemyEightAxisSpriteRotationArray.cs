/*
 * Shows an enemy sprite chosen by the side from which the camera sees it, and cycles its frames
 * over time. Each update from the invoke manager turns the camera's angle into an axis index and
 * sets the sprite and flipX from that axis's entry in the scriptable asset. A coroutine advances
 * the shared frame index at changeSpeed intervals, loops or stops, and raises onEndEvent when it
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace _000_Game
{
    public class EnemyEightAxisSpriteRotationArray : MonoBehaviour, IRepeatedInvoke
    {
        [SerializeField] private SpriteRenderer            spriteRenderer;
        [SerializeField] private EnemyAxisSpriteChangerScriptable spritesScriptable;
        public UnityEvent                                  onEndEvent;

        private float                   _currentChangeSpeed;
        private WaitForSeconds          _wait;
        private Transform               _transform;
        private float                   _axisRounder;
        private float                   _rounded;
        private int                     _axisIndex;
        private int                     _spriteIndex;
        private bool                    _isActive;

        private Transform _cameraTransform;

        private void Awake()
        {
            // The step size and the wait are built once from the asset, so later asset edits are
            // not picked up.
            _axisRounder = 360f / spritesScriptable.qntAxis;
            _transform = transform;
            _wait = new WaitForSeconds(spritesScriptable.changeSpeed);

            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            }
        }

        private void Start()
        {
            _cameraTransform = Singleton<CameraSystemManager>.Instance.CameraTransform;
        }

        public void OnEnable()
        {
            _isActive = true;
            // Frames are only cycled when the current axis, axis 0 on the first enable, has more
            // than one sprite.
            if (spritesScriptable.arrSprites[_axisIndex].sprites.Length > 1)
            {
                StartCoroutine(ChangeSpriteIndex());
            }

            Singleton<RepeatedInvokeManager>.Instance.RegisterUpdate(this);
        }

        public void OnDisable()
        {
            _isActive = false;
            Singleton<RepeatedInvokeManager>.Instance?.UnregisterUpdate(this);
        }

        public void Invoke()
        {
            var localTarget = _transform.InverseTransformPoint(_cameraTransform.position);
            var angle       = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;

            // Same snapping as the animator variant: the angle becomes k steps from the front,
            // then k * step - 180.
            _rounded = Mathf.Round(angle / _axisRounder) * _axisRounder - 180f;

            // This reduces to the distance of k from half of qntAxis. With 8 axes, a camera in
            // front (k 0) gives 4, one behind (k 4) gives 0, at +90 degrees gives 2 and at -90
            // gives 6.
            _axisIndex = (int) (Mathf.Abs(_rounded) / _axisRounder);
            // An angle of -180 yields qntAxis itself, which is folded onto index 0, so arrSprites
            // needs exactly qntAxis usable entries, 0 to qntAxis - 1.
            if (_axisIndex == spritesScriptable.qntAxis)
            {
                // Olhando para trás
                _axisIndex = 0;
            }

            spriteRenderer.sprite = spritesScriptable.arrSprites[_axisIndex].sprites[_spriteIndex];
            spriteRenderer.flipX = spritesScriptable.arrSprites[_axisIndex].flipSprite;
        }

        /// <summary>
        /// Trace with 3 frames and looping: index 0 becomes 1, wait; becomes 2, wait; back to 0,
        /// plus any newLoopDelay, then wait again before moving to 1.
        /// </summary>
        private IEnumerator ChangeSpriteIndex()
        {
            while (_isActive)
            {
                if (_spriteIndex < spritesScriptable.arrSprites[_axisIndex].sprites.Length - 1)
                {
                    _spriteIndex++;
                }

                // Reached as soon as the index lands on the last frame, in the same pass that
                // advanced it.
                if (_spriteIndex == spritesScriptable.arrSprites[_axisIndex].sprites.Length - 1)
                {
                    if (spritesScriptable.isLoop)
                    {
                        yield return _wait;
                        _spriteIndex = 0;
                        if (spritesScriptable.newLoopDelay > 0)
                        {
                            yield return new WaitForSeconds(spritesScriptable.newLoopDelay);
                        }
                    }
                    else
                    {
                        // Without looping, the last frame stays and the loop exits after the
                        // trailing wait.
                        _isActive = false;
                    }
                }

                yield return _wait;
            }

            // Runs once the loop exits, either after a non-looping sequence ends or after
            // OnDisable clears _isActive while the coroutine is still resumed.
            onEndEvent?.Invoke();
        }
    }
}
