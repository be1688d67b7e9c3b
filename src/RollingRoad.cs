/*
 * Its Start and Update callbacks are empty, so it has no behaviour.
 */
using UnityEngine;

public class RollingRoad : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
    }
}
