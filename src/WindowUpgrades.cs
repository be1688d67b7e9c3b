/*
 * Upgrade window that lays out numCards background slots and fills them with copies of the
 * player's upgrade cards plus the current weapon card. It then either lets the player pick a
 * keeper card or plays a deletion cutscene. Awake builds the slots once. OnEnable rebuilds the
 * cards through RefreshScreen and, in cutscene mode, resets upgrades and starts the state machine
 * run by Update. That machine fades in, removes cards from the last slot backwards with static and
 * glitch effects until one remains, flashes glitches on the freed slots, fades out and opens the
 * next cutscene window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowUpgrades : MonoBehaviour {
	public RectTransform[] bgRefs;
	public RectTransform[] cardRefs;
	public RectTransform weaponCardMask;
	private List<RectTransform> bgs = new List<RectTransform>();
	private List<GameObject> cards = new List<GameObject>();
	/// <summary>
	/// This also caps how many cards RefreshScreen shows, weapon card included.
	/// </summary>
	private int numCards = 10;//number of backgrounds
	private List<BaseShopButton> bsb;


	public GameObject clickableRef;
	private List<GameObject> clickables = new List<GameObject>();


	public GameObject keeperSelectMark; 
	private bool onKeeperMode;
	public CanvasGroup canvasgroup;
	/// <summary>
	/// 1 fades in, 2 deletes cards one by one, 3 shows final glitches and fades out, 4 is finished.
	/// </summary>
	private int cutsceneState = 0;

	private bool addDelayAfterDeletion = false;//if theres only 1 card, should anim a bit more
	public GameObject rebuildingLayer;


	public GameObject glitchObjRef, staticObjRef;
	private GameObject glitchObj, staticObj;
	private float timer = 0;

	private float cutsceneIntroTime = 0.5f;
	/// <summary>
	/// In state 2 the timer counts down per card from timeForNextCard: static appears when it
	/// crosses timeForNextCardStatic, a glitch replaces it at timeToShowGlitch and the card is
	/// removed at timeToHideGlitch, i.e. at 0.075, 0 and -0.075 s.
	/// </summary>
	private float timeForNextCard = 0.08f;

	private float timeForNextCardStatic = 0.075f;
	private float timeToShowGlitch = 0;
	private float timeToHideGlitch = -0.075f;
	private bool isDeletingUpgrades = false;
	private int glitchTimes = 3;
	public List<GameObject> glitchesToClean = new List<GameObject>();
	private List<RectTransform> bgRefsToUse = new List<RectTransform>();

	public bool isCutscene = false;
	public bool isKeeperSelect = false;


	[Header("Next cutscene")]
	public GameObject nextCutsceneWindow;

	/// <summary>
	/// Hides the templates and clones bgRefs[0] into numCards backgrounds, in two rows of
	/// numCards/2 laid out from the first template's position.
	/// </summary>
	private void Awake() {
		foreach (var item in bgRefs) item.gameObject.SetActive(false);
		foreach (var item in cardRefs) item.gameObject.SetActive(false);

		//Time to copy some backgrounds
		for (int i = 0; i < numCards; i++) {
			GameObject no = Instantiate(bgRefs[0].gameObject, 
				bgRefs[0].transform.position, bgRefs[0].transform.rotation, bgRefs[0].transform.parent);
			// Spacing is -2x/5 plus a fifth of that, i.e. -0.48x: with anchoredPosition.x = -500
			// it is 240, so the columns sit at offsets 0, 240, 480, 720 and 960. The second half
			// of the clones goes one scaled background height lower.
			float dist = bgRefs[0].anchoredPosition.x*-1*2/ (numCards/2f);
			dist += dist/(numCards/2f);
			float cxP = (i % (numCards/2))*dist;
			float cyP = 0;
			if (i>= numCards/2) {
				cyP -= bgRefs[0].sizeDelta.y * bgRefs[0].transform.localScale.y;
			}
			RectTransform rr = no.transform as RectTransform;
			rr.anchoredPosition = bgRefs[0].anchoredPosition + new Vector2(cxP, cyP);
			no.SetActive(true);
			bgs.Add(rr);
		}


	}

	/// <summary>
	/// Rebuilds the cards from scratch; earlier card and clickable clones are destroyed first, so
	/// repeated enables do not stack copies.
	/// </summary>
	private void RefreshScreen() {
		if (clickableRef) clickableRef.SetActive(false);
		if (keeperSelectMark) keeperSelectMark.SetActive(false);

		foreach (var bt in clickables) Destroy(bt);
		clickables.Clear();

		foreach (var item in cards) Destroy(item);
		cards.Clear();

		bsb = GetCardsList();
		List<BaseShopButton> ccc = new List<BaseShopButton>();

		
		Debug.Log("TAB - " + ("cards total: " + bsb.Count));
		for (int i = 0; i < bsb.Count; i++) {
			if (!bsb[i]) { Debug.Log("TAB - " + ("Nullcard at " + i));continue; }
			// Nulls and weapon buttons are dropped, and at most numCards upgrade cards are kept,
			// in list order.
			if (ccc.Count >= numCards) { Debug.Log("TAB - " + ("skip max because " + ccc.Count + " bigger than " + numCards)); continue; }
			if (bsb[i].IsWeaponButton()) { Debug.Log("TAB - " + ("wet card at " + i)); continue; }
			ccc.Add(bsb[i]);
		}
		bsb = ccc;
		// True when no upgrade card survives; the cutscene then waits 1.5 s instead of 0.25 s
		// before its final glitches.
		addDelayAfterDeletion = bsb.Count<=0;
		int weaponIndex = 0;
		weaponIndex = MainPlayer.instance.GetCurrentWeaponIndex();
		GameObject cardWeapon = InGameHud.instance.gameShop.GetComponent<IngameShop>().GetWeaponCardByIndex(weaponIndex);
		if (cardWeapon) {
			var bscard = cardWeapon.GetComponent<BaseShopButton>();
			// When present, the current weapon card takes slot 0. The cutscene deletes from the
			// end and stops at one card, and the weapon mask sits on bgs[0].
			bsb.Insert(0, bscard);
		}

        // Trim again after the insert: 10 upgrades plus the weapon gives 11, and the last upgrade
        // is dropped.
        while (bsb.Count>numCards) {
            bsb.RemoveAt(bsb.Count-1);
        }

		// Each card keeps the template's card-to-background offset, applied to its own background.
		Vector2 distToScreen = cardRefs[0].anchoredPosition - bgRefs[0].anchoredPosition;
		
		int ii = 0;
		foreach (BaseShopButton card in bsb) {
			Debug.Log("-- CARD " + card);
			GameObject a = Instantiate(card.gameObject, cardRefs[0].transform.position, cardRefs[0].transform.rotation,
				cardRefs[0].transform.parent);
			RectTransform cardRt = a.transform as RectTransform;
            cardRt.anchoredPosition = bgs[ii].anchoredPosition + distToScreen;
			cardRt.localScale = cardRefs[0].localScale;
			a.SetActive(true);
			BaseShopButton bsc = a.GetComponent<BaseShopButton>();
			// The clone remembers the original button through keeperRef. Clones are display-only
			// because their Button is made non-interactable.
			bsc.keeperRef = card;
            bsc.FillDataAtOnce();
            bsc.SetAsKeeperSelector(ii, this);
			a.GetComponent<UnityEngine.UI.Button>().interactable = false;
			cards.Add(a);
			ii++;
		}

		int cii = 0;
		foreach (BaseShopButton card in bsb) {

			// The condition is the same on every pass, so there is either one clickable per card,
			// in the same order, or none. clickables[i] therefore matches bsb[i] in
			// ClickedKeeperButton.
			if (isKeeperSelect && PlayerDataHelper.instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.UpgradeKeeperAdvanced)) {
				GameObject a2 = Instantiate(clickableRef, cardRefs[0].transform.position, cardRefs[0].transform.rotation,
					cardRefs[0].transform.parent);
				a2.transform.position = cards[cii].transform.position;
				clickables.Add(a2);
				a2.SetActive(true);
				cii++;

			}
		}
		//WEAPON!
		var resType = weaponCardMask.transform.parent;
		// Detaching and reattaching to the same parent makes the mask the last sibling, so it
		// draws above the newly made cards.
		weaponCardMask.transform.SetParent(null);
		weaponCardMask.transform.SetParent(resType);
		weaponCardMask.anchoredPosition = bgs[0].anchoredPosition;
		var wcard = weaponCardMask.transform.GetChild(0);

		int level = PlayerDataHelper.instance.GetWeaponUpgradeIndex(weaponIndex) + 1;
		if (level < 1) level = 1;
		wcard.GetComponent<UnityEngine.UI.Text>().text = level + "";
		if (isKeeperSelect) {
			EnterKeeperMode(true);
		}

		if (keeperSelectMark)
		keeperSelectMark.SetActive(false);
		

	}

	private void EnterKeeperMode(bool enterIt) {
		onKeeperMode = enterIt;
		MadMulletCopTM.instance.SetExtraKeeperFlag(enterIt);
	}
	public void ClickedKeeperButton(GameObject clicked) {
		Debug.Log("keeper butt click. Butts: " + clickables.Count);
		int idd = 0;
		// If clicked is not in clickables, idd stays 0 and no selection is stored, but the mark
		// still moves to the first clickable.
		for (int i = 0; i < clickables.Count; i++) {
			if (clickables[i] == clicked) {
				idd = i;
				Debug.Log("Selected Keeper Card on index " + i);
				PlayerDataHelper.instance.SetKeeperSelectIndex(bsb[i].gameObject);
				Debug.Log("BUTTON keeper FOUND at " + i + " and its " + bsb[i].gameObject );
			}
		}
		if (keeperSelectMark) {
			keeperSelectMark.transform.position = clickables[idd].transform.position;
			keeperSelectMark.SetActive(true);
		}
		// In keeper-select windows a click also hides the cutscene named after this object, leaves
		// keeper mode and calls MainPlayer's ContinueWeaponKeeper.
		if (isKeeperSelect) {
			InGameHud.instance.cutsceneSys.HideCutscene(name);
			EnterKeeperMode(false);
			MainPlayer.instance.ContinueWeaponKeeper();
		}
	}

	private List<BaseShopButton> GetCardsList() {
		return PlayerDataHelper.instance.GetCurrentUpgradeCards();
	}

	private void OnEnable() {
		// The cards are copied before ResetUpgrades runs, so the cutscene shows the upgrades as
		// they were and then removes them.
		RefreshScreen();
		if (glitchObj) Destroy(glitchObj);
		if (glitchObjRef) glitchObjRef.SetActive(false);
		if (staticObjRef) staticObjRef.SetActive(false);
		if (rebuildingLayer) rebuildingLayer.SetActive(false);
		if (isCutscene) {
			cutsceneState = 1;
			timer = cutsceneIntroTime;
			PlayerDataHelper.instance.ResetUpgrades(true, true, true);
			canvasgroup.alpha = 0;
		}
		
		if (weaponCardMask) {
			// The weapon card is hidden in endless-kick-only mode, in keeper mode and during the
			// cutscene.
			weaponCardMask.gameObject.SetActive(!MadMulletCopTM.IsEndessKickOnly());
			if (onKeeperMode) weaponCardMask.gameObject.SetActive(false);
		}
		if (isCutscene) weaponCardMask.gameObject.SetActive(false);
	}
	/// <summary>
	/// Runs after each deletion. With more than one card left it schedules the next deletion;
	/// otherwise it enters state 3, adds the backgrounds from index 1 on as glitch spots and shows
	/// the first batch.
	/// </summary>
	private void ReevaluateEndOfCutscene() {
		if (isCutscene){
			weaponCardMask.gameObject.SetActive(false);
			if (cards.Count > 1) {
				timer = timeForNextCard;
				isDeletingUpgrades = true;
			} else {
				timer = 0.25f;
				if (addDelayAfterDeletion) timer = 1.5f;
				glitchTimes = 3;
				cutsceneState = 3;
				for (int i = 1; i < bgs.Count; i++) {
					bgRefsToUse.Add(bgs[i]);
				}
				ShowRandomGlitches();
			}
		}
	}

	private void Update() {
		if (canvasgroup) {
			canvasgroup.interactable = !(MadMulletCopTM.IsGamePaused());
		}
		if (isCutscene) {
			if (cutsceneState == 1) {
				canvasgroup.alpha += Time.deltaTime * 2;
				timer -= Time.deltaTime;
				if (timer < 0) {
					canvasgroup.alpha = 1;
					cutsceneState = 2;
					if (rebuildingLayer) rebuildingLayer.SetActive(true);
					ReevaluateEndOfCutscene();
					// The first deletion starts from 1.08 s, which adds one extra second of pause.
					if (isDeletingUpgrades) timer = timeForNextCard + 1;
				}
			}
			else if (cutsceneState == 2) {
				if (isDeletingUpgrades) {
					// The flags are read before the decrement, so each event fires once when its
					// threshold is crossed, even in a long frame. A timer of 0.08 minus 0.2
					// reaches -0.12, and static, glitch and removal all happen in that same frame.
					bool isAboutToSpawnStatic = timer > timeForNextCardStatic;
					bool isAboutToShowGlitch = timer > timeToShowGlitch;
					bool isAboutToStopGlitch = timer > timeToHideGlitch;



					timer -= Time.deltaTime;

					if (isAboutToSpawnStatic && timer <= timeForNextCardStatic) {
						staticObj = Instantiate(staticObjRef, staticObjRef.transform.position, staticObjRef.transform.rotation,
							staticObjRef.transform.parent);
						int cardIndex = cards.Count - 1;
						staticObj.transform.position = bgs[cardIndex].position;
						staticObj.SetActive(true);
					}
					if (isAboutToShowGlitch && timer <= timeToShowGlitch) {
						if (staticObj) Destroy(staticObj);
						glitchObj = Instantiate(glitchObjRef, glitchObjRef.transform.position, glitchObjRef.transform.rotation,
							glitchObjRef.transform.parent);
						int cardIndex = cards.Count - 1;
						glitchObj.transform.position = bgs[cardIndex].position;
						glitchObj.SetActive(true);
					}
					if (isAboutToStopGlitch && timer <= timeToHideGlitch) {
						Destroy(glitchObj);
						// Removing the last card shifts the next static and glitch to
						// bgs[cards.Count - 1], and ReevaluateEndOfCutscene resets the timer.
						Destroy(cards[cards.Count - 1].gameObject);
						cards.RemoveAt(cards.Count - 1);
						ReevaluateEndOfCutscene();
					}
				}
			}

			else if (cutsceneState == 3) {
				timer -= Time.deltaTime;

				if (timer < 0) {
					// With 9 free backgrounds and up to 3 glitches per batch, the first batch plus
					// two more use them all, and the fade follows.
					if (glitchTimes > 0 && bgRefsToUse.Count > 0) {
						glitchTimes--;
						ShowRandomGlitches();
						timer = 0.125f;
					} else if (timer < 0) {
						// The timer keeps falling during the fade: alpha is 3 at 0, 1 at -0.5 and
						// 0 at -0.75, after which the next window is shown.
						canvasgroup.alpha = (timer + 0.75f) * 4;
						float toEnd = -0.75f;
						if (timer < toEnd) {
							cutsceneState = 4;
							ShowNextCutsceneWindow();
						}
					}
				}

			}
		}

        // Gamepad focus moves over the keeper clickables only in keeper mode while the game is not
        // paused.
        if (onKeeperMode && PlayerInput.IsGamepad() && !MadMulletCopTM.IsGamePaused()) {
            PlayerInput.UpdateFocusOnButtons(clickables);
        }
	}

	private void ShowNextCutsceneWindow() {
		// Hiding before showing restarts the next cutscene window. This window deactivates either
		// way.
		if(nextCutsceneWindow && MMC.ShowCutsceneAfterInventoryDeletion()){
			InGameHud.instance.cutsceneSys.HideCutscene(nextCutsceneWindow.name);
			InGameHud.instance.cutsceneSys.ShowCutscene(nextCutsceneWindow.name, null);
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Places up to 3 glitch clones on distinct random backgrounds, removes each used one from
	/// bgRefsToUse and destroys each clone after 0.13 to 0.17 s.
	/// </summary>
	private void ShowRandomGlitches() {
		for (int i = 0; i < 3; i++) {
			if (bgRefsToUse.Count > 0) {
				int index = pelderen.Utils.Random(0, bgRefsToUse.Count);
				GameObject glitch = Instantiate(glitchObjRef, glitchObjRef.transform.position, glitchObjRef.transform.rotation,
					glitchObjRef.transform.parent);
				glitch.transform.position = bgRefsToUse[index].position;
				glitch.SetActive(true);
				bgRefsToUse.RemoveAt(index);
				Destroy(glitch.gameObject, pelderen.Utils.Random(0.13f, 0.17f));
				glitchesToClean.Add(glitch);
			}
		}
	}
}
