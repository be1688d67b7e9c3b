/*
 * Detects a ledge while the player is airborne and then moves the player onto it in two phases.
 * Pressing Jump starts RaycastingCoroutine, which waits briefly and then, on each frame while the
 * controller is off the ground and forward input is full, casts a ray from head height along
 * playerRotationReference.forward. A hit reads the ClimbEdge position and calls OnClimbDetect,
 * which disables the CharacterController, fires the Climb animator trigger and records start and
 * target positions and rotations. ClimbStartOnUpdate and then ClimbUpUpdate interpolate between
 * these using percent, and EndClimb turns the controller back on. Only one scan coroutine runs at
 * a time.
 */
using System.Collections;
using UnityEngine;

namespace _000_Game {
    public class PlayerClimb : MonoBehaviour {
        /// <summary>
        /// Progress of the current climb phase, from 0 at its start to 1 at its end; both update
        /// methods read it, but nothing here changes it.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float percent;
        /// <summary>
        /// Added to the edge height to set the height reached in the first phase; with an edge at y
        /// 2 and the default 1, the target is y 3.
        /// </summary>
        [SerializeField] private float qntDown = 1f;
        [SerializeField] private float rayDistance;
        [SerializeField] private float speedDown = -1f;
        [SerializeField] private LayerMask layerMask;

        [SerializeField] private Transform playerRotationReference;
        private Vector3     _onStartGoingUpPos;
        private Vector3     _targetClimbPos;
        private Vector3     _targetDropPos;
        private Vector3     _edgePos;
        private Quaternion  _initialHorizontalRot;
        private Quaternion  _targetHorizontalRot;
        private Quaternion  _initialVerticalRot;
        private Quaternion  _targetVerticalRot;
        private Transform   _transform;
        private Coroutine   _coroutine;
        private CharacterController _characterController;

        /// <summary>
        /// One-element buffer, so only a single hit is recorded and read.
        /// </summary>
        private RaycastHit[] _results = new RaycastHit[1];
        private WaitForSeconds _waitToLeaveTheGround;
        private static readonly int ClimbTrigger = Animator.StringToHash("Climb");
        private Animator _animator;

        private void Awake() {
            _transform = transform;
            _characterController = GetComponent<CharacterController>();
            _animator = GetComponent<Animator>();
            // This short delay lets a jump lift the controller first; otherwise isGrounded would
            // still be true and the scan loop would exit at once.
            _waitToLeaveTheGround = new WaitForSeconds(0.01f);
        }

        private void OnEnable() {
        }

        public void Init() {
            // Restarting stops any scan already running, so two never overlap.
            if (_coroutine != null) StopCoroutine(_coroutine);
            _coroutine = StartCoroutine(RaycastingCoroutine());
        }

        private void Update() {
            // A jump starts the ledge scan.
            if (Input.GetButtonDown("Jump")) Init();
            Vector3 pos = _transform.position;
            pos.y += _characterController.height;
            Debug.DrawRay(pos, playerRotationReference.forward * rayDistance);
        }

        private IEnumerator RaycastingCoroutine() {
            yield return _waitToLeaveTheGround;
            while (!_characterController.isGrounded) {
                // The yield comes first, so each check runs on a new frame.
                yield return null;
                // Only a full forward push looks for a ledge.
                if (Input.GetAxis("Vertical") < 1) continue;
                Vector3 pos = _transform.position;
                // The origin sits at the top of the capsule plus the skin width; the ray's length
                // is set by rayDistance in the cast.
                pos.y += _characterController.height + _characterController.skinWidth;
                Ray ray = new Ray(pos, playerRotationReference.forward * rayDistance);
                Debug.DrawRay(pos, playerRotationReference.forward * rayDistance);
                if (Physics.RaycastNonAlloc(ray, _results, rayDistance, layerMask) > 0) {
                    // The climb target comes from the ClimbEdge component on the hit collider, not
                    // from the hit point.
                    _edgePos = _results[0].collider.GetComponent<ClimbEdge>().GetPosition();
                    OnClimbDetect();
                    break;
                }
            }
            
            // Reached after a hit or after landing; clearing the field tells Init and
            // StopRaycasting that no scan is running.
            _coroutine = null;
        }

        public void OnClimbDetect() {
            // The controller is disabled so the direct transform writes in the climb phases take
            // effect; EndClimb turns it back on.
            _characterController.enabled = false;
            _animator.SetTrigger(ClimbTrigger);
            Vector3 pos = _transform.position;
            _onStartGoingUpPos = pos;
            _targetClimbPos = _edgePos;
            _targetDropPos = pos;
            // The first phase keeps the current horizontal position and only rises to the edge
            // height plus qntDown.
            _targetDropPos.y = _edgePos.y + qntDown;
            _initialHorizontalRot = _transform.rotation;
            Vector3 playerToClimbDirection = (_edgePos - pos).normalized;
            // The vertical part is dropped so the target facing is a pure turn toward the edge.
            playerToClimbDirection.y = 0;
            _targetHorizontalRot = Quaternion.LookRotation(playerToClimbDirection);
            _initialVerticalRot = playerRotationReference.rotation;
            _targetVerticalRot = Quaternion.Euler(0, 0, 0);
        }

        public void ClimbStartOnUpdate() {
            _transform.position = Vector3.Lerp(_onStartGoingUpPos, _targetDropPos, percent);
            Quaternion horizontalRot = Quaternion.Slerp(_initialHorizontalRot, _targetHorizontalRot, percent);
            // Only yaw is kept from the blend, so the body never tilts.
            horizontalRot = Quaternion.Euler(new Vector3(0,horizontalRot.eulerAngles.y,0));
            _transform.rotation = horizontalRot;
            Quaternion verticalRot = Quaternion.Slerp(_initialVerticalRot, _targetVerticalRot, percent);
            // The reference keeps only pitch, easing it toward level.
            playerRotationReference.rotation = Quaternion.Euler(new Vector3(verticalRot.eulerAngles.x,0,0));
        }
        
        public void ClimbUpUpdate() {
            // The second phase moves from the raised point to the edge position itself.
            _transform.position = Vector3.Lerp(_targetDropPos, _targetClimbPos, percent);
        }

        public void EndClimb() {
            _characterController.enabled = true;
        }

        public void StopRaycasting() {
            if (_coroutine != null) StopCoroutine(_coroutine);
            _coroutine = null;
        }

        private void OnDisable() {
            // Disabling the component ends any scan that is still running.
            StopRaycasting();
        }
    }
}
