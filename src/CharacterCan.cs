/*
 * Can prop that, when flagged, is tossed up and backward on Start, and that takes hits with no
 * effect while reporting them as accepted.
 */
using UnityEngine;

public class CharacterCan : CharacterZero {
	public bool moveOnStart;
	public GameObject explosion;
	
	// Start is called before the first frame update
	void Start() {
		if (moveOnStart) {
			GetComponent<Rigidbody>().velocity = Vector3.up * u.Range(1f, 2f) + transform.forward * -4f;
		}
	}


	public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero damager) {
		return true;
	}

}
