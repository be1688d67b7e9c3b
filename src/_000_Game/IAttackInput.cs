/*
 * Exposes one read-only flag telling whether an attack is under way.
 */
namespace _000_Game
{
    public interface IAttackInput
    {
        bool IsAttacking { get; }
    }
}
