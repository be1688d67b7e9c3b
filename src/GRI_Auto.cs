/*
 * Fire feedback for an automatic gun: plays the shell and muzzle effects when assigned, then shows
 * the muzzle light.
 */
using UnityEngine;

public class GRI_Auto : GRI_Firearm
{
	internal override void SetFireAnimation()
	{
		if (this.bulletShell)
		{
			this.bulletShell.Play();
		}
		if (this.muzzleFlare)
		{
			this.muzzleFlare.Play();
		}
		this.ShowMuzzleLightLight();
	}
}
