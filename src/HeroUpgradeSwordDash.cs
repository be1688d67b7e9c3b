/*
 * While the player uses a sword, grants a SpecialKatana pickup at each new stage. After a dash
 * item it grants one again if no sword dash happened on that stage. It hooks MainPlayer events
 * when added and unhooks the same handlers on removal.
 */
using UnityEngine;

public class HeroUpgradeSwordDash : ShopButtonHeroUpgrade
{
    MainPlayer mainPlayer;

    bool usedDashOnLevel = false;
    public override void AddToPlayer()
    {
        base.AddToPlayer();
        
        mainPlayer = MainPlayer.instance;
        mainPlayer.EnteredNewStage += EnteredNewStage;
        mainPlayer.UsedDashItem += UsedDashItem;
        mainPlayer.UsedSwordDash += UsedSwordDash;
        // Runs once right away so the current stage also gets the katana.
        EnteredNewStage();
    }

    public override void RemoveFromPlayer()
    {
        mainPlayer = MainPlayer.instance;
        mainPlayer.EnteredNewStage -= EnteredNewStage;
        mainPlayer.UsedDashItem -= UsedDashItem;
        mainPlayer.UsedSwordDash -= UsedSwordDash;
    }

    void UsedSwordDash()
    {
        usedDashOnLevel = true;
    }

    void UsedDashItem()
    {
        if (!usedDashOnLevel)
        { EnteredNewStage();}
    }

    void EnteredNewStage()
    {
        usedDashOnLevel = false;
        if (MainPlayer.instance.IsUsingASword())
        {
            // Uses the player cached in AddToPlayer, which has already run before any event
            // arrives.
            mainPlayer.CollectPickup(Pickup.PickupType.SpecialKatana, false, false);
        }
    }

}
