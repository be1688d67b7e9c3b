/*
 * Triggers a global light flicker whenever this object is disabled or destroyed.
 */
using UnityEngine;

public class FlickGlobalLightsOnDestruction : MonoBehaviour
{
	private void OnDisable()
	{
		GlobalLightFlicker.Flick();
	}
}
