/*
 * Holds a rotation direction vector that callers can both read and assign.
 */
using UnityEngine;

namespace _000_Game
{
    public interface IRotationInput
    {
        Vector3 RotationDirection { get; set; }
    }
}
