/*
 * Publishes this object's transform statically on Awake, for finding the player.
 */
using UnityEngine;

namespace _000_Game
{
    public class PlayerStaticRef : MonoBehaviour
    {   
        public static Transform MyTransform;
        private void Awake()
        {
            MyTransform = transform;
        }
    }
}
