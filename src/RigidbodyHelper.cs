/*
 * Its Start and Update callbacks are empty, so it has no behaviour.
 */
using UnityEngine;

public class RigidbodyHelper : MonoBehaviour
{
   
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
