/*
 * Switches between three panels (offline, waiting for code, logged in) to match TwitchManager's
 * auth status. It syncs once at Start and again on every onStatusChanged.
 */
using TwitchSDK;
using UnityEngine;
using UnityEngine.UI;
using TwitchIntegration;
using UnityEngine.Events;

namespace TwitchIntegration.UI {
    public class TwitchMenuTabs : MonoBehaviour
    {
        [SerializeField]
        private GameObject offline;
        [SerializeField]
        private GameObject waitingCode;
        [SerializeField]
        private GameObject loggedIn;
    

        void Start()
        {

            TwitchManager.Instance.onStatusChanged.AddListener(OnStatusUpdated);
            // Applies the current status right away, since onStatusChanged fires only on later
            // changes.
            OnStatusUpdated(TwitchManager.Instance.AuthStatus);
        }

        private void OnDestroy() {
            TwitchManager.Instance.onStatusChanged.RemoveListener(OnStatusUpdated);
        }

        void OnStatusUpdated(AuthStatus status) {
            // Hiding every panel first leaves exactly one active after each update.
            DisableAll();
            switch(status) {

                case AuthStatus.None:
                    offline.SetActive(true);
                    break;

                case AuthStatus.Waiting:
                    waitingCode.SetActive(true);
                    break;

                // LoginRequired shows the same panel as Waiting.
                case AuthStatus.LoginRequired:
                    waitingCode.SetActive(true);
                    break;

                case AuthStatus.LoggedIn:
                    loggedIn.SetActive(true);
                    break;

                // Any other status falls back to the offline panel.
                default:
                    offline.SetActive(true);
                    break;
            }
        }

        private void DisableAll() {
            offline.SetActive(false);
            waitingCode.SetActive(false);
            loggedIn.SetActive(false);
        }
    }
}
