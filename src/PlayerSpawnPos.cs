/*
 * On Awake, reports this spawn point to the main player, if one exists.
 */
using UnityEngine;

public class PlayerSpawnPos : MonoBehaviour
{
    void Awake()
    {
        if (MainPlayer.instance)
        {
            MainPlayer.instance.IsAvailableToSpawnPoint(this);
        }
    }
}
