/*
 * Supplies a movement direction vector that implementers read from their input.
 */
using UnityEngine;

namespace _000_Game
{
    public interface IMoveInput
    {
        Vector3 MoveDirection { get; }
    }
}
