/*
 * Sweeps a box from this object's position plus center along a direction set by Init or
 * InitConverted. It does this every frame until stopped or disabled. On a hit in layerMask, the
 * IAttackable components on this object receive the hit and the ray direction, and then
 * onThisCollision fires. This repeats on each frame the box keeps touching something.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace _000_Game
{
    public class RaycastBoxDirection : MonoBehaviour, ICastRaycast
    {
        [Header("Box Cast Configurations")]
        [SerializeField] private Vector3 center;
        [SerializeField] private Vector3 halfExtents;
        [SerializeField] private float distance;
        [SerializeField] private LayerMask layerMask;
        
        private Transform _transform;
        private Vector3 _dir;
        private bool _isActive;
        private Coroutine _coroutine;
        private IAttackable[] _arrColliders;
        /// <summary>
        /// With one slot, BoxCastNonAlloc records at most one hit per frame, and index 0 is what
        /// gets passed on.
        /// </summary>
        private readonly RaycastHit[] _results = new RaycastHit[1];

        [SerializeField] private UnityEvent onThisCollision = default;
        
        private void Awake()
        {
            _transform = transform;
            _arrColliders = GetComponents<IAttackable>();
        }
        public void Init(Vector3 otherForward)
        {
            // otherForward is used as a point, and the direction runs from it toward this object.
            // With this object at (0,0,0), otherForward at (0,0,-2) and distance 3, _dir becomes
            // (0,0,3).
            _dir = _transform.position - otherForward;
            _dir = _dir.normalized * distance;
            _coroutine =  StartCoroutine(RaycastingCoroutine());
        }
        public void InitConverted(Vector3 otherForward)
        {
            // Here otherForward is taken as a direction and only scaled, so a unit vector gives a
            // length of distance.
            _dir = otherForward * distance;
            _coroutine =  StartCoroutine(RaycastingCoroutine());
        }
        
        private IEnumerator RaycastingCoroutine()
        {
            _isActive = true;
            while (_isActive)
            {
                Vector3 origin = _transform.position;
                origin += center;
                Ray ray1 = new Ray(origin, _dir);
                
                Debug.DrawRay(origin, _dir);
                
                var result = Physics.BoxCastNonAlloc(_transform.position + center, halfExtents, _dir, _results, Quaternion.identity, distance, layerMask);
                
                if (result > 0)
                {
                    for (int i = 0; i < _arrColliders.Length; i++)
                    {
                        _arrColliders?[i].OnAttacked(gameObject, _results[0], ray1.direction, null);
                    }
                    onThisCollision.Invoke();
                }
                yield return null;
            }
            _coroutine = null;
        }
        
        /// <summary>
        /// This only clears the flag. The coroutine leaves its loop the next time it resumes.
        /// </summary>
        public void StopRaycasting() => _isActive = false;
        
        private void OnDisable()
        {
            StopRaycasting();
        }
        private void OnDrawGizmos()
        {
            UnityEngine.Gizmos.color = Color.magenta;
            UnityEngine.Gizmos.DrawWireCube(transform.position + center, halfExtents);
        }

    }
}
