/// <summary>
/// Remembers, for the whole run, that the logo intro was seen or skipped.
/// </summary>
public static class NextCutscene
{
    public static bool logoHasPassed;
}
