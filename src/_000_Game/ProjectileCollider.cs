/*
 * Detects impacts by casting a ray each frame from the previous frame's position to the current
 * one, so a collider on layerMask passed between frames is still found. Init records the start
 * position and begins the loop. On a hit, every ISpawnable and IAttackable on this object is told
 * about it, and then onThisCollision fires. Disabling clears the active flag and stops the
 * coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace _000_Game
{
    public class ProjectileCollider : MonoBehaviour
    {
        [SerializeField] private LayerMask layerMask;

        private IAttackable[] _arrColliders; 
        private ISpawnable[] _arrSpawnables;
        private Transform _transform;
        private Vector3 _prevPos;
        private bool _isActive;
        private Coroutine _coroutine;
        [SerializeField] private UnityEvent onThisCollision = default;
        
        private void Awake()
        {
            _transform = transform;
            // Handlers are gathered once here, so components added later are not notified.
            _arrColliders = GetComponents<IAttackable>();
            _arrSpawnables = GetComponents<ISpawnable>();
        }

        public void Init()
        {
            _prevPos = _transform.position;
            _coroutine = StartCoroutine(RaycastingCoroutine());
        }
        
        private IEnumerator RaycastingCoroutine()
        {
            _isActive = true;
            while (_isActive)
            {
                Vector3 currentPos = _transform.position;
                Ray ray = new Ray(_prevPos, (currentPos - _prevPos));
                float distance = Vector3.Distance(currentPos, _prevPos);
                // Saving the current position makes the next segment start where this one ended,
                // so successive casts cover the path without gaps.
                _prevPos = currentPos;
                
                if (Physics.Raycast(ray, out RaycastHit hit, distance, layerMask))
                {
                    for (int i = 0; i < _arrSpawnables.Length; i++)
                    {
                        _arrSpawnables?[i].OnSpawned(hit, ray.direction);
                    }
                    for (int i = 0; i < _arrColliders.Length; i++)
                    {
                        _arrColliders?[i].OnAttacked(gameObject, hit, ray.direction, null);
                    }

                    onThisCollision.Invoke();
                }

                yield return null;
            }
            _coroutine = null;
        }
        
        private void StopRaycasting()
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }
        }
        private void OnDisable()
        {
            _isActive = false;
            StopRaycasting();
        }
        
    }
}
