/*
 * Declares a callback run on destruction that receives the destroying GameObject.
 */
using UnityEngine;

namespace _000_Game
{
    public interface IDestructible
    {
        public void OnDestroyed(GameObject destroyer);
    }
}
