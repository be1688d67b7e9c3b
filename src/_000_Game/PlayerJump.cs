/*
 * Holds the vertical motion for a jump. StartJump sets an upward velocity from jumpHeight and
 * gravity, but only while grounded. ApplyGravity adds gravity to that velocity and moves the
 * controller by it.
 */
using UnityEngine;

namespace _000_Game {
    public class PlayerJump : MonoBehaviour {
        [SerializeField] [Range(1f, 100f)] [Header("Jump")]
        private float jumpHeight = 3f;
        [SerializeField] [Header("Gravity")] private float gravity = -9.81f;

        private CharacterController _characterController;
        private Vector3 _velocity;

        private void Awake() {
            _characterController = GetComponent<CharacterController>();
        }

        private void Start() {
        }

        private void OnEnable() {
        }

        private void OnDisable() {
        }

        private void Update() {
        }

        private void StartJump() {
            if (!_characterController.isGrounded) return;
            Debug.Log("a");
            // Uses v = sqrt(-2gh); with a height of 3 and gravity of -9.81, this gives
            // sqrt(58.86), about 7.67 m/s. Gravity must be negative for the root to be real.
            _velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }

        private void ApplyGravity() {
            // When landed, a small fixed downward speed keeps the controller pressed to the ground
            // instead of letting fall speed build up.
            if (_characterController.isGrounded && _velocity.y < 0) _velocity.y = -1f;
            _velocity.y += gravity * Time.deltaTime;
            _characterController.Move(_velocity * Time.deltaTime);
        }
    }
}
