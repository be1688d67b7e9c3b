/// <summary>
/// Three states, InitialTwitchOn, FinalTwitchOff and FinalTwitchOn, with fixed values 0 to 2.
/// </summary>
public enum TwitchShopState
{
    InitialTwitchOn = 0,
    FinalTwitchOff = 1,
    FinalTwitchOn = 2
}
