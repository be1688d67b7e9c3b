namespace _000_Game
{
    /// <summary>
    /// Explicit values keep serialized enemy types stable if entries are reordered.
    /// </summary>
    public enum EnemyType
    {
        Stationary = 0,
        Patrol = 1,
        Random = 2
    }
}
