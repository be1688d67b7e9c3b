/*
 * Difficulty picker for a menu: it remembers the difficulty from when it was enabled so cancelling
 * can restore it. One action cycles through levels 0 to 4 and wraps, the other steps and clamps at
 * both ends, and each refreshes the label.
 */
using UnityEngine;
using InControl;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class TempDifficultSwitcher : MonoBehaviour
{
	int maxDiff = 4;

	public Text diffText;
	void OnEnable(){
        diffText.text = MadMulletCopTM.GetDifficultTitle(MadMulletCopTM.instance.gameDifficulty);
		// The value saved here is what ShutThisDownWithoutChanges puts back.
		diffOnEnter = MadMulletCopTM.instance.gameDifficulty;
    }
    MadMulletCopTM.GameDifficulty diffOnEnter;
	public void ShutThisDownWithoutChanges() {
        MadMulletCopTM.instance.ChangeGameDifficulty(diffOnEnter);
    }
	public void ClickedThisAss() {
		int oldDiff = (int)MadMulletCopTM.instance.gameDifficulty;
		oldDiff += 1;
		// Cycling wraps from 4 back to 0.
		if (oldDiff > maxDiff) {
			oldDiff = 0;
		}
		MadMulletCopTM.instance.ChangeGameDifficulty((MadMulletCopTM.GameDifficulty) oldDiff);
		RefreshDiffDisplayName();
	}

	public void ClickNext(bool isNext) {
		int oldDiff = (int)MadMulletCopTM.instance.gameDifficulty;
		if (isNext) {
            oldDiff += 1;
        } else {
            oldDiff -= 1;
        }
		
		// Stepping stops at 0 and 4 instead of wrapping.
		if (oldDiff > maxDiff) {
            oldDiff = maxDiff;
        } else if (oldDiff < 0) {
            oldDiff = 0;
        }
		MadMulletCopTM.instance.ChangeGameDifficulty((MadMulletCopTM.GameDifficulty)oldDiff);
        RefreshDiffDisplayName();
    }
	void RefreshDiffDisplayName() {
        diffText.text = MadMulletCopTM.GetDifficultTitle(MadMulletCopTM.instance.gameDifficulty);
    }
}
