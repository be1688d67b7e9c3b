using UnityEngine;

/// <summary>
/// What a pickup does at a fatality: whether it counts as one, its phone icon and the animator
/// bool it sets.
/// </summary>
[System.Serializable]
public class FatalityDataEntry
{
    public Pickup.PickupType pickupType;
    public bool isFatality;
    public Sprite phoneIcon;
    public string AnimatorEntry;
}
