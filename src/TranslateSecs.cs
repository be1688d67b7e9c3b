/*
 * In the LateUpdate after each enable, fills every listed Text with SCORE_SECONDS_BONUS. Its [SEC]
 * placeholder becomes "10" or "15" by game mode, or the score per base kill when showLifespan is
 * off, with null giving an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateSecs : MonoBehaviour {

    public Text[] txts;
    public bool showLifespan = true;

    bool lat;
	void OnEnable () {
        lat = true;
    }

    private void LateUpdate() {
        if (lat) {
            lat = false;
            var text2 = StringMap.getText("SCORE_SECONDS_BONUS");
            string sec = "";
            if (showLifespan) {
                sec = MadMulletCopTM.instance.Is10SecondsGame() ? "10" : "15";
            } else {
                sec = ScoreSystem.instance.GetScorePerBasekill() ?? "";
            }
            text2 = text2.Replace("[SEC]", sec);
            foreach (Text t in txts) {
                t.text = text2;
            }
        }
    }
}
