/*
 * Pulses the scale between 0.7 and 0.9 of the scale seen on the first Update, on unscaled time so
 * it keeps moving while paused.
 */
using UnityEngine;

public class SinScaleThing : MonoBehaviour
{
	float val = 0;
	Vector3 scal;
	bool initialized = false;
	void Update()
	{
		if (!initialized)
		{
			initialized = true;
			scal = transform.localScale;
		}
		// At 1.5 radians per second one full pulse takes about 4.2 seconds.
		val += Time.unscaledDeltaTime * 1.5f;
		transform.localScale = scal*(0.8f + Mathf.Sin(val)*0.1f);

	}
}
