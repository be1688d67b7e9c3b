/*
 * While enableIt is true, sets HidePhoneOnEnable.masterOff to 0.1 every frame.
 */
using UnityEngine;

public class PhoneOverride : MonoBehaviour
{
	private void Update()
	{
		if (!this.enableIt)
		{
			return;
		}
		HidePhoneOnEnable.masterOff = 0.1f;
	}

	public bool enableIt = true;
}
