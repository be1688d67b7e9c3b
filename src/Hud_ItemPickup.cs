/*
 * Plays the item pickup pop-up and decides whether it is visible. ShowItem sets the icon and, by
 * mode, the bloody background (1) or the drink bonus sign with a seconds text (2), then triggers
 * the animation. Update adds a CanvasGroup on first run. It shows the pop-up only with the HUD
 * view on and the player in standard mode, and then only when not offline, in finish-him mode, or
 * in a boss battle that allows pickups. ShowInstructionTextFor swaps the description for a
 * localized command text per pickup type.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hud_ItemPickup : MonoBehaviour
{
	public Animator animator;
	public Image pickupIcon;
	public GameObject drinkBonusSign;
	public Image bloodyBg;
	public Text text;
	CanvasGroup canvasGroup;
    public Text descriptionText;
    #region MonoBehaviour

    public GameObject[] healthIndicators;

    public void ShowItem( Sprite spr, int mode = 0 ){
		if(text)
			text.text = "";
        // The first call keeps the original description as standardText.
        if (firstTime && descriptionText)
        {
            firstTime = false;
            standardText = descriptionText.text;
        }
        bloodyBg.enabled = (mode == 1);
		if(drinkBonusSign)
			drinkBonusSign.SetActive( mode == 2 );
		pickupIcon.sprite = spr;
		animator.SetTrigger( "SetPlay" );
		
		bool showHealth = true;
		foreach (var item in healthIndicators)
		{
			item.SetActive( showHealth );
		}
		
		if( mode == 2 ){
			float bonus = GameDataHelper.i.HEALTH_WHISKY;
			// Without a text field, it returns after the animation and indicators are already set.
			if(!text)
				return;
            // Example: a bonus of 5 gives "+5 SECONDS". A bonus of 1 or less uses the singular,
            // such as "+1 SECOND".
            if (bonus > 1)
            {
                text.text = "+" + GameDataHelper.i.HEALTH_WHISKY.ToString() + " SECONDS";
            }
            else
            {
                text.text = "+" + GameDataHelper.i.HEALTH_WHISKY.ToString() + " SECOND";
            }
		}
	}

	void Update() {
		if (!canvasGroup) {
			// The CanvasGroup is added at runtime the first time Update runs.
			canvasGroup = (gameObject.AddComponent(typeof(CanvasGroup)) as CanvasGroup);
		}

		if (!MadMulletCopTM.IsGameHudViewOn()) {
			canvasGroup.alpha = 0;
			return;
		}

		if (MainPlayer.instance.IsOnStandardMode()) {
			if (!MainPlayer.instance.offlineMode || InGameHud.instance.bossLifeBar.OnFinishHimMode() ||
			    (MainPlayer.instance.offlineMode && MMC.IsOnBossBattle() && MMC.IsPickupsOnHudAllowedOnThisBoss() ) ) {
				canvasGroup.alpha = 1;
				return;
			}
		}

		canvasGroup.alpha = 0;
	}

	internal void SetNotDisappear() {
		GetComponent<Animator>().SetBool("IsItemOne", true);
        booted = true;
	}

    private string standardText = "";
    private bool firstTime = true;

    internal void ShowInstructionTextFor(Pickup.PickupType pickupType)
    {
        if (pickupType == Pickup.PickupType.Shuriken)
        {
            descriptionText.text = StringMap.getText("COMMAND_SHURIKEN");
            return;
        }

        if (pickupType == Pickup.PickupType.GrappleHook)
        {
            descriptionText.text = StringMap.getText("COMMAND_GRAPPLE_HOOK");
            return;
        }

        if (pickupType == Pickup.PickupType.Bulldozer)
        {
            descriptionText.text = StringMap.getText("COMMAND_BULLDOZER");
            return;
        }
        if (pickupType == Pickup.PickupType.RifleGrenade)
        {
            descriptionText.text = StringMap.getText("COMMAND_RIFLEGRENADE");
            return;
        }
        // Any other pickup type gets the default command text.
        descriptionText.text = StringMap.getText("COMMAND_DEFAULT");
    }

    bool booted;
    #endregion
}
