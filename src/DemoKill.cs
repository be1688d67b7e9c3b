/*
 * Deactivates its GameObject at startup when the game runs as a demo.
 */
using UnityEngine;

public class DemoKill : MonoBehaviour
{

    void Start()
    {
        if (GameDataHelper.IsDemo())
        {
            gameObject.SetActive(false);
        }
    }
}
