using UnityEngine;

namespace _000_Game
{
    /// <summary>
    /// Init takes a point and casts from it towards this object; InitConverted takes the direction
    /// itself.
    /// </summary>
    public interface ICastRaycast
    {
        public void Init(Vector3 otherForward);
        public void InitConverted(Vector3 otherForward);
        public void StopRaycasting();
    }
}
