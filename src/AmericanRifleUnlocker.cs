/*
 * Each time the object is enabled, unlocks the rifle in game data and calls FlagAchievCount with
 * 4.
 */
using UnityEngine;

public class AmericanRifleUnlocker : MonoBehaviour {

	private void OnEnable()
	{
		GameDataHelper.i.UnlockAmercaRifle();
		GameDataHelper.FlagAchievCount(4);
	}
}
