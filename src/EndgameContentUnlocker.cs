/*
 * On each enable, flags achievement count 46, unlocks sneakers 1, sets the ExtraWeapons preference
 * and signals a preferences change.
 */
using UnityEngine;

public class EndgameContentUnlocker : MonoBehaviour
{
	private void OnEnable()
	{
		GameDataHelper.FlagAchievCount(46);
		GameDataHelper.UnlockNewSneakers(1);
		pan.PlayerPrefs.SetInt("ExtraWeapons", 1);
		MadMulletCopTM.instance.FlagPrefsChange();
	}
}
