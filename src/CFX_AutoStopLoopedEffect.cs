using UnityEngine;

// This action will stop a looping particle system after a few seconds, and disable the CFX_Demo_Translate script on the object, if used
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;

	private float d;
	
	void OnEnable()
	{
		// Resetting on every enable gives a reused effect its full duration again.
		d = effectDuration;
	}

	void Update()
	{
		// The guard makes the stop run once. A duration of zero or less never stops the effect.
		if (d > 0)
		{
			d -= Time.deltaTime;
			if (d <= 0)
			{
				GetComponent<ParticleSystem>().Stop(true);
				CFX_Demo_Translate ct = gameObject.GetComponent<CFX_Demo_Translate>();
				if (ct != null)
					ct.enabled = false;
			}
		}
	}
}
