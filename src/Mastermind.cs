/*
 * Base MonoBehaviour whose virtual GetPlayer receives the player and does nothing.
 */
using UnityEngine;

public class Mastermind : MonoBehaviour
{
    public virtual void GetPlayer(MainPlayer player)
    {

    }
}
