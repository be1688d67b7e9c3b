/*
 * Moves a Rigidbody downward by integrating its own vertical velocity, one step per frame from a
 * coroutine. It can start automatically whenever the component is enabled. StopGravity ends the
 * loop at its next check and clears the fall speed.
 */
using System.Collections;
using UnityEngine;

public class Gravity : MonoBehaviour {

    [SerializeField]
    private bool onEnable = true;

    [SerializeField]
    private float gravityMultiplier = 1f;

    [SerializeField]
    private float gravity = -9.81f;

    private Transform _transform;
    private Vector3 _velocity;
    private Coroutine _coroutine;
    private Rigidbody _rigidbody;

    private bool _isOn;

    void Awake() {
        _rigidbody = GetComponent<Rigidbody>();
    }

    void OnEnable() {
        if (onEnable)
            StartGravity();
    }

    public void StartGravity() {
        _coroutine = StartCoroutine(GravityCoroutine());
    }

    void OnDisable() {
        StopGravity();
    }

    IEnumerator GravityCoroutine() {
        _isOn = true;

        // The step follows the yield, so a stop during the wait still lets one more step run
        // before the loop ends.
        while(_isOn) {
            yield return null;
            ApplyGravity();
        }

        _coroutine = null;
    }

    void ApplyGravity() {
        // Example: with gravity -9.81 and a 0.02 s frame, the first step gives a speed of -0.1962
        // and a move of about -0.0039.
        _velocity.y += gravity * Time.deltaTime;

        _rigidbody.MovePosition(_rigidbody.position + _velocity * Time.deltaTime);
    }

    public void StopGravity() {
        _isOn = false;

        _velocity.y = 0f;
    }
}
