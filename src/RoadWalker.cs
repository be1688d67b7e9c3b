/*
 * Moves the object each frame by walkDirSp world units per second.
 */
using UnityEngine;
using pelderen;

public class RoadWalker : MonoBehaviour
{
    public Vector3 walkDirSp;

    void Update()
    {
        transform.position = transform.position + walkDirSp * Time.deltaTime;
    }

}
