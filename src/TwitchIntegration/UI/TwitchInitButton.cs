/*
 * Button that turns Twitch integration on; clicks after it has started change nothing, because
 * EnableTwitchIntegration ignores an unchanged value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TwitchIntegration.UI {

    public class TwitchInitButton : MonoBehaviour {

        [SerializeField]
        private Button button;

        private void Awake() {
            button.onClick.AddListener(InitTwitch);
        }

        private void OnDestroy() {
            button.onClick.RemoveListener(InitTwitch);
        }

        private void InitTwitch() {
            TwitchManager.Instance.EnableTwitchIntegration(true);
        }

    }
}
