/*
 * Lays out a row of pickup cards. Startup hides the wide and thin template rects and clones the
 * wide one once as a hidden prototype. ShowCards rebuilds the row from that prototype, one card
 * per sprite. UseFirstCard moves the first card onto extraLayer to play its used animation. Update
 * eases every card toward a size and position interpolated between the thin and wide templates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HudCardShow : MonoBehaviour {
	public RectTransform wideRef;
	public RectTransform thinRef;
	public Transform extraLayer;

	List<HudCard> activeCards = new List<HudCard>();

	GameObject cardRef;
	bool started;
	HudCard cardInUse;

	void Awake() {
		Startup();
	}

	void Startup() {
		wideRef.gameObject.SetActive(false);
		thinRef.gameObject.SetActive(false);

		if (cardRef)
			cardRef.gameObject.SetActive(false);

		// Startup runs from Awake and from every ShowCards call. Hiding repeats each time, but
		// started lets the prototype be cloned only once.
		if (started)
			return;
			
		cardRef = Instantiate(wideRef.gameObject) as GameObject;
		cardRef.transform.SetParent(wideRef.transform.parent, false);
		
		cardRef.gameObject.SetActive(false);
		started = true;
	}

	public void UseFirstCard(){
		if( !GameDataHelper.i.showPickupItemsOnPhone )
			return;
			
		// clean the current in use
		if( cardInUse != null ){
			// The previous used card is removed early, so at most one used card remains on
			// extraLayer.
			Destroy(cardInUse.gameObject);
		}
		
		// This requires at least one card shown by ShowCards.
		HudCard card = activeCards[ 0 ];
		activeCards.Remove( card );
		card.ShowAsUsed();
		cardInUse = card;
		// pass card to an object that will be alive
		cardInUse.transform.SetParent( extraLayer, false );
	}
	
    public void ShowCards(List<Sprite> iconsToShow) {
		Startup();

		foreach (var item in activeCards) {
			Destroy(item.gameObject);
		}

		activeCards.Clear();

		for (int i = 0; i < iconsToShow.Count; i++) {
			// activeCards was just cleared, so every sprite gets a fresh clone.
			if (activeCards.Count <= i) {
				GameObject aux = Instantiate(cardRef.gameObject) as GameObject;
				aux.transform.SetParent(cardRef.transform.parent, false);
				HudCard hc = aux.GetComponent<HudCard>();
				activeCards.Add(hc);
			}

			activeCards[i].GetData(iconsToShow[i]);
			activeCards[i].gameObject.SetActive(true);
		}
		
		if( cardInUse )
			cardInUse.transform.SetParent( extraLayer, false );
    }

	void Update() {
        if (activeCards.Count == 0)
            return;
        for (int i = 0; i < (activeCards.Count); i++) {
            activeCards[i].ShowContent(i == 0);
            // Example with 4 cards: the ratios are 0.25, 0.5, 0.75 and 1, so the last card targets
            // the wide template and the first sits closest to the thin one. Only card 0 shows its
            // content.
            float ratio = (i + 1f) / (activeCards.Count + 0f);

            Vector2 targetSize = Vector2.Lerp(thinRef.sizeDelta, wideRef.sizeDelta, ratio);
            // Lerping by Time.deltaTime * 4 each frame moves a fraction of the remaining gap, so
            // cards ease in rather than snap.
            activeCards[i].rectTransform.sizeDelta = Vector2.Lerp(activeCards[i].rectTransform.sizeDelta, targetSize, Time.deltaTime * 4);

            Vector2 targetAnchor = Vector2.Lerp(thinRef.anchoredPosition, wideRef.anchoredPosition, ratio);
            activeCards[i].rectTransform.anchoredPosition = Vector2.Lerp(activeCards[i].rectTransform.anchoredPosition, targetAnchor, Time.deltaTime * 4);
        }
	}
}
