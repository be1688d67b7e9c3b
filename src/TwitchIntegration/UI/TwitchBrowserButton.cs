/*
 * Button that starts the browser login, but only while the manager's auth status is LoginRequired;
 * clicks in any other status do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TwitchSDK;
using TwitchSDK.Interop;

namespace TwitchIntegration.UI {
    public class TwitchBrowserButton : MonoBehaviour {

        [SerializeField]
        private Button button;

        void Start() {

            button.onClick.AddListener(OnClick);

        }

        private void OnDestroy() {
            button.onClick.RemoveListener(OnClick);
        }

        public void OnClick() {
            if (TwitchManager.Instance.AuthStatus == AuthStatus.LoginRequired) {
                TwitchManager.Instance.RequestLogin();
            }
        }

    }
}
