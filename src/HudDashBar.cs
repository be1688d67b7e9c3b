/*
 * Shows the stamina bar during game mode. It is at full opacity for timeOnScreen seconds after the
 * value changes, at half opacity otherwise, and hidden outside game mode. The object destroys
 * itself at Start when stamina is not used.
 */
using UnityEngine;
using UnityEngine.UI;
using pelderen;

public class HudDashBar : MonoBehaviour {
	public Image dashBar;
	CanvasGroup cv;

	public GameObject noStaminaBar;

	float timeLeft; // basically if there is time left after dashing, it will keep visible
	public float timeOnScreen = 1;

	float lastDashBar = 1;

	float t;

	void Start() {
		if (!GameDataHelper.i.usesStamina) {
			Destroy(gameObject);
			return;
		}
		cv = GetComponent<CanvasGroup>();
	}

	bool wasOff;

	void Update() {
		if (!GameDataHelper.i.usesStamina) {
			return;
		}

		bool show = timeLeft > 0;

		// Unscaled time keeps the countdown running while the time scale is reduced.
		timeLeft -= Time.unscaledDeltaTime;

		if (MadMulletCopTM.instance.OnGameMode()) {
			show = true;
			float d = MainPlayer.instance.GetDashLeft();
			// After leaving game mode, lastDashBar is forced back to 1, so any lower value on
			// return counts as a change.
			if (wasOff) {
				lastDashBar = 1;
				wasOff = false;
			}
			if (d != lastDashBar) {
				lastDashBar = d;
				timeLeft = timeOnScreen;
			}

			if (show) {
				noStaminaBar.SetActive(MainPlayer.instance.IsStaminaDepleted());
				dashBar.fillAmount = Mathf.Clamp01(d);
				if (MainPlayer.instance.IsStaminaDepleted()) {
					// t advances 50 per unscaled second, so the sine flickers the bar red.
					// Color.Lerp clamps negative values, which stay white.
					float v = Mathf.Sin(t);
					t += Time.unscaledDeltaTime * 50;
					dashBar.color = Color.Lerp(Color.white,Color.red, v);
				} else if (d < 0.275f) { // just because probably the alarm sound is off by a few frames from this property
					dashBar.color = Color.yellow;
				} else {
					dashBar.color = Color.white;
				}

			}

			if (timeLeft > 0)
				cv.alpha = 1f;
			else
				cv.alpha = 0.5f;
		} else {
			noStaminaBar.SetActive(false);
			wasOff = true;
			lastDashBar = 1;
			timeLeft = 0;
			show = false;
		}

		if (!show) {
			cv.alpha = 0;
		}
	}
}
