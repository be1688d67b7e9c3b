using UnityEngine;

// Token: 0x02000BF2 RID: 3058
public class EndgameContentUnlocker : MonoBehaviour
{
	// Token: 0x060051F4 RID: 20980 RVA: 0x002B7DCC File Offset: 0x002B5FCC
	private void OnEnable()
	{
		// Runs on every enable; FlagPrefsChange follows the prefs write.
		GameDataHelper.FlagAchievCount(46);
		GameDataHelper.UnlockNewSneakers(1);
		pan.PlayerPrefs.SetInt("ExtraWeapons", 1);
		MadMulletCopTM.instance.FlagPrefsChange();
	}
}
