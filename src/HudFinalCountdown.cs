/*
 * Shows one countdown object per remaining whole second, plus a heartbeat overlay, as the player's
 * time runs out. Update floors the time left and shows the object at that index when it is below
 * the array length. On death it hides them and sets deadTime to 1. While deadTime runs down, a
 * living player with more than 3 seconds left keeps the heartbeat at full opacity.
 */
using UnityEngine;

public class HudFinalCountdown : MonoBehaviour {
	MainPlayer player;

	public GameObject[] finalCountdownObjs;

	public Animator heartbeat;
	public CanvasGroup heartbeatcanvas;

	void Start() {
		player = MainPlayer.instance;
	}

	void ShowHeartBeat(bool showIt) {
		if (showIt)
			heartbeatcanvas.alpha = 1;
		else {
			// When not shown, the heartbeat fades by 3 alpha per second rather than vanishing.
			heartbeatcanvas.alpha -= Time.deltaTime * 3;
		}
	}

	bool wasDead;
	float deadTime;

	void Update() {
		if (player) {
			if ( player.IsAlive() && (deadTime > 0) && (player.GetTimeLeft() > 3) ) {
				deadTime -= Time.deltaTime;
				ShowHeartBeat(true);
				return;
			}

			// Example: 2.7 seconds left gives 2, so finalCountdownObjs[2] is shown when the array
			// has more than 2 entries.
			int lastSecRemaiting = Mathf.FloorToInt(player.GetTimeLeft());

			if(player.offlineMode)
				lastSecRemaiting = 666;
				
			if (lastSecRemaiting < finalCountdownObjs.Length) {
				ShowCountdown(lastSecRemaiting);
				shown = true;
				if (!player.IsAlive()) {
					ShowCountdown(-1);
					wasDead = true;
					deadTime = 1;
				}
			} else if (shown) {
				ShowCountdown(-1);
				shown = false;
			}

			ShowHeartBeat(shown);
		}
	}

	/// <summary>
	/// Starting true makes the first frame above the threshold hide every countdown object.
	/// </summary>
	bool shown = true;

	void ShowCountdown(int v) {
		// if its dead as hell
		if(MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Permadeath )
			v = -1;
		for (int i = 0; i < finalCountdownObjs.Length; i++) {
			finalCountdownObjs[i].SetActive(i == v);
		}
	}

	internal void ResetIt() {
		ShowHeartBeat(false);
		for (int i = 0; i < finalCountdownObjs.Length; i++) {
			finalCountdownObjs[i].SetActive(false);
		}
	}

	internal void GetPlayer(MainPlayer mainPlayer) {
		player = mainPlayer;
	}
}
