/*
 * Moves an object in local space from a stored default position to endPos along a bowed path, with
 * a random duration and bow chosen on each run. StartMovement restarts the motion from the default
 * position, and StopMovement halts it where it is. Unless SetDefaultPos supplied one, the default
 * is the object's local position the first time it is needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace _000_Game
{
    public class LerpMoveArc : MonoBehaviour
    {
        [SerializeField] private float minTime = 1;
        [SerializeField] private float maxTime = 2;
        [SerializeField] private float minCurve = -10.0f;
        [SerializeField] private float maxCurve = 10.0f;
        
        [SerializeField] private Vector3 endPos;
        [SerializeField] private Vector3 startPos;

        /// <summary>
        /// An x of -999 marks the default as not yet set.
        /// </summary>
        [SerializeField] private Vector3 _defaultPos = new Vector3(-999,-999,-999);

        private float _currentLerpTime;
        private float _lerpTime;
        private float _trajectoryHeight;

        private Coroutine _coroutine;

        private Transform _transform;

        private void References()
        {
            _transform = transform;
            if (_defaultPos.x == -999)
            {
                SetDefaultPos(_transform.localPosition);
            }
        }

        public void SetDefaultPos(Vector3 p)
        {
            _defaultPos = p;
        }
        
        public void StartMovement()
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }
            _coroutine = StartCoroutine(Move());
        }

        public void StopMovement()
        {
            if (_coroutine == null)
                return;
            StopCoroutine(_coroutine);
            _coroutine = null;
        }

        private IEnumerator Move()
        {
            if(_transform == null || _defaultPos.x == -999)
                References();
            _transform.localPosition = _defaultPos;

            startPos = _defaultPos;
            _currentLerpTime = 0;
            _lerpTime = UnityEngine.Random.Range(minTime, maxTime);
            _trajectoryHeight = UnityEngine.Random.Range(minCurve, maxCurve);
            while (Vector3.Distance(endPos, _transform.localPosition) > 0.01f)
            {
                _currentLerpTime += Time.deltaTime;
                var per = _currentLerpTime / _lerpTime;
                // Squaring eases in: at half the duration, a quarter of the straight-line distance
                // is covered.
                per *= per;
                var pos = Vector3.Lerp(startPos, endPos, per);
                // The sine offset is zero at both ends and pushes x by up to _trajectoryHeight at
                // per 0.5. Once per passes 1, Lerp and Clamp01 pin the position to endPos, so the
                // loop ends.
                pos.x += _trajectoryHeight * Mathf.Sin( Mathf.Clamp01(per) * Mathf.PI);
                _transform.localPosition = pos;
                print(string.Format("a: {0}", pos));
                yield return null;
            }

            _coroutine = null;
        }
    }
}
