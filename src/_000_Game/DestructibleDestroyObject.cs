/*
 * On destruction, destroys its own GameObject after destroyAfter seconds; zero removes it at the
 * end of the current frame.
 */
using UnityEngine;

namespace _000_Game
{
    public class DestructibleDestroyObject : MonoBehaviour, IDestructible
    {
        [SerializeField] private float destroyAfter;

        public void OnDestroyed(GameObject destroyer)
        {
            Destroy(gameObject, destroyAfter);
        }
    }
}
