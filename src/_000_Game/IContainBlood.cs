namespace _000_Game
{
    /// <summary>
    /// Marks a target that leaves blood on the weapon that hits it.
    /// </summary>
    public interface IContainBlood
    {
    }
}
