/*
 * Declares a hit response that receives the raycast hit and the Attack involved.
 */
using UnityEngine;

namespace _000_Game
{
    public interface IPushable
    {
        void OnHit(RaycastHit raycastHit, Attack attack);
    }
}
