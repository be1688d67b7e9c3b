/*
 * Turns off vSync on Awake, so Unity honours a 60 fps target instead.
 */
using UnityEngine;

namespace _000_Game
{
    public class SetFrameRateLimit : MonoBehaviour
    {
        private void Awake()
        {
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 60;
        }
    }
}
