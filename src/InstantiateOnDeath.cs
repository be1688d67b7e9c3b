/*
 * Gives the main player an elevator key pickup, with both extra CollectPickup flags false; Start
 * reads onKilledEvents from a CharacterBasic that must be on this object.
 */
using UnityEngine;
using UnityEngine.Events;

public class InstantiateOnDeath : MonoBehaviour {

    public GameObject instantiateOnDeath;

    void Start()
    {
        UnityEvent[] origCall = GetComponent<CharacterBasic>().onKilledEvents;
        UnityEvent[] newCall = new UnityEvent[origCall.Length];
        for (int i = 0; i < origCall.Length; i++)
        {
            newCall[i] = origCall[i];
        }
    }

    public void GivesElevatorKeyToPlayer()
    {
        MainPlayer.instance.CollectPickup(Pickup.PickupType.ElevatorKey, false, false);
    }
}
