/*
 * Moves a Rigidbody character. SetActorByControl turns stick input into a world direction and
 * nudges the body at once, while FixedUpdate sets the body's velocity from that direction plus a
 * fading push.
 */
using UnityEngine;

public class BaseChar : MonoBehaviour
{
	public float moveSpeed = 200f;

	internal Rigidbody rigid;

	private float inputTolerance = 0.1f;

	private Vector3 directionDesired;

	private Vector3 directionForce;

	private float inputMagnitude;

	private void Awake()
	{
		this.rigid = base.GetComponent<Rigidbody>();
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		// The body is driven only while the direction plus push is above inputTolerance; below
		// that, the Rigidbody keeps its own velocity.
		this.inputMagnitude = this.directionDesired.magnitude + this.directionForce.magnitude;
		if (this.inputMagnitude > this.inputTolerance)
		{
			Vector3 velocity = this.directionDesired * this.moveSpeed;
			// Keeps the current vertical speed so gravity is not overwritten.
			velocity.y = this.rigid.velocity.y;
			velocity += this.directionForce;
			// The push fades by 10% each physics step; a push of 1 drops under 0.1 after 22 steps
			// and is then zeroed.
			this.directionForce *= 0.9f;
			if (this.directionForce.magnitude < this.inputTolerance)
			{
				this.directionForce = Vector3.zero;
			}
			this.rigid.velocity = velocity;
		}
	}

	public virtual void SetActorByControl(float xInput, float yInput)
	{
		this.directionDesired = default(Vector3);
		this.directionDesired = base.transform.forward * yInput + base.transform.right * xInput;
		this.rigid.transform.Translate(this.directionDesired * Time.deltaTime * 100f, Space.World);
	}
}
