/*
 * Shows a finished chapter's time on every assigned legacy Text and TextMeshPro label. It stores
 * the raw seconds in the save data under a per-chapter key, and flags an achievement counter for
 * chapters 0 and 2.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using pelderen;

public class ChapterTotalTime : MonoBehaviour {
	public Text[] ts;
	public TextMeshProUGUI[] tspro;

	void OnEnable() {
	}

	internal void FillData(float chapterTime) {
		float bossTime = MainPlayer.GetStageTime();
		Debug.Log("bosstime: " + bossTime.ToString());
		Debug.Log("chaptime f: " + chapterTime.ToString());
		string chaptime = HudPhone.FormatTimeFull(chapterTime, false);
		Debug.Log("chaptime fff: " + chaptime);
		foreach (Text t in ts) {
			t.text = chaptime;
		}
		foreach (TextMeshProUGUI tpro in tspro) {
			// The "sec" suffix is drawn at half the label's font size, so fontSize 36 gives the
			// suffix at size 18.
			float sizeMod = Mathf.RoundToInt(tpro.fontSize * 0.5f);
			tpro.text = chaptime + "<size=" + sizeMod + ">sec</size>";
		}

		string chappref = "Chapter";
		CurrentSaveData.AddString(chappref + MMC.GetCurrentChapterIndex() + "Time", chapterTime.ToString());
		Debug.Log("<color=white>saving chapter " + MMC.GetCurrentChapterIndex() + " time: " + chaptime + "</color>");

		if (MMC.GetCurrentChapterIndex() == 0) {
			GameDataHelper.FlagAchievCount(37);
			return;
		}
		if (MMC.GetCurrentChapterIndex() == 2) {
			GameDataHelper.FlagAchievCount(40);
		}
	}
}
