/*
 * Declares a component type with no fields or methods.
 */
using UnityEngine;

namespace _000_Game
{
    public class EntityData : MonoBehaviour
    {
    }
}
