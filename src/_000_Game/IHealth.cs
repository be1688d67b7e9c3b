/*
 * Exposes current and maximum health, which a given GameObject can adjust by an integer.
 */
using UnityEngine;

namespace _000_Game
{
    public interface IHealth
    {
        int CurrentHealth { get; }
        int MaxHealth { get; }
        void AdjustHealth(GameObject adjuster, int value);
    }
}
