/*
 * Button that turns Twitch integration off through EnableTwitchIntegration(false), which does
 * nothing if integration was not started.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TwitchIntegration.UI {

    public class TwitchLogoutButton : MonoBehaviour {

        [SerializeField]
        private Button button;

        private void Awake() {
            button.onClick.AddListener(DisableTwitch);
        }

        private void OnDestroy() {
            button.onClick.RemoveListener(DisableTwitch);
        }

        private void DisableTwitch() {
            TwitchManager.Instance.EnableTwitchIntegration(false);
        }

    }
}
