/*
 * Error popup that opens with the message each time TwitchManager raises onError; ResetWindow
 * clears the text and hides it again.
 */
using TMPro;
using UnityEngine;

namespace TwitchIntegration.UI {

    public class TwitchErrorView : MonoBehaviour {

        [SerializeField]
        private GameObject windowContainer;

        [SerializeField]
        private TextMeshProUGUI error;

        void Start() {
            // Resetting first means the window starts hidden even if the scene has it active.
            ResetWindow();
            TwitchManager.Instance.onError.AddListener(OnError);
        }

        private void OnDestroy() {
            TwitchManager.Instance.onError.RemoveListener(OnError);
        }

        void OnError(string message) {
            error.text = message;
            windowContainer.SetActive(true);
        }

        public void ResetWindow() {
            error.text = "";
            windowContainer.SetActive(false);
        }

    }
}
