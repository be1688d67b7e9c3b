/*
 * On enable writes the stage time and the full playtime into two optional TextMeshPro labels, each
 * followed by a "sec" suffix at half the label's font size.
 */
using UnityEngine;
using TMPro;

public class ShowTotalPlaytime : MonoBehaviour
{
	public TextMeshProUGUI stageTime;
	public TextMeshProUGUI totalTime;

	public bool showPermadeathFulltime = false;

	void OnEnable()
	{
		float step = MainPlayer.GetStageTime();
		// The permadeath total is requested only when showPermadeathFulltime is set and the run is
		// a permadeath game.
		bool setPermadeathPlaytime = showPermadeathFulltime && MadMulletCopTM.instance.IsPermadeathGame();
		float total = PlayerDataHelper.instance.GetFullPlaytime(setPermadeathPlaytime);


		UnityEngine.Debug.Log("show playtime in hud. stage: "+step + " total: "+total + " show full permatime: "+setPermadeathPlaytime);

		if(stageTime)
		{
			// Example: font size 36 produces "<size=18>sec</size>" after the formatted time.
			int textWeightSec = Mathf.RoundToInt(stageTime.fontSize*0.5f);
			stageTime.text = HudPhone.FormatTimeFull(step, false)+"<size="+textWeightSec+">sec</size>";
		}

		if(totalTime)
		{
			int textWeightSec = Mathf.RoundToInt(totalTime.fontSize*0.5f);
			totalTime.text = HudPhone.FormatTimeFull(total, false)+"<size="+textWeightSec+">sec</size>";
		}
	}
}
