/*
 * Waits a set delay, then tests every frame for a collider on the chosen layers inside a
 * 0.1-radius sphere at a point, and fires onGroundEvent once something is found. StartChecking
 * cancels any check in progress and starts the wait over; OnEnable calls it unless checkOnEnable
 * is off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace _000_Game 
{ 
    public class GroundCheck : MonoBehaviour
    {
        [SerializeField] private float delayToStart;
        [SerializeField] private Transform spherePosition;
        [SerializeField] private LayerMask layerMask;
        [SerializeField] private bool checkOnEnable = true;
        
        private WaitForSeconds _wait;
        private Coroutine _groundCheckCoroutine;

        [SerializeField] private UnityEvent onGroundEvent;

        private void OnEnable()
        {
            DirtyReferences();

            if (checkOnEnable) StartChecking();
        }

        private void DirtyReferences()
        {
            if (spherePosition == null)
                spherePosition = transform;
            // The wait is built once from delayToStart, so later changes to that field have no
            // effect.
            if (_wait == null)
                _wait = new WaitForSeconds(delayToStart);
        }

        public void StartChecking()
        {
            DirtyReferences();
            if (_groundCheckCoroutine != null)
                StopCoroutine(_groundCheckCoroutine);

            _groundCheckCoroutine = StartCoroutine(Check());
        }

        private IEnumerator Check()
        {
            yield return _wait;

            // One slot is enough because only whether anything overlaps matters.
            var hitColliders = new Collider[1];
            while (Physics.OverlapSphereNonAlloc(spherePosition.position, .1f, hitColliders, layerMask) == 0)
            {
                yield return null;
            }
            
            onGroundEvent.Invoke();

            // Clearing the handle marks that no check is running.
            _groundCheckCoroutine = null;
        }
    }
}
