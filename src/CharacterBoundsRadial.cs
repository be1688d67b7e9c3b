/*
 * Keeps an assigned character, and optionally the main player, inside a horizontal circle around
 * an offset point by snapping them back onto its edge each LateUpdate.
 */
using UnityEngine;

public class CharacterBoundsRadial : MonoBehaviour {
	public CharacterBasic characterToLimit;
	public Vector3 centerPos;
	public float radius = 10;
	public bool playerToo;

	bool keepLookin;
	void LateUpdate() {
		if(characterToLimit == false) {
			return;
		}
		ConstrainCharacter(characterToLimit);
		if (playerToo) {
			PlayerSet();
		} else {
			// keepLookin is set only by an earlier LockPlayerIfInside call that found the player
			// too far. Once the player comes within radius plus 4, the player stays constrained
			// for good.
			if (keepLookin) {
				LockPlayerIfInside();
			}
		}
	}

	private void OnDrawGizmosSelected() {
		Vector3 centre = transform.position + centerPos;

        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(centre, radius);
	}

	public void LockPlayerIfInside() {
		float d = (MainPlayer.instance.transform.position - (transform.position + centerPos)).magnitude;
		if (d < radius + 4) {
			playerToo = true;
			PlayerSet();
		} else {
			keepLookin = true;
		}
	}

	void PlayerSet() {
		if(MainPlayer.instance == null || MainPlayer.instance.MovementsLocked()) {
			return;
		}
		ConstrainCharacter(MainPlayer.instance);
	}

	void ConstrainCharacter(CharacterBasic character) {
		Vector3 cen = transform.position + centerPos;
		// Matching the centre's height to the character makes the check horizontal only. With the
		// centre at the origin and radius 10, a character at (12,5,0) is moved to (10,5,0).
		cen.y = character.transform.position.y;
		Vector3 v1 = character.transform.position;
		Vector3 v2 = cen;

		Vector3 narcol = v1 - v2;
		float d = narcol.magnitude;
		if (d > radius) {
			Vector3 cener = cen +  (narcol.normalized * radius);
			character.SetPosition(cener, true);
		}
	}
}
