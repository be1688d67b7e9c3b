/*
 * Moves the player with a CharacterController. Each frame it first updates vertical velocity from
 * jump input, gravity and the landing and ceiling checks, then moves by player input or a timed
 * forward dash. While a vent event runs, the controller is disabled and the position is
 * interpolated between the vent's two markers instead, skipping all other movement. Ground,
 * ceiling and near-ground checks are short raycasts against groundLayer.
 */
using UnityEngine;

public class MovimentControllerPlayer : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awoken component so vent triggers can reach the player.
    /// </summary>
    public static MovimentControllerPlayer _instance;

    [SerializeField]
    [Header("Pré-build")]
    private CharacterController myCharacterController;

    [SerializeField]
    [Header("Pré-build")]
    public Transform myTransform;

    [SerializeField]
    [Header("MOVE")]
    private float speed = 12;

    private float ventTime = 1;

    [Tooltip("Controla a atenua;'ao do movimento feita pelo analogico Axis (ou simulado) que move o personagem")]
    private float _atenuationMoveDirection = 2;

    private float _AxisCap = 0.1f;

    private Vector3 _velocityBody = Vector3.zero;

    private Vector3 _moveDirection;

    [SerializeField]
    [Header("JUMP")]
    [Header("Movimento")]
    [Tooltip("Este valor afeta a forma como agravidade é aplicada sorbre o personagem, isto influencia o processo de pulo e queda do jogador.")]
    public float gravityMultiply = 1;

    [Tooltip("Força do pulo, quanto maior a força maior é o impulso aplicado no corpo.")]
    public float jumpForce = 10;

    [Tooltip("Modificador de velocidade para o impulso de salto, faz subir mais rápido.")]
    public float JumpAceleration;

    [Tooltip("Modificador de velocidade para a gravidade quando em queda, faz cair mais rápido.")]
    public float FallAceleration;

    [Tooltip("Ponto da curva de aceleração Y, este valor afeta o limiar onde o processo de queda se inicia. Adiconar valor faz com que o multiplicador de FALL FORCE seja aplicado antes da inversão da força de pulo chegar ao seu maximo.")]
    public float conversionPointExtend = 0.5f;

    [Tooltip("Capacidade de controle do corpo durante o pulo 0.5 = 50% da velocidade normal de movimento.")]
    public float jumpMovimentAtenuation = 0.5f;

    [Tooltip("Salto inicial, dado como um deslocamento direto sem atenuação (COMO UM TELEPORTE PARA CIMA)")]
    public float sprintJump;

    public LayerMask groundLayer;

    public bool inMovimentEvent;

    private float distCovered;

    private MovimentVentControllerPlayer refVentPlayerController;

    [Tooltip("Tempo em que o dash permanece ativo após ativar o trigger.")]
    private float dashTime = 0.5f;

    [SerializeField]
    private float dashSpeed = 24;

    [SerializeField]
    [Header("DASH")]
    public bool InDash;

    private float dashTimerCount;

    private Vector3 dashDirection;

    private void Awake()
    {
        inMovimentEvent = false;
        _instance = GetComponent<MovimentControllerPlayer>();
    }

    private void Update()
    {
        if (inMovimentEvent)
        {
            // ventTime is 1, so progress equals the seconds elapsed; Vector3.Lerp clamps anything
            // past 1 to the end marker.
            distCovered += Time.deltaTime;
            float progress = distCovered / ventTime;
            Debug.Log(progress);
            myTransform.position = Vector3.Lerp(refVentPlayerController.startMarker.position, refVentPlayerController.endMarker.position, progress);
            if (progress >= 1f)
            {
                // Lifts the player one unit above the end marker before the controller takes over
                // again.
                myTransform.Translate(Vector3.up);
                myCharacterController.enabled = true;
                inMovimentEvent = false;
            }

            return;
        }

        // Vertical speed is reset on the ground only after falling faster than 2 units per second,
        // so smaller downward speeds keep accumulating gravity.
        if (_velocityBody.y < -2)
        {
            if (IsGrounded())
            {
                _velocityBody.y = 0.0f;
            }
        }

        if (Input.GetButtonDown("Jump"))
        {
            if (IsGrounded())
            {
                // Blocks a second jump while still rising; with jumpForce 10 the upward speed
                // starts at 1, and sprintJump is applied at once as a direct upward move.
                if (_velocityBody.y <= 0)
                {
                    _velocityBody.y = jumpForce * 0.1f;
                    myCharacterController.Move(Vector3.up * sprintJump);
                }
            }
        }

        // With gravity -9.81 and multiplier 1, vertical speed drops by about 0.16 per frame at 60
        // fps.
        _velocityBody.y += Physics.gravity.y * gravityMultiply * Time.deltaTime;
        // executa deslocamento na direção e tempo definidos pelos calculos de velocidade do corpo em x, y e z
        myCharacterController.Move(_velocityBody * Time.deltaTime);
        if (_velocityBody.y < 0)
        {
            // Within 4 units of ground a falling speed shrinks by 10% each frame, softening the
            // descent near the floor.
            if (IsFallToGround())
            {
                _velocityBody.y *= 0.9f;
            }
        }
        else if (_velocityBody.y > 0)
        {
            // Something within 1.1 units overhead cancels the rise with a small downward speed.
            if (IsHighted())
            {
                _velocityBody.y = -0.1f;
            }
        }

        if (!InDash)
        {
            // Axis values within ±0.1 count as zero, and the sum is normalized so diagonal input
            // is not faster.
            _moveDirection = (((Mathf.Abs(Input.GetAxis("Vertical")) > _AxisCap) ? Input.GetAxis("Vertical") : 0f) * myTransform.forward + ((Mathf.Abs(Input.GetAxis("Horizontal")) > _AxisCap) ? Input.GetAxis("Horizontal") : 0f) * myTransform.right).normalized;
            if (Input.GetKeyDown(KeyCode.LeftControl))
            {
                _ = _moveDirection == Vector3.zero;
                // A dash always follows the facing direction, whatever the stick input.
                _moveDirection = myTransform.forward.normalized;
                InDash = true;
                dashTimerCount = 0f;
                dashDirection = _moveDirection;
            }
        }
        else
        {
            dashTimerCount += Time.deltaTime;
            // The dash ends once 0.5 s have passed; until then the stored direction replaces
            // input.
            InDash = (dashTimerCount < dashTime) ? true : false;
            _moveDirection = dashDirection;
        }

        // Grounded speed is 24 while dashing and 12 otherwise; in the air it is 12 × 0.5 = 6, dash
        // or not.
        myCharacterController.Move(_moveDirection * (IsGrounded() ? (InDash ? dashSpeed : speed) : speed * jumpMovimentAtenuation) * Time.deltaTime);
    }

    private bool IsGrounded()
    {
        // Ground check: a 1.1 unit ray straight down against groundLayer.
        return Physics.Raycast(myTransform.localPosition, -Vector3.up, 1.1f, groundLayer);
    }

    private bool IsHighted()
    {
        return Physics.Raycast(myTransform.localPosition, Vector3.up, 1.1f, groundLayer);
    }

    private bool IsFallToGround()
    {
        return Physics.Raycast(myTransform.localPosition, -Vector3.up, 4, groundLayer);
    }

    public void ActiveVent(MovimentVentControllerPlayer refPlayerController)
    {
        // A call during a running vent event is ignored; otherwise the controller is disabled so
        // it does not override the direct position writes in Update, and any dash is stopped.
        if (!inMovimentEvent)
        {
            refVentPlayerController = refPlayerController;
            distCovered = 0f;
            myCharacterController.enabled = false;
            inMovimentEvent = true;
            InteruptDash();
        }
    }

    public void InteruptDash()
    {
        // Setting the timer to dashTime keeps the dash branch from resuming.
        dashTimerCount = dashTime;
        InDash = false;
    }
}
