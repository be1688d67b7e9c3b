/*
 * Casts a ray each frame from this object's position, raised by yOffset, along a direction set by
 * Init or InitConverted, until stopped or disabled. On a hit in layerMask, the IAttackables on the
 * hit collider get OnCollide with the hit and the ray direction. Those on this object get it next,
 * and then onThisCollision fires.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace _000_Game
{
    public class RaycastDirection : MonoBehaviour, ICastRaycast
    {
        [SerializeField] private bool initOnEnable;
        [SerializeField] private float yOffset = 0.5f;
        [SerializeField] private float distance;
        [SerializeField] private LayerMask layerMask;

        private IAttackables[] _arrColliders;
        private Transform _transform;
        private Vector3 _dir;
        private bool _isActive;
        private Coroutine _coroutine;
        private readonly RaycastHit[] _results = new RaycastHit[1];

        [SerializeField] private UnityEvent onThisCollision = default;

        private void Awake()
        {
            _transform = transform;
            _arrColliders = GetComponents<IAttackables>();
        }

        public void Init(Vector3 otherForward)
        {
            // otherForward is used as a point, and the direction points from it to this object.
            // With this object at (1,0,0), otherForward at (0,0,0) and distance 2, _dir becomes
            // (2,0,0).
            _dir = _transform.position - otherForward;
            _dir = _dir.normalized * distance;
            _coroutine =  StartCoroutine(RaycastingCoroutine());
        }
        public void InitConverted(Vector3 otherForward)
        {
            _dir = otherForward * distance;
            _coroutine =  StartCoroutine(RaycastingCoroutine());
        }
        
        private IEnumerator RaycastingCoroutine()
        {
            _isActive = true;
            while (_isActive)
            {
                Vector3 origin = _transform.position;
                origin.y += yOffset;
                // Ray keeps a normalized direction, so ray1.direction has length 1, while the
                // debug ray drawn below has length distance.
                Ray ray1 = new Ray(origin, _dir);
                
                Debug.DrawRay(origin, _dir);
                
                // With a single result slot, only one hit is reported, and it is reported again on
                // every frame the ray keeps touching it.
                var result = Physics.RaycastNonAlloc(ray1, _results, distance, layerMask);
                
                if (result > 0)
                {
                    Debug.Log($"Results: {_results[0]}");
                    
                    var h = _results[0].collider.GetComponents<IAttackables>();
                    
                    foreach (var hTemp in h)
                    {
                        hTemp.OnCollide(_results[0], ray1.direction);
                    }

                    for (int i = 0; i < _arrColliders.Length; i++)
                    {
                        _arrColliders?[i].OnCollide(_results[0], ray1.direction);
                    }
                    
                    onThisCollision.Invoke();
                }
                yield return null;
            }
            _coroutine = null;
        }
        
        public void StopRaycasting() => _isActive = false;
        
        private void OnDisable()
        {
            StopRaycasting();
        }


    }
}
