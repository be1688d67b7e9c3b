/*
 * Declares a collision callback that receives the raycast hit and a direction.
 */
using UnityEngine;

namespace _000_Game
{
    public interface IAttackables
    {
        public void OnCollide(RaycastHit raycastHit, Vector3 direction);
    }
}
