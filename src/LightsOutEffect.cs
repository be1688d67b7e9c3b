/*
 * Runs a timed lights-out: PlayLightsOut shows the offline warning and starts the flicker, and
 * once timerToTurnOff runs out, the light, its flicker and this component are switched off. Before
 * it is played, a player already in offline mode causes the same shutdown at once.
 */
using UnityEngine;

public class LightsOutEffect : MonoBehaviour {
    public LightFlicker lightFlicker;
    public float timerToTurnOff = 1f;
    private bool playingLightsOut;

    void Start() { }

    public void PlayLightsOut() {
        InGameHud.instance.ShowOfflineWarning();
        playingLightsOut = true;
        lightFlicker.enabled = true;
    }

    void Update() {
        if (playingLightsOut) {
            // Counts down by frame time, so the default 1 means one second of flicker.
            timerToTurnOff -= Time.deltaTime;
            if (timerToTurnOff < 0) {
                KillThisThing();
            }
        } else {
            if (MainPlayer.instance.offlineMode) {
                KillThisThing();
            }
        }
    }

    void KillThisThing() {
        enabled = false;
        lightFlicker.GetComponent<Light>().enabled = false;
        lightFlicker.enabled = false;
    }
}
