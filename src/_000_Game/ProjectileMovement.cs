using System.Collections;
using UnityEngine;

namespace _000_Game
{
    /// <summary>
    /// Moves the projectile each frame and starts collision raycasting when movement begins.
    /// </summary>
    public class ProjectileMovement : MonoBehaviour
    {
        [SerializeField] private float speed = 150f;
        [SerializeField] private Vector3 direction = Vector3.forward;

        private Coroutine _coroutine;
        private Transform _transform;
        private GameObject _gameObject;
        private ProjectileCollider _projectileCollider;

        

        
        private void Awake()
        {
            _transform = transform;
            _gameObject = gameObject;
            _projectileCollider = GetComponent<ProjectileCollider>();
        }

        
        public void Init()
        {
            //? Check if any coroutine is not been null
            if (_coroutine != null)
            {
                // Stopping by name only works because the coroutine is also started by name below.
                StopCoroutine(nameof(Moving));
            }
            
            //? Check if game object is disable, to ready it up for initialization
            if (!_gameObject.activeInHierarchy)
            {
                // StartCoroutine fails on an inactive object, so the object is activated first.
                _gameObject.SetActive(true);
            }
            
            _coroutine = StartCoroutine(nameof(Moving));
        }

        private IEnumerator Moving()
        {
            //? Init raycasting
            _projectileCollider.Init();
            
            while (_gameObject.activeSelf)
            {
                // Translate defaults to local space, so direction is relative to the projectile's
                // rotation. At 150 speed and 60 fps, that is 2.5 units per frame.
                _transform.Translate(direction * (speed * Time.deltaTime));
                yield return null;
            }
            _coroutine = null;
        }

        private void OnDisable()
        {
            StopAllCoroutines();
            _coroutine = null;
        }
        
        public void BounceThis(Vector3 hitPoint, Vector3 hitNormal)
        {
            Debug.Log($"Before: {direction}");
            // Reflects the world-space travel direction about the surface normal.
            // The result is converted back to local space, where it is applied.
            direction = _transform.InverseTransformDirection(Vector3.Reflect(_transform.TransformDirection(direction), hitNormal));
            Debug.Log($"After: {direction}");
        }

    }
}
