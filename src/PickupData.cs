/*
 * Looks up whether a pickup type counts as a fatality in the fatalityData table; the first
 * matching entry decides, and a type with no entry is not a fatality.
 */
using UnityEngine;

public class PickupData : MonoBehaviour
{
	internal bool IsFatality(Pickup.PickupType pickupType)
	{
		foreach (FatalityDataEntry fatalityDataEntry in this.fatalityData)
		{
			if (fatalityDataEntry.pickupType == pickupType)
			{
				return fatalityDataEntry.isFatality;
			}
		}
		return false;
	}

	public FatalityDataEntry[] fatalityData;
}
