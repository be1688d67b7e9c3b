/// <summary>
/// Melee weapon that unequips by playing the "unequip" state directly.
/// </summary>
public class GRI_Melee : GRI_Base
{
    public float intervalToSecondSwing = 1f;

    internal override void UnequipIt()
    {
        ChangeAnimationState("unequip");
    }

    public override void GRIUpdate()
    {
        base.GRIUpdate();
    }
}
