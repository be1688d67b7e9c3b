/*
 * Shift starts a dash along the current movement input, taken relative to the player's facing. The
 * dash moves the CharacterController each frame until it has covered the set distance or stops
 * moving. A cooldown wait follows, and the coroutine field stays set through both, acting as the
 * busy flag.
 */
using System.Collections;
using UnityEngine;

namespace _000_Game {
    public class PlayerFreezeChangedEvent : UnityEngine.Events.UnityEvent<bool> { }

    public class PlayerDash : MonoBehaviour {
        [SerializeField] private float speed = 5f;
        [SerializeField] private float distance = 3f;
        [SerializeField] private float cooldown = 2f;

        private Coroutine _dashCoroutine;
        private WaitForSeconds _dashWaitCooldown;
        private Transform _transform;
        private CharacterController _characterController;
        private Vector3 _moveDirection;
        private Vector2 _move;

        private void Awake() {
            _transform = transform;
            // The cooldown is read once here, so changing the field later has no effect on the
            // wait.
            _dashWaitCooldown = new WaitForSeconds(cooldown);
            _characterController = GetComponent<CharacterController>();
        }

        private void Start() {
        }

        private void OnEnable() {
        }

        private void OnDisable() {
        }

        private void Update() {
            if (Input.GetKeyDown(KeyCode.LeftShift)) StartDash();
        }

        private void StartDash() {
            // The coroutine handle stays set through the dash and its cooldown, so Shift is
            // ignored until both finish.
            if (_dashCoroutine != null) return;
            // Input is captured once, so the dash direction is fixed relative to the body for the
            // whole dash.
            _move = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            // With no input there is no dash and no cooldown.
            if (_move == Vector2.zero) return;
            _dashCoroutine = StartCoroutine(DashCoroutine());
        }

        private IEnumerator DashCoroutine() {
            Vector3 initialPos = _transform.position;
            var lastPos = initialPos;
            // Loops until the player is at least distance from the start point, or stops moving (blocked).
            while (distance > Vector3.Distance(_transform.position, initialPos)) {
                Move();
                yield return null;
                // An unchanged position after a frame, for example against a wall, ends the dash
                // early.
                if (_transform.position == lastPos) {
                    break;
                }
                lastPos = _transform.position;
            }

            yield return _dashWaitCooldown;
            _dashCoroutine = null;
        }

        private void Move() {
            // Diagonal input is not normalized; full forward and sideways input gives about 1.41
            // times speed.
            _moveDirection = _move.y * _transform.forward + _move.x * _transform.right;
            _characterController.Move(_moveDirection * (speed * Time.deltaTime));
        }
    }
}
