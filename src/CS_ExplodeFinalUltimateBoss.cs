/*
 * Replaces the boss with its explosion and a head object, then scatters 64 glass elementals around
 * the boss position. Both objects are moved under the boss's parent, so they stay visible after
 * the boss is hidden.
 */
using UnityEngine;

public class CS_ExplodeFinalUltimateBoss : MonoBehaviour
{
    public GameObject boss;
    public GameObject explosion;
    public GameObject head;

    private void OnEnable()
    {
        explosion.gameObject.SetActive(true);
        head.gameObject.SetActive(true);
        boss.gameObject.SetActive(false);

        explosion.transform.parent = boss.transform.parent;
        head.transform.parent = boss.transform.parent;

        // Deactivating does not end this OnEnable; the spawn loop below still runs.
        gameObject.SetActive(false);

        int qtd = 64;
        for (int i = 0; i < qtd; i++)
        {
            PoolManager.CreateElementalAt(boss.transform.position
                + pelderen.Utils.RandomVec3(3f),
                PoolManager.ElementType.Glass);
        }
    }
}
