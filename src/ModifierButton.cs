/*
 * Runs a button for a two-level permanent upgrade. SetClickable sets whether it can be pressed and
 * picks sprites and a text by whether level one is owned. WasSelected grants the next level and
 * sets the animator bool "mommy". The first SetClickable call stores the starting sprites so later
 * calls can put them back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModifierButton : MonoBehaviour
{
    public Image hullImg;
    public Image handleImage;
    public GameObject [] texts;

	public HeroUpgradeGeneral.HeroUpgradeType upgrade = HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv1;
	public HeroUpgradeGeneral.HeroUpgradeType upgradeLv2 = HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv2;

    private Sprite handleOriginal;
    private Sprite hullOriginal;

    private bool boot = false;


    public MaskableGraphic [] btElements;

    /// <summary>
    /// Returns false only when both levels are owned; owning one level or none leaves the button
    /// available.
    /// </summary>
    public bool IsAvailable()
    {
        return !(PlayerDataHelper.instance.HasUpgrade(upgrade) && PlayerDataHelper.instance.HasUpgrade(upgradeLv2));
    }

    internal void SetClickable(Sprite handleG, Sprite hullG)
    {
        // The sprites stored here are the ones set in the inspector. They are read only on the
        // first call, so they are not overwritten by handleG and hullG later.
        if (!boot) {
        boot = true;
            handleOriginal = handleImage.sprite;
            hullOriginal = hullImg.sprite;
        }
        GetComponent<Animator>().SetBool("mommy", false);
        Button button = GetComponent<Button>();
        button.enabled = true;

		button.interactable = IsAvailable();

        
        // If level one is owned, the swapped sprites and text 1 are shown; otherwise the stored
        // sprites and text 0.
        if(PlayerDataHelper.instance.HasUpgrade(upgrade))
        {
            handleImage.sprite = handleG;
            hullImg.sprite = hullG;
            ShowText(1);
        }
        else
        {
            handleImage.sprite = handleOriginal;
            hullImg.sprite = hullOriginal;
            ShowText(0);
        }
    }

    void ShowText(int index)
    {
        // Only the entry at index stays active. An index outside the array hides every text.
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].SetActive(i == index);
        }
    }

    internal void WasSelected()
    {
        GetComponent<Button>().enabled = false;
        // If level one is already owned this grants level two, otherwise level one, so two
        // selections grant both levels in order.
        if(PlayerDataHelper.instance.HasUpgrade(upgrade))
        { 
            PlayerDataHelper.instance.AddPermanentUpgrade(upgradeLv2, true);
        }
        else
        {
            PlayerDataHelper.instance.AddPermanentUpgrade(upgrade, true);
        }

		GetComponent<Animator>().SetBool("mommy", true);
    }

	public void OnMouseOver()
	{
		AudioManager.instance.PlayButtonOver(AudioManager.ButtonType.shop);
	}


	void Update () {
		
	}

    internal void DisableIt()
    {
        GetComponent<Button>().interactable = false;
    }

    internal void SetAsClickedVisually()
    {
        GetComponent<Button>().enabled = false;
		GetComponent<Animator>().SetBool("mommy", true);
    }
}
