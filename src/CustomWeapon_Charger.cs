using UnityEngine;

public class CustomWeapon_Charger : MonoBehaviour
{
    public ParticleSystem psCharging;
	public ParticleSystem psDischarge;

	public void InitCharge()
	{
		psCharging.Play();
	}

	public void FireAtWill()
	{
		psDischarge.Play();
	}
}
