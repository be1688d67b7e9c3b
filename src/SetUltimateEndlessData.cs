/*
 * On first enable, or on SkipAtOnce, passes isEndgameVer to
 * MadMulletCopTM.instance.SetUltimateEndlessData and deactivates its GameObject; the did flag
 * makes this happen once per instance.
 */
using UnityEngine;

public class SetUltimateEndlessData : CS_Base
{
	public bool isEndgameVer = false;
	bool did = false;
	void OnEnable()
	{
		DoIt();
	}

	void DoIt()
	{
		if(did)
		return;

		if(isEndgameVer)
		{
			MadMulletCopTM.instance.SetUltimateEndlessData(true);
		}
		else
		{
			MadMulletCopTM.instance.SetUltimateEndlessData(false);
		}

		gameObject.SetActive(false);
		did = true;
	}
	public override void SkipAtOnce()
	{
		DoIt();
		base.SkipAtOnce();
	}
}
