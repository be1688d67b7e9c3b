/*
 * Every delayViewRate seconds, finds colliders on targetLayer within viewRadius of the camera. It
 * keeps those whose position lies inside the view cone with no obstacleLayer hit on the straight
 * line to them, and calls ImVisible(true) on each of their IVisible components. visibleTargets is
 * cleared and rebuilt on each pass. The loop runs from Start until OnDisable stops it.
 */
using System.Collections.Generic;
using Ports.Utils;
using UnityEngine;
namespace _000_Game {
    public class PlayerViewArea : MonoBehaviour {
	    [SerializeField] 
	    private float viewRadius;

	    [SerializeField] 
	    [Range(0, 360)] 
	    private float viewAngle;

	    [SerializeField] 
	    private LayerMask targetLayer;

	    [SerializeField] 
	    private LayerMask obstacleLayer;

	    [SerializeField] 
	    private Transform cameraTransform;

	    [SerializeField] 
	    private List<IVisible[]> visibleTargets = new List<IVisible[]>();

        /// <summary>
        /// Fixed buffer of 10. OverlapSphereNonAlloc fills at most this many, so any further
        /// colliders in range are not checked on that pass.
        /// </summary>
        private readonly Collider[] _targetsInViewRadius = new Collider[10];

        
        [SerializeField]
        private float delayViewRate = 0.1f;
        private Coroutine _coroutine;
        private WaitForSeconds _wait;

        private void Start() {
            _coroutine = StartCoroutine(FindVisibleTargetsDelay());
            _wait = new WaitForSeconds(delayViewRate);
            
            if (cameraTransform == null) {
                // Falls back to the camera held as main in CameraCache when none is assigned.
                cameraTransform = CameraCache.main.transform;
            }
        }

        private System.Collections.IEnumerator FindVisibleTargetsDelay() {
            while (true) {
                yield return _wait;
                 FindVisibleTargets();
            }
        }
        
        private void FindVisibleTargets() {
            visibleTargets.Clear();
            
            var count = Physics.OverlapSphereNonAlloc(cameraTransform.position, viewRadius, _targetsInViewRadius, targetLayer);
            for (int i = 0; i < count; i++) {
                if (!_targetsInViewRadius[i]) {
                    continue;
                }

                var target = _targetsInViewRadius[i].transform;
                
                var directionToTarget = (target.position - cameraTransform.position).normalized;
                // Half the angle applies on each side of the camera's forward. For example, a
                // viewAngle of 90 accepts targets up to 45° off.
                if (Vector3.Angle(cameraTransform.forward, directionToTarget) < viewAngle / 2) {
                    var dstToTarget = Vector3.Distance(cameraTransform.position, target.position);
                    // The ray stops at the target's position, so obstacles behind the target do
                    // not hide it.
                    if (!Physics.Raycast(cameraTransform.position, directionToTarget, dstToTarget, obstacleLayer)) {
                        var visible = target.GetComponents<IVisible>();
                        visibleTargets.Add(visible);
                        SetThatObjectVisibility(visible, true);
                    }
                }
            }
        }

        private void SetThatObjectVisibility(IVisible[] visible, bool isVisible) {
            foreach (var v in visible) {
                v.ImVisible(isVisible);
            }
        }

        /// <summary>
        /// Start runs once, so re-enabling the component does not start the loop again.
        /// </summary>
        private void OnDisable() {
            if (_coroutine != null) {
                StopCoroutine(_coroutine);
            }

            _coroutine = null;

        }
    }
}
