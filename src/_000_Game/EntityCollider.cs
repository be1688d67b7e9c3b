/*
 * Receives trigger entries but takes no action on them.
 */
using UnityEngine;

namespace _000_Game
{
    public class EntityCollider : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
        }
    }
}
