/*
 * Reports whether a world point lies inside the current camera's view by testing its viewport x
 * and y against the 0 to 1 range.
 */
using UnityEngine;

namespace _000_Game
{
    public static class OnScreenObjectVisibility
    {
        public static bool Check(Vector2 point)
        {
            // Edges count as visible. A viewport x of exactly 1 passes, while 1.2 or -0.1 returns
            // false.
            if (Singleton<CameraSystemManager>.Instance.CurrentCamera.WorldToViewportPoint(point).x < 0 ||
                Singleton<CameraSystemManager>.Instance.CurrentCamera.WorldToViewportPoint(point).x > 1 ||
                Singleton<CameraSystemManager>.Instance.CurrentCamera.WorldToViewportPoint(point).y > 1 ||
                Singleton<CameraSystemManager>.Instance.CurrentCamera.WorldToViewportPoint(point).y < 0)
            {
                return false;
            }
            return true;
        }
    }
    
}
