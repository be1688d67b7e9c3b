/// <summary>
/// Named achievement ids, as passed to GameDataHelper.FlagAchievCount.
/// </summary>
public static class Achievements
{
    public static class AchieveID
    {
        // The one id of the trophy sweep (0 to 52) that no other call flags.
        public const int BLOODY_MARY = 52;
    }
}
