/*
 * Runs a look-at minigame: each round shows static on one randomly chosen TV that has not yet been
 * fixed, and looking at it, or waiting long enough, fixes it. gameState drives Update: 1 waits for
 * the player's look, 12 pauses one second before the next TV, 13 counts down to success once every
 * TV is fixed, and -13 holds after a death until the mascot's line can be skipped. staticScreens
 * and finalScreens must be parallel arrays, since one index selects the static, final and
 * generated black screen of the same TV.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using pelderen;
public class TVMinigame : MonoBehaviour {
	List<GameObject> blackScreens = new List<GameObject>();
	public GameObject[] staticScreens;
	public GameObject[] finalScreens;
	public Sprite blackSprite;
	int lastState = -1;
	int gameState = -1;
	GameObject tvForFocus = null;
	float focusTime = 0f;
	int currentIndex = -1;
	float fuckTime = 0f;
	public float timeToAutoFixIfNotLooking = 5f;
	public UnityEvent onMinigameSuccess;
	void Awake() {
		// Each static screen gets a black sprite object at the same transform, stored in the same
		// order so currentIndex addresses it too.
		foreach (var obj in staticScreens) {
			obj.SetActive(false);
			GameObject blackScreen = new GameObject();
			blackScreen.transform.parent = obj.transform.parent;
			blackScreen.transform.position = obj.transform.position;
			blackScreen.transform.rotation = obj.transform.rotation;
			blackScreen.transform.localScale = obj.transform.localScale;
			var dd = blackScreen.AddComponent<SpriteRenderer>();
			dd.sprite = blackSprite;
			blackScreens.Add(blackScreen);
		}
		foreach (var obj in finalScreens) {
			obj.SetActive(false);
		}

		// Registers this object as the death holder so PlayerKilled is called on death; success
		// clears it again.
		MainPlayer.instance.AssignDeathHolder(gameObject);
	}
	int numF = 0;
	public void PlayerKilled() {
		// Deaths count only during play (states 1, 12 and 13); the state is saved so ResetGame can
		// resume it.
		if (gameState >= 0) {
			lastState = gameState;
			gameState = -13;
			
			string moodtag = "";
			string text = StringMap.GetText("MRCX_BOOT_GAMEOVER", out moodtag);
            HudPhone.instance.tamagotchiSystem.GetMascotSystem().LockSkipIcon(false);
            HudPhone.instance.tamagotchiSystem.GetMascotSystem().balloonText = InGameHud.instance.ingameSubtitles.text;
            HudPhone.instance.tamagotchiSystem.GetMascotSystem().skipImage = InGameHud.instance.ingameSubtitles.GetSkipCV();

            HudPhone.instance.tamagotchiSystem.GetMascotSystem().TalkAgain(text, moodtag);
            InGameHud.instance.ShowIngameSubtitles(true);
		}
	}
	public void InitGame() {
		// A new target is picked only if none is set, so calling InitGame again keeps the current
		// TV.
		if (tvForFocus == null) {
			ShowNextRandomTarget();
		}

        string moodtagx = "";
        string textx = StringMap.GetText("MRCX_TV_TUT", out moodtagx);
        HudPhone.instance.tamagotchiSystem.GetMascotSystem().LockSkipIcon(true);
        HudPhone.instance.tamagotchiSystem.GetMascotSystem().balloonText = InGameHud.instance.ingameSubtitles.text;
        HudPhone.instance.tamagotchiSystem.GetMascotSystem().skipImage = InGameHud.instance.ingameSubtitles.GetSkipCV();
        HudPhone.instance.tamagotchiSystem.GetMascotSystem().TalkAgain(textx, moodtagx);
        InGameHud.instance.ShowIngameSubtitles(true);

		MainPlayer.instance.EnableOfflineMode(true);
	}
	void Start() {

	}
	void ShowNextRandomTarget() {
		MainPlayer.instance.JustEnterGameplayMode();
		List<int> indices = new List<int>();
		for (int i = 0; i < finalScreens.Length; ++i) {
			// Only TVs whose final screen is still inactive, that is not yet fixed, can be chosen.
			if (!finalScreens[i].activeSelf) {
				indices.Add(i);
			}
		}
		if (indices.Count > 0) {
			int choiceIndex = Utils.Random(0,indices.Count);
			choiceIndex = indices[choiceIndex];
			currentIndex = choiceIndex;
			tvForFocus = finalScreens[choiceIndex];
			staticScreens[choiceIndex].SetActive(true);
			blackScreens[choiceIndex].SetActive(false);
			gameState = 1;
			focusTime = 0f;
			fuckTime = 0f;
		} else {
			// With every TV fixed, state 13 counts one second before success.
			gameState = 13;
			focusTime = 1f;
		}
	}
	void Update() {
		if (gameState == 1) {
			if (tvForFocus != null) {
				Vector3 focusVect = tvForFocus.transform.position - PlayerCameraControl.instance.transform.position;
				// A dot product above 0.99 means the camera points within about 8 degrees of the
				// TV.
				if (Vector3.Dot(PlayerCameraControl.instance.transform.forward, focusVect.normalized) > 0.99f) {
					focusTime += Time.deltaTime;
				}else{
					focusTime -= Time.deltaTime;
					if (focusTime < 0) {
						focusTime = 0f;
					}
					// fuckTime grows only while looking away, so the TV fixes itself after
					// timeToAutoFixIfNotLooking seconds off target.
					fuckTime += Time.deltaTime;
				}
				// Because focusTime must pass only 0.01 s, a single frame on target usually fixes
				// the TV.
				if (focusTime > 0.01f || fuckTime > timeToAutoFixIfNotLooking) {
					ClearCurrentTV();
				}
			}
		} else if(gameState == 12) {
			focusTime -= Time.deltaTime;
			if (focusTime < 0) {
				ShowNextRandomTarget();
			}
		} else if (gameState == 13) {
			focusTime -= Time.deltaTime;
			if (focusTime < 0) {
				Debug.Log("MINIGAME CLEARED!");
				if (onMinigameSuccess != null) {
					onMinigameSuccess.Invoke();
				}
				MainPlayer.instance.SetFullLife();
				MainPlayer.instance.AssignDeathHolder(null);
				this.enabled = false;
			}
		} else if (gameState == -13) {
			// Play resumes once the mascot reports the game-over line can be skipped.
			if (HudPhone.instance.tamagotchiSystem.GetMascotSystem().ReadyToSkip()) {
				ResetGame();
			}
		}
	}

	void ResetGame() {
        HudPhone.instance.tamagotchiSystem.GetMascotSystem().LockSkipIcon(true);
        HudPhone.instance.tamagotchiSystem.GetMascotSystem().EnableBalloon(false);
        MainPlayer.instance.SetFullLife();
		PlayerCameraControl.instance.ShowScreenBlink();
		Debug.Log("lastState: " + lastState);
		gameState = lastState;
	}
	void ClearCurrentTV() {
		staticScreens[currentIndex].SetActive(false);
		finalScreens[currentIndex].SetActive(true);
		++numF;

		// The dream world amount follows progress: fixing the 2nd of 4 TVs gives 0.5 plus 0.01, so
		// 0.51.
		float id = (numF+0f)/(finalScreens.Length+0f);
		id+=0.01f;
		MainPlayer.instance.SetDreamworld(true, id);
		// State 12 with focusTime 1 waits one second before ShowNextRandomTarget.
		gameState = 12;
		focusTime = 1f;
		fuckTime = 0f;
		MainPlayer.instance.DoGoodBoyCure();
		PlayerCameraControl.instance.ShowScreenBlink();
	}
}
