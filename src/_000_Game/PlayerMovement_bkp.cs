/*
 * Moves a CharacterController each frame from the horizontal and vertical axes, relative to this
 * object's own forward and right, and adds a vertical velocity that ApplyGravity integrates after
 * each Move. Jump, dash, slide and crouch routines set currentSpeed, which Move reads. Each keeps
 * its coroutine handle set until it finishes or cools down, so repeat calls return early. Slide
 * and crouch wait on the height coroutines by yielding them, so lowering, speed decay and raising
 * run strictly one after another.
 */
using Unity.Collections;
using UnityEngine;
namespace _000_Game {
    public class PlayerMovement_bkp : MonoBehaviour {
        [SerializeField] [Range(1, 100)]
        private float speed = 12f;

        [Header("Movement")] [ReadOnly] [SerializeField] [Range(1, 100)]
        private float currentSpeed;

        /// <summary>
        /// This frame's displacement passed to Move, including the gravity step in y.
        /// </summary>
        public Vector3 _moveDirection;
        private Vector2 _moveInput;

        [Header("Jump")]
        [SerializeField] [Range(0, 10)] private float jumpHeight = 3f;

        [SerializeField] [Range(0, 10)] private float gravityMultiplier = 2f;
        private const float Gravity = -9.81f;
        private float _yGravityVelocity;

        [Header("Dash")]
        [SerializeField] [Range(1, 200)] private float speedDash = 50f;

        [SerializeField] [Range(1, 200)] private float distanceDash = 10f;

        [SerializeField] [Range(0, 10)] private float cooldownDash = 2f;
        private Coroutine _dashCoroutine;
        private WaitForSeconds _dashWaitCooldown;

        [Header("Slide")]
        [SerializeField] [Range(1, 100)] private float speedCrouch = 5f;

        /// <summary>
        /// speedSlide is the speed a slide starts at. It decays by speedDecreaseSlide per second
        /// down to minSpeedSlide; for example, 50 to 12 at 10 per second takes 3.8 s.
        /// </summary>
        [Header("Slide")]
        [SerializeField] [Range(1, 100)] private float speedSlide = 50f;

        [SerializeField] [Range(1, 100)] private float minSpeedSlide = 12f;

        [SerializeField] [Range(1, 100)] private float speedDecreaseSlide = 10f;

        [SerializeField] [Range(0, 10)] private float cooldownSlide = 2f;

        [SerializeField] [Range(0, 1.75f)] private float heightSlide = 1f;

        /// <summary>
        /// Rate, in height units per second, for both LowerHeight and IncreaseHeight. For example,
        /// 2 to 1 at 2 per second takes 0.5 s.
        /// </summary>
        public float lowerSpeed = 2f;

        // Crouch
        private bool _isCrouched;

        private float _originalHeight;
        private Coroutine _crouchCoroutine;


        // Slide
        private Coroutine _slideCoroutine;
        private WaitForSeconds _slideWaitCooldown;

        [Header("Forward raycast")]

        [SerializeField] private float forwardRayDistance;

        [SerializeField] private LayerMask forwardLayerMask;

        private readonly RaycastHit[] _results = new RaycastHit[1];


        [Header("References")] [SerializeField]
        private Transform _xRotation;

        [SerializeField] private Transform _yRotation;
        private Transform _transform;
        private Animator _animator;
        private CharacterController _characterController;
        private static readonly int IsWalking = Animator.StringToHash("IsWalking");


        private void Awake() {
            currentSpeed = speed;

            _transform = transform;
            _animator = GetComponent<Animator>();
            _characterController = GetComponent<CharacterController>();
            // Built once from the cooldowns, so changes to them after Awake have no effect.
            _dashWaitCooldown = new WaitForSeconds(cooldownDash);
            _slideWaitCooldown = new WaitForSeconds(cooldownSlide);
            _originalHeight = _characterController.height;
        }

        private void Start() {
        }

        private void OnEnable() {
        }

        private void OnDisable() {
        }

        private void Update() {
            // Move runs before ApplyGravity, so each Move uses the vertical velocity from the end
            // of the previous frame.
            Move();
            ApplyGravity();
        }

        private void Move() {
            // The axes are read every frame with no dash or slide exception, so a dash or slide
            // follows the current input and this object's current facing.
            _moveInput = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            _moveDirection = _moveInput.y * _transform.forward + _moveInput.x * _transform.right;
            
            _moveDirection *= currentSpeed * Time.deltaTime;
            // y replaces the speed-scaled value, so currentSpeed never changes falling.
            _moveDirection.y = _yGravityVelocity * Time.deltaTime;

            _characterController.Move(_moveDirection);

            _animator.SetBool(IsWalking, _moveInput != Vector2.zero);
        }

        private void StartJump() {
            if (!_characterController.isGrounded) {
                return;
            }

            // sqrt(2·h·g) makes the peak exactly jumpHeight. With 3 and 2·9.81 it is about 10.85
            // per second.
            _yGravityVelocity = Mathf.Sqrt(jumpHeight * -2f * (Gravity * gravityMultiplier));
        }

        private void ApplyGravity() {
            // A small -1 instead of zero keeps the controller pressed down while grounded.
            if (_characterController.isGrounded && _yGravityVelocity < 0) {
                _yGravityVelocity = -1f;
            }

            _yGravityVelocity += Gravity * gravityMultiplier * Time.deltaTime;
        }


        private void StartDash() {
            // The handle stays set through the cooldown wait, blocking new dashes until it clears.
            if (_dashCoroutine != null) {
                return;
            }

            if (_moveInput == Vector2.zero) {
                return;
            }

            _dashCoroutine = StartCoroutine(DashCoroutine());
        }

        private System.Collections.IEnumerator DashCoroutine() {
            currentSpeed = speedDash;
            var initialPos = _transform.position;
            // Stops by distance covered, or when the player stops moving (a dash into a wall).
            var lastPos = initialPos;
            while (distanceDash > Vector3.Distance(_transform.position, initialPos)) {
                yield return null;
                if (_transform.position == lastPos) {
                    break;
                }
                lastPos = _transform.position;
            }

            // Speed is restored before the cooldown, so only new dashes are held back.
            currentSpeed = speed;
            yield return _dashWaitCooldown;
            _dashCoroutine = null;
        }

        private void StartSlide() {
            // A slide is refused while crouched or while a previous slide or its cooldown runs.
            if (_slideCoroutine != null || _isCrouched) {
                return;
            }

            if (_moveInput == Vector2.zero) {
                return;
            }

            _slideCoroutine = StartCoroutine(SlideCoroutine());
        }

        private System.Collections.IEnumerator SlideCoroutine() {
            // speedSlide holds while the controller lowers, then eases down to minSpeedSlide.
            currentSpeed = speedSlide;
            // Lowering finishes first and raising follows after the slide slows down.
            yield return StartCoroutine(LowerHeight());
            // The last step can end slightly below minSpeedSlide. Speed is set back to speed after
            // raising in any case.
            while (currentSpeed > minSpeedSlide) {
                currentSpeed -= speedDecreaseSlide * Time.deltaTime;
                yield return null;
            }
            yield return StartCoroutine(IncreaseHeight());

            currentSpeed = speed;
            yield return _slideWaitCooldown;
            _slideCoroutine = null;
        }

        /// <summary>
        /// Calls made while ToggleCrouchCoroutine is still changing the height are ignored. An
        /// accepted call flips _isCrouched and the speed at once.
        /// </summary>
        private void ToggleCrouch() {
            if (_crouchCoroutine != null) {
                return;
            }

            _isCrouched = !_isCrouched;
            currentSpeed = _isCrouched ? speedCrouch : speed;
            _crouchCoroutine = StartCoroutine(ToggleCrouchCoroutine(_isCrouched));
        }

        /// <summary>
        /// lower carries the new crouch state, and the handle is cleared only after the height
        /// change completes.
        /// </summary>
        private System.Collections.IEnumerator ToggleCrouchCoroutine(bool lower) {
            if (lower) {
                yield return StartCoroutine(LowerHeight());
            } else {
                yield return StartCoroutine(IncreaseHeight());
            }

            _crouchCoroutine = null;
        }

        private void StartCrouch() {
            if (_crouchCoroutine != null || _isCrouched) {
                return;
            }

            // Works only when the player is standing still.
            if (_moveInput != Vector2.zero) {
                return;
            }

            _crouchCoroutine = StartCoroutine(CrouchCoroutine());
        }

        private System.Collections.IEnumerator CrouchCoroutine() {
            currentSpeed = speedCrouch;
            yield return StartCoroutine(LowerHeight());
            // Raising starts only after lowering has finished, so they follow one another.
            yield return StartCoroutine(IncreaseHeight());
            // One extra frame passes after raising before the speed is restored.
            yield return null;
            // Speed goes back once the height has returned to its original value.
            currentSpeed = speed;
            _crouchCoroutine = null;
        }

        private System.Collections.IEnumerator LowerHeight() {
            // Snaps to heightSlide after the final step, which can overshoot.
            while (_characterController.height > heightSlide) {
                _characterController.height -= lowerSpeed * Time.deltaTime;
                yield return null;
            }

            _characterController.height = heightSlide;
        }

        private System.Collections.IEnumerator IncreaseHeight() {
            // Mirrors LowerHeight, snapping to _originalHeight at the end.
            while (_characterController.height < _originalHeight) {
                _characterController.height += lowerSpeed * Time.deltaTime;
                yield return null;
            }

            _characterController.height = _originalHeight;
        }
    }
}
