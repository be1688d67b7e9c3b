/*
 * On every enable, writes the title of the current game difficulty into the Text on the same
 * object.
 */
using UnityEngine;
using UI = UnityEngine.UI;

public class ShowDifficultyOnText : MonoBehaviour
{
	void OnEnable()
	{
		GetComponent<UI.Text>().text = MadMulletCopTM.GetDifficultTitle(MadMulletCopTM.instance.gameDifficulty);
	}
}
