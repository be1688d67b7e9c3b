/*
 * HUD that shows copies of kept cards. ShowLastCards destroys the copies from its previous call,
 * clones each given card under the reference's parent with the reference's position, rotation and
 * scale, sets the title by game mode, and activates the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LastCardsSavedHud : MonoBehaviour
{
    public GameObject cardPosRef;
    public GameObject[] cardsBg;
    public Text titleText;

    List<GameObject> displayCards = new List<GameObject>();

    void Awake()
    {
        // The reference and backgrounds stay hidden until cards are shown.
        cardPosRef.SetActive(false);
        foreach (var bg in cardsBg)
        {
            bg.SetActive(false);
        }
    }

    internal void ShowLastCards(List<BaseShopButton> cardsToRessurrect)
    {
        foreach (var card in displayCards)
        {
            Destroy(card);
        }
        displayCards.Clear();
        foreach (var bg in cardsBg)
        {
            bg.SetActive(false);
        }

        Debug.Log("Show upgrade keeper cards " + cardsToRessurrect.Count + " ");

        foreach (var item in cardsToRessurrect)
        {
            // Every clone uses the same reference transform, so several cards overlap at one spot,
            // and only the first background is moved and shown.
            var sim = Instantiate(item.gameObject);
            sim.transform.SetParent(cardPosRef.transform.parent, false);
            sim.transform.position = cardPosRef.transform.position;
            sim.transform.rotation = cardPosRef.transform.rotation;
            sim.transform.localScale = cardPosRef.transform.localScale;

            cardsBg[0].transform.position = sim.transform.position;
            cardsBg[0].SetActive(true);

            displayCards.Add(sim);
            sim.SetActive(true);
            sim.GetComponent<Animator>().SetTrigger("Normal");
            if (MadMulletCopTM.IsEndlessGame())
            {
                titleText.text = StringMap.getText("CARDSSCR_CARD_WORN_OUT");
            }
            else
            {
                titleText.text = StringMap.getText("CARDSSCR_UPGRADE_KEEPER");
            }

            sim.GetComponent<BaseShopButton>().FillDataAtOnce();

        }

        // The mascot balloon is hidden only when at least one card is shown; the panel activates
        // even for an empty list.
        if (cardsToRessurrect.Count > 0)
        {
            StreamerScreen.instance.mascotSys.EnableBalloon(false);
        }
        gameObject.SetActive(true);
    }
}
