/*
 * Mirrors TwitchManager's ready flag on a slider, setting 1 when ready and 0 otherwise, at Start
 * and on each change.
 */
using UnityEngine;
using UnityEngine.UI;
using TwitchIntegration;

namespace TwitchIntegration.UI {
    public class TwitchToggleIndicator : MonoBehaviour
    {
        [SerializeField]
        private Slider slider;

        void Start()
        {
            TwitchManager.Instance.onReadyStateChanged.AddListener(OnTwitchModeChange);
            OnTwitchModeChange(TwitchManager.Instance.Ready);
        }

        private void OnDestroy() {
            TwitchManager.Instance.onReadyStateChanged.RemoveListener(OnTwitchModeChange);
        }

        void OnTwitchModeChange(bool value) {
            slider.value = value ? 1 : 0;
        }
    }
}
