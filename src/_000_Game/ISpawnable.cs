/*
 * Declares spawn callbacks that take a raycast hit, or a transform and hit point, plus a
 * direction.
 */
using UnityEngine;

namespace _000_Game
{
    public interface ISpawnable
    {
        public void OnSpawned(RaycastHit hit, Vector3 dir);
        public void OnSpawned(Transform victim, Vector3 hitpoint, Vector3 dir);
    }
}
