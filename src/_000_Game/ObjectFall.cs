/*
 * Holds a single inspector flag and has no behaviour of its own.
 */
using UnityEngine;

namespace _000_Game
{
    public class ObjectFall : MonoBehaviour
    {
        [SerializeField] private bool shouldUseRaycast = false;
    }
}
