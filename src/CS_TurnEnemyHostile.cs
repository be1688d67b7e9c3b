/*
 * After delay seconds, optionally re-enables the enemy controller and makes the enemy's
 * CharacterArmedShooter react.
 */
using UnityEngine;

public class CS_TurnEnemyHostile : CS_Base
{
    public EnemyController enemy;
    public bool enableAI = true;

    public float delay;

    private void OnEnable()
    {
        Invoke("LateCall", delay);
        gameObject.SetActive(false);
    }

    public void LateCall()
    {
        if (enableAI)
        {
            enemy.enabled = true;
        }

        // Expects a CharacterArmedShooter on the same object as the EnemyController.
        enemy.GetComponent<CharacterArmedShooter>().SetReact();

    }
}
