namespace _000_Game
{
    /// <summary>
    /// What hits an IAttackable (a swing, a kick, a projectile) and the Attack it carries; the
    /// receiver reads its damage from the attacker's GameObject.
    /// </summary>
    public interface IAttacker
    {
        Attack Attack { get; }
    }
}
