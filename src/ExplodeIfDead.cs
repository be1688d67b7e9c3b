/*
 * Spawns a prefab when the attached character dies, at posRef if set or else at its own position,
 * with its rotation and under the same parent.
 */
using UnityEngine;

public class ExplodeIfDead : MonoBehaviour
{
	public GameObject instantiateWhenDead;

	public Transform posRef;

    public bool explodeOnKickedEnemyContact;

	private CharacterZero character;

	private void Start()
	{
		character = GetComponent<CharacterZero>();
		character.wasKilled += WasKilled;
	}

    public void EnemyCollidedWhileBeingKicked()
    {
        // Deals damage one point above current health, so the hit exceeds whatever health is left;
        // the kick flag is then cleared.
        character.DoDamage(character.healthCurrent + 1f, transform.position, CharacterZero.DamageType.Standard, Vector3.up);
        explodeOnKickedEnemyContact = false;
    }

	private void WasKilled()
	{
		Vector3 position = transform.position;
		if ((bool)posRef)
		{
			position = posRef.transform.position;
		}
		Instantiate(instantiateWhenDead, position, transform.rotation, transform.parent);
	}
}
