using UnityEngine;

/// <summary>
/// Offered whenever the base button is. Committing writes TalkingProtagonist into player data as
/// not owned, and removal does nothing.
/// </summary>
public class HeroUpgradeSilentProtag : BaseShopButton
{
    public override bool IsButtonAvailable()
    {
        if (!base.IsButtonAvailable()){return false;}
        
        return true;
    }

    public override void CommitChoice()
    {
        if (!IsButtonAvailable())
        { return; }

        AddToPlayer();
        base.CommitChoice();
    }

    public override void RemoveFromPlayer()
    {
    }

    public virtual void AddToPlayer()
    {
        // Passing false means buying this clears the TalkingProtagonist upgrade rather than
        // granting it.
        PlayerDataHelper.instance.AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.TalkingProtagonist, false);
    }
}
