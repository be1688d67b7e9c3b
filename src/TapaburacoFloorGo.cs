/*
 * Spreads the localized HUD_FLOOR text one character per Text slot, blanking slots past its end.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapaburacoFloorGo : MonoBehaviour
{
	public Text[] letters;

    void OnEnable() {
		string ss = StringMap.getText("HUD_FLOOR");
		for (int i = 0; i < letters.Length; ++i) {
			if (ss.Length > i) {
				letters[i].text = ss.Substring(i, 1);
            } else {
				letters[i].text = "";
			}
		}
    }
}
