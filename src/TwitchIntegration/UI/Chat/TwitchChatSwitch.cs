/*
 * Shows the live Twitch chat object while the manager is ready and the fake chat otherwise,
 * syncing once in Start and again on every ready-state change.
 */
using UnityEngine;

namespace TwitchIntegration.UI.Chat {
    public class TwitchChatSwitch : MonoBehaviour {

        [SerializeField]
        private GameObject twitchChat;

        [SerializeField]
        private GameObject fakeChat;

        private void Start() {
            TwitchManager.Instance.onReadyStateChanged.AddListener(SwitchChat);
            // Applies the current state right away, since the event fires only on later
            // transitions.
            SwitchChat(TwitchManager.Instance.Ready);
        }

        private void OnDestroy() {
            TwitchManager.Instance.onReadyStateChanged.RemoveListener(SwitchChat);
        }

        private void SwitchChat(bool value) {
            twitchChat.SetActive(value);
            fakeChat.SetActive(!value);
        }
    }
}
