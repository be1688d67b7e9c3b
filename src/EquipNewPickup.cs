/*
 * On enable, clears the player's pickups, force-collects the configured pickup type, then
 * deactivates itself so each activation applies once.
 */
using UnityEngine;

public class EquipNewPickup : MonoBehaviour
{
    public Pickup.PickupType pickupType;

    public bool dontShowOnHud;

    private void OnEnable()
    {
        MainPlayer.instance.ResetPickups();
        MainPlayer.instance.CollectPickup(this.pickupType,
            forceIt: true,
            dontShowOnHud: this.dontShowOnHud);
        this.gameObject.SetActive(false);
    }
}
