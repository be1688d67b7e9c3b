/*
 * Activates the assigned pickupObj when InitAsPickupable is called.
 */
using UnityEngine;

public class ShieldBulldozerActivator : MonoBehaviour
{
	public GameObject pickupObj;

	internal void InitAsPickupable()
	{
		pickupObj.SetActive(true);
	}
}
