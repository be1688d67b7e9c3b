/*
 * Shows a copy of the current weapon's shop card in a panel for five seconds after a weapon
 * change. The panel is the parent of cardRef. ShowNewWeapon clones the card from the in-game shop,
 * lays the level cover over it and activates the panel. Update counts displayTime down and hides
 * the panel when it runs out, and HideIt hides it at once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NewWeaponIndicator : MonoBehaviour
{
    public RectTransform cardRef;
    private GameObject lastCard;
    public RectTransform weaponCover;

    void Awake()
    {
        cardRef.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Seconds left before the panel hides; zero or below means no countdown is running.
    /// </summary>
    private float displayTime;
    void Update()
    {
        if (displayTime > 0)
        {
            // This uses scaled time, so the countdown pauses while Time.timeScale is 0 even though
            // the card's animator keeps playing.
            displayTime -= Time.deltaTime;
            if (displayTime <= 0)
            {
                cardRef.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    public void ShowNewWeapon()
    {
        if (lastCard)
        {
            Destroy(lastCard.gameObject);
        }
        int index=0;
        index = MainPlayer.instance.GetCurrentWeaponIndex();
        Debug.Log("--exiba arma nova vai! current weapon index: " + index);
        GameObject cardRef2 = InGameHud.instance.gameShop.GetComponent<IngameShop>().GetWeaponCardByIndex(index);
        // When the shop has no card for this index, nothing more is done and a panel shown earlier
        // stays as it was.
        if (!cardRef2)
        {
            return;
        }
        GameObject newCard = Instantiate(cardRef2.GetComponent<BaseShopButton>().gameObject, cardRef.position, cardRef.rotation, cardRef.parent);
        newCard.SetActive(true);
        newCard.GetComponent<BaseShopButton>().FillDataAtOnce();

        newCard.GetComponent<Button>().interactable = false;



        //ShowTime
        displayTime = 5;

        Transform parent = weaponCover.transform.parent;
        // Detaching and reattaching makes the cover the last child of its parent, so it draws
        // above the card cloned just before.
        weaponCover.transform.SetParent(null);
        weaponCover.transform.SetParent(parent);

        weaponCover.anchoredPosition = cardRef.anchoredPosition;
        Transform transform = weaponCover.GetChild(0);
        // The shown level is the upgrade index plus one, never below 1. For example, an index of
        // -1 gives 0, which is raised to 1.
        int newLevel=PlayerDataHelper.instance.GetWeaponUpgradeIndex(index)+1;
        if (newLevel < 1)
        {
            newLevel = 1;
        }
        transform.GetComponent<Text>().text = newLevel + "";

        newCard.transform.localScale = cardRef.transform.localScale;

        cardRef.transform.parent.gameObject.SetActive(true);

        Animator an = newCard.GetComponent<Animator>();
        an.SetTrigger("Normal");
        // Unscaled time lets the card animate while Time.timeScale is 0.
        an.updateMode = AnimatorUpdateMode.UnscaledTime;

    }

    internal void HideIt()
    {
        cardRef.transform.parent.gameObject.SetActive(false);
        // A negative value stops the countdown in Update from hiding the panel again later.
        displayTime = -1;
    }
}
