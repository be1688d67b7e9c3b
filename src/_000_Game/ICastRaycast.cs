using UnityEngine;

namespace _000_Game
{
    /// <summary>
    /// Init takes the other object's forward vector; InitConverted takes the same input but is kept
    /// as a distinct entry point.
    /// </summary>
    public interface ICastRaycast
    {
        public void Init(Vector3 otherForward);
        public void InitConverted(Vector3 otherForward);
        public void StopRaycasting();
    }
}
