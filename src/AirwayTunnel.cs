/*
 * Pushes characters inside a trigger upward, with force weakening as they rise above the parent.
 */
using UnityEngine;

public class AirwayTunnel : MonoBehaviour {

	public float airForce = 5;
	public float maxDiff = 10;

	private void OnTriggerStay(Collider other)
	{
		ProcessCollision(other);
	}

	private void ProcessCollision(Collider other)
	{
		var ch = other.GetComponent<CharacterBasic>();

		if (ch) {
			var pos = other.transform.position;
			var partPos = transform.parent.position;

			var diffY = pos.y - partPos.y;

			diffY = Mathf.Clamp(diffY, 0, maxDiff);

			// Height clamped to 0 to maxDiff; with defaults, 5 units up gives 5*(10-5)*0.1 = 2.5.
			var report = maxDiff - diffY;
			

			ch.AddForceVector(Vector3.up * (airForce * report * 0.1f));
		}
	}
}
