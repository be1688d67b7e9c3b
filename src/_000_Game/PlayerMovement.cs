/*
 * Moves a CharacterController each frame from keyboard input. Update reads the jump, dash, slide
 * and crouch keys, then Move applies horizontal motion plus the vertical velocity that
 * ApplyGravity integrates. Dash and slide run as coroutines that change currentSpeed and the
 * _isDashing/_isSliding flags, and those flags decide how Move builds its direction. Each of these
 * coroutines keeps its handle set through its cooldown, so a repeated press is refused. Crouch and
 * slide change the controller height through ChangeHeight, which keeps one height coroutine in
 * _heightCoroutine. A slide also sets referenceSlide, raycastGroup and the camera rotation limits,
 * then restores them once the controller has lowered.
 */
using Unity.Collections;
using UnityEngine;
namespace _000_Game {
    public class PlayerMovement : MonoBehaviour {
        /// <summary>
        /// Base walking speed. currentSpeed returns to this value after a dash, a slide or standing
        /// up.
        /// </summary>
        [Range(1, 100)]
        [SerializeField]
        private float speed = 12f;
        
        /// <summary>
        /// The speed Move actually uses each frame. Dash, crouch and slide overwrite it and later
        /// set it back to speed.
        /// </summary>
        [Header("Movement")] 
        [ReadOnly]
        [Range(1, 100)]
        [SerializeField]
        private float currentSpeed;

        private Vector3 _moveDirection;
        private Vector2 _moveInput;

        /// <summary>
        /// jumpHeight sets the launch velocity in StartJump. gravityMultiplier scales Gravity both
        /// there and in ApplyGravity, so a jump still peaks at jumpHeight whatever the multiplier
        /// is.
        /// </summary>
        [Header("Jump")]
        [Space]
        [Range(0, 10)] 
        [SerializeField] private float jumpHeight = 3f;
        [Range(0, 10)]
        [SerializeField] private float gravityMultiplier = 2f;
        private const float Gravity = -9.81f;
        /// <summary>
        /// Vertical velocity in units per second. Move turns it into this frame's y displacement.
        /// </summary>
        private float _yGravityVelocity;

        
        /// <summary>
        /// speedDash replaces currentSpeed while dashing, and distanceDash is how far from the
        /// start point the dash runs. For example, 10 units at 50 per second takes about 0.2 s.
        /// </summary>
        [Header("Dash")]
        [Space]
        [Range(1, 200)]
        [SerializeField] private float speedDash = 50f;
        [Range(1, 200)]
        [SerializeField] private float distanceDash = 10f;
        [Range(0, 10)]
        [SerializeField] private float cooldownDash = 2f;
        private Coroutine _dashCoroutine;
        private WaitForSeconds _dashWaitCooldown;
        private bool _isDashing;
        
        [Header("Crouch")]
        [Space]
        [Range(1, 100)]
        [SerializeField] private float speedCrouch = 5f;
        /// <summary>
        /// The rate, in height units per second, used for both lowering and raising. For example,
        /// going from a height of 2 to heightSlide 1 at 5 per second takes about 0.2 s.
        /// </summary>
        [Range(1, 20)]
        [SerializeField] private float heightLowerSpeed = 5f;
        private bool _isCrouched;
        private Coroutine _crouchCoroutine;
        private Coroutine _heightCoroutine;
        
        [Header("Slide")]
        [Space]
        [SerializeField] private Vector2 xMinMaxRotationSlide = new Vector2(-90, 90);
        [SerializeField] private Vector2 yMinMaxRotationSlide = new Vector2(-70, 0);
        [SerializeField] private CastRaycastGroup raycastGroup;
        [SerializeField] private Transform referenceSlide;
        [Range(1, 100)]
        [SerializeField] private float minSpeedSlide = 12f;
        [Range(1, 100)] 
        [SerializeField] private float speedDecreaseSlide = 10f;
        [Range(0, 10)] 
        [SerializeField] private float cooldownSlide = 2f;
        /// <summary>
        /// Target controller height for both crouch and slide. LowerHeight stops exactly here.
        /// </summary>
        [Range(0, 1.75f)]
        [SerializeField] private float heightSlide = 1f;
        /// <summary>
        /// Standing height, captured in Awake before any lowering. IncreaseHeight returns the
        /// controller to this value.
        /// </summary>
        private float _originalHeight;
        private static readonly int IsSlidingBool = Animator.StringToHash("IsSliding");
        private static readonly int SlidingTrigger = Animator.StringToHash("Sliding");
        private bool _isSliding;
        private Coroutine _slideCoroutine;
        private WaitForSeconds _slideWaitCooldown;
        /// <summary>
        /// Camera axes frozen at slide start, so the slide keeps its heading while the camera
        /// turns.
        /// </summary>
        private Vector3 _forwardSlide;
        private Vector3 _rightSlide;
        
        [Header("Forward raycast")]
        [Space]
        [SerializeField] private float forwardRayDistance;
        [SerializeField] private LayerMask forwardLayerMask;
        private readonly RaycastHit[] _results = new RaycastHit[1];


        [Header("References")] 
        [Space]
        [SerializeField] private Transform xRotation;
        private Transform _transform;
        private Animator _animator;
        private CharacterController _characterController;
        private static readonly int IsWalking = Animator.StringToHash("IsWalking");

        private void Awake() {
            currentSpeed = speed;
            
            _transform = transform;
            _animator = GetComponent<Animator>();
            _characterController = GetComponent<CharacterController>();
            // WaitForSeconds instances are reusable and are built once here from the cooldowns.
            // Changing cooldownDash or cooldownSlide after Awake has no effect on them.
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

        /// <summary>
        /// The key handlers run before Move. A jump started this frame already moves the player up
        /// in the same frame, while StartDash and StartSlide check _moveInput from the previous
        /// frame's Move.
        /// </summary>
        private void Update() {
            if (Input.GetButtonDown("Jump")) StartJump();
            if (Input.GetKeyDown(KeyCode.LeftShift)) StartDash();
            if (Input.GetKeyDown(KeyCode.LeftControl)) StartSlide();
            if (Input.GetKeyDown(KeyCode.C)) ToggleCrouch();
            Move();
            ApplyGravity();
        }

        private void Move() {
            // Only normal movement reads the axes. Dash and slide reuse the last input, so
            // releasing the keys mid-dash does not stop the dash.
            if (!_isDashing && !_isSliding) {
                _moveInput = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
                _moveDirection = _moveInput.y * xRotation.forward + _moveInput.x * xRotation.right;
            }
            else if (_isDashing) {
                // While dashing, the held input still follows the current camera facing from
                // xRotation.
                _moveDirection = _moveInput.y * xRotation.forward + _moveInput.x * xRotation.right;
            }
            else if (_isSliding) {
                _moveDirection = _moveInput.y * _forwardSlide + _moveInput.x * _rightSlide;
            }
            
            // Horizontal step for this frame. For example, forward input 1, currentSpeed 12 and a
            // 0.02 s frame move 0.24 units. The y value is then replaced rather than scaled, so
            // speed changes never affect falling.
            _moveDirection *= currentSpeed * Time.deltaTime;
            _moveDirection.y = _yGravityVelocity * Time.deltaTime;
            
            _characterController.Move(_moveDirection);
            
            // The walking animation follows input only, so it stays on during a dash or slide
            // while input is held.
            _animator.SetBool(IsWalking, _moveInput != Vector2.zero);
        }
        
        private void StartJump() {
            if (!_characterController.isGrounded) {
                return;
            }

            // A launch speed of sqrt(2·h·g) gives a peak of exactly jumpHeight. With 3 and 2·9.81
            // this is sqrt(117.72), about 10.85 per second.
            _yGravityVelocity = Mathf.Sqrt(jumpHeight * -2f * (Gravity * gravityMultiplier));
        }

        private void ApplyGravity() {
            // A falling velocity on the ground is reset to a small -1 instead of zero, so the next
            // Move still presses down and the controller stays grounded. Otherwise the fall speed
            // grows by 19.62 per second with the default multiplier.
            if (_characterController.isGrounded && _yGravityVelocity < 0) {
                _yGravityVelocity = -1f;
            }
            
            _yGravityVelocity += Gravity * gravityMultiplier * Time.deltaTime;            
        }
        

        private void StartDash() {
            // The handle stays set through the cooldown, so a second press is ignored until
            // DashCoroutine clears it.
            if (_dashCoroutine != null) {
                return;
            }

            // No dash from standing still, since Move would have no direction to push.
            if (_moveInput == Vector2.zero) {
                return;
            }
            _dashCoroutine = StartCoroutine(DashCoroutine());
        }

        private System.Collections.IEnumerator DashCoroutine() {
            _isDashing = true;
            PlayerActionLineEffect.I.EnableLineEffect();
            currentSpeed = speedDash;
            var initialPos = _transform.position;
            // Ends by distance, not time; if the player is blocked and stops moving before
            // covering distanceDash, the dash ends early.
            var lastPos = initialPos;
            while (distanceDash > Vector3.Distance(_transform.position, initialPos)) {
                yield return null;
                if (_transform.position == lastPos) {
                    break;
                }
                lastPos = _transform.position;
            }
            
            // Speed and flag are restored before the cooldown wait. Normal movement resumes at
            // once, and only new dashes stay blocked.
            currentSpeed = speed;
            _isDashing = false;
            yield return _dashWaitCooldown;
            _dashCoroutine = null;
        }
        
        private void StartSlide() {
            // Sliding is refused while crouched and during the previous slide's cooldown.
            if (_slideCoroutine != null || _isCrouched) {
                return;
            }
            
            if (_moveInput == Vector2.zero) {
                return;
            }
            _slideCoroutine = StartCoroutine(SlideCoroutine());
        }
        
        private System.Collections.IEnumerator SlideCoroutine() {
            _isSliding = true;

            // referenceSlide takes the camera rotation at the moment the slide begins.
            referenceSlide.rotation = xRotation.rotation;
            _animator.SetBool(IsSlidingBool, true);
            _animator.SetTrigger(SlidingTrigger);
            
            _forwardSlide = xRotation.forward;
            _rightSlide = xRotation.right;

            
            raycastGroup.InitConverted( _forwardSlide);
            // PlayerCameraRotation is looked up on this object at each slide and must be present
            // there.
            var pcr = GetComponent<PlayerCameraRotation>();
            pcr.SetYMinMaxRotation(yMinMaxRotationSlide);
            pcr.LimitXRotation(xMinMaxRotationSlide);
            
            // Starting a height coroutine stops the previous one, so only one changes height at a
            // time. The slide lasts while the controller lowers.
            ChangeHeight(LowerHeight());
            while (_characterController.height > heightSlide) {
                yield return null;
            }
            ChangeHeight(IncreaseHeight());

            // These resets run once the controller has lowered, as it starts rising again.
            currentSpeed = speed;
            _animator.SetBool(IsSlidingBool, false);
            _isSliding = false;
            raycastGroup.StopRaycasting();
            pcr.ResetYMinMaxRotationToOriginal();
            pcr.UnlimitXRotation();
            
            // During the cooldown _slideCoroutine stays set, so StartSlide refuses and StopSliding
            // still acts.
            yield return _slideWaitCooldown;
            _slideCoroutine = null;
        }

        /// <summary>
        /// Sets currentSpeed to minSpeedSlide only while a slide or its cooldown runs. If this is
        /// called during the cooldown, the speed stays at minSpeedSlide, because the slide's reset
        /// has already happened.
        /// </summary>
        public void StopSliding() {
            if (_slideCoroutine ==null) {
                return;
            }
            currentSpeed = minSpeedSlide;
        }
        
        /// <summary>
        /// Blocked only while CrouchCoroutine runs. Because ChangeHeight stops the running height
        /// routine, a second press reverses a height change from wherever it has reached.
        /// </summary>
        private void ToggleCrouch() {
            if (_crouchCoroutine != null) {
                return;
            }
            
            _isCrouched = !_isCrouched;
            currentSpeed = _isCrouched ? speedCrouch : speed;
            if (_isCrouched) {
                ChangeHeight(LowerHeight());
            }
            else {
                ChangeHeight(IncreaseHeight());
            }
        }
        
        /// <summary>
        /// Works only when the player is standing still and not already crouched.
        /// </summary>
        private void StartCrouch() {
            if (_crouchCoroutine != null || _isCrouched) {
                return;
            }

            if (_moveInput != Vector2.zero) {
                return;
            }
            _crouchCoroutine = StartCoroutine(CrouchCoroutine());
        }
        
        private System.Collections.IEnumerator CrouchCoroutine() {
            currentSpeed = speedCrouch;
            ChangeHeight(LowerHeight());
            
            yield return null;
            
            // This raise stops the lowering through ChangeHeight one frame after it started, so
            // the height drops for a single frame before coming back.
            ChangeHeight(IncreaseHeight());
            currentSpeed = speed;
            _crouchCoroutine = null;
        }

        /// <summary>
        /// Stopping the old routine first keeps exactly one coroutine writing height. Without this,
        /// lowering and raising would push against each other every frame.
        /// </summary>
        private void ChangeHeight(System.Collections.IEnumerator routine) {
            if (_heightCoroutine != null) {
                StopCoroutine(_heightCoroutine);
            }
            _heightCoroutine = StartCoroutine(routine);
        }

        private System.Collections.IEnumerator LowerHeight() {
            // The last step can overshoot, and the assignment after the loop snaps it back. For
            // example, 1.05 minus 0.1 gives 0.95, which is then set to 1.
            while (_characterController.height > heightSlide) {
                _characterController.height -= heightLowerSpeed * Time.deltaTime;
                yield return null;
            }
            _characterController.height = heightSlide;
        }
        
        private System.Collections.IEnumerator IncreaseHeight() {
            // Mirrors LowerHeight, snapping to _originalHeight after the last step.
            while (_characterController.height < _originalHeight) {
                _characterController.height += heightLowerSpeed * Time.deltaTime;
                yield return null;
            }
            _characterController.height = _originalHeight;
        }
    }
}
