/// <summary>
/// Firearm that adds no behavior of its own; GRI_Multi builds on it.
/// </summary>
public class GRI_Pistol : GRI_Firearm
{
}
