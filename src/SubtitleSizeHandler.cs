/*
 * Options row that steps the subtitle size through four levels stored as one float in 0..1, and
 * shows the slider and a localized label for the current level. Each click moves the value by a
 * third, clamps it, saves preferences and redraws.
 */
using InControl;


using UnityEngine;
using UnityEngine.UI;

using pelderen;
using UnityEngine.EventSystems;
public class SubtitleSizeHandler : OptBtBase {
	public Text text;
	public Slider slider;
	public UnityEngine.UI.Selectable[] disableOnGame;
	public CanvasGroup canvasgroup;

	public GameObject restartWarning;
	public const int numOptions = 3;
	private bool gameNeedsToRestart = false;
	void OnEnable() {
		// Controls in disableOnGame can only be used on the title screen.
		bool interactable = MadMulletCopTM.instance.IsOnTitleScreen();
		foreach (var d in disableOnGame) {
			d.interactable = interactable;
		}
		RefreshResolutions();
	}
	public void ClickedNextBt(bool next) {
		if (next) {
			// Steps are 1/3, so four values are reachable: 0, 1/3, 2/3 and 1.
			changeResByIndex(1f / (numOptions + 0f));
		} else {
			changeResByIndex(-1f / (numOptions + 0f));
		}
	}

	void changeResByIndex(float addval) {
		float currentVal = MadMulletCopTM.instance.GetPropertyFloat(MadMulletCopTM.PropertyType.subtitleSize);
		currentVal += addval;
		currentVal = Mathf.Clamp01(currentVal);
		MadMulletCopTM.instance.SetOptionProperty(MadMulletCopTM.PropertyType.subtitleSize, currentVal);
		RefreshResolutions();
		pan.PlayerPrefs.SaveData();
	}

	public static int GetSubtitleTypeIndex() {
		float cval = MadMulletCopTM.instance.GetPropertyFloat(MadMulletCopTM.PropertyType.subtitleSize);
		// Scales by 3 and rounds, giving 0 to 3; a stored 0.6667 gives 2, shown as big, and 1.0
		// gives 3, shown as retro.
		return Mathf.RoundToInt(Mathf.Round((cval) * (numOptions + 0f)));
	}

	private void RefreshResolutions() {
		slider.value = MadMulletCopTM.instance.GetPropertyFloat(MadMulletCopTM.PropertyType.subtitleSize);
		int ncursorIndex = GetSubtitleTypeIndex();
		// The font is fixed before the label so it matches the current language.
		StringMap.instance.FixMyFont(text);
		if (ncursorIndex == 0) {
			text.text = StringMap.getText("OPTIONS_SUBTITLES_SIZE_SMALL");
		} else if (ncursorIndex == 1) {
			text.text = StringMap.getText("OPTIONS_SUBTITLES_SIZE_MEDIUM");
		} else if (ncursorIndex == 2) {
			text.text = StringMap.getText("OPTIONS_SUBTITLES_SIZE_BIG");
		} else{
			text.text = StringMap.getText("OPTIONS_SUBTITLES_SIZE_RETRO");
		}
	}
}
