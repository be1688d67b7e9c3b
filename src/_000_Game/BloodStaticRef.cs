/*
 * Publishes this object's transform statically on Awake, as a shared parent.
 */
using UnityEngine;

namespace _000_Game
{
    public class BloodStaticRef : MonoBehaviour
    {
        public static Transform myTransform;

        private void Awake()
        {
            myTransform = transform;
        }
    }
}
