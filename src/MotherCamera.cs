/*
 * Singleton camera component. Its static methods set the brightness, contrast and saturation
 * filter, turn bloom off while a video plays, and fire VHS or idle animator triggers. The first
 * instance to wake registers itself, and later copies deactivate their own object.
 */
using UnityEngine;

public class MotherCamera : MonoBehaviour {

	private Animator animator;

	public static MotherCamera instance;
	private bool wak = false;

	public CameraFilterPack_Color_BrightContrastSaturation saturation;
	private CameraFilterPack_Blur_Bloom bloom;

	void Awake()
	{
		Wake();
	}
	private void Wake()
	{
		// The wak flag makes Wake run once, so a repeat call does not deactivate the registered
		// instance.
		if (wak)
		{
			return;
		}
		if (!instance)
		{
			instance = this;
			animator = GetComponent<Animator>();
		}
		else
		{
			gameObject.SetActive(false);
			return;
		}

		bloom = GetComponent<CameraFilterPack_Blur_Bloom>();
		
		wak = true;
	}

	public static void SetGamma(float newValue)
	{
		// Maps the input onto one value for both brightness and contrast: 0 gives 0.5, 50 gives
		// 1.0 and 100 gives 1.5.
		float f = newValue / 100 + .5f;
		instance.saturation.Brightness = f;
		instance.saturation.Contrast = f;
	}


	public static void SetSaturation(float newVal)
	{
		instance.saturation.Saturation = newVal;
	}

	public static void FlagVideoIsOn(bool videoOn)
	{
		// Returns quietly when no camera is registered yet; bloom is off while a video is on and
		// on again afterwards.
		if (!instance)
		{
			return;
		}

		if (instance.bloom)
		{
            instance.bloom.enabled = !videoOn;
		}
	}
    public static void SetVHSAnimation(bool turnItOn)
    {
	    Debug.Log("set VHS animation: " + turnItOn + " instance: " + instance);

	    if (turnItOn)
	    { 
	    instance.animator.SetTrigger("SetVHSAnim");
	    }
	    else
	    {
		    instance.animator.SetTrigger("SetIddle");
	    }
    }
}
