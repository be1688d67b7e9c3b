/*
 * Renders incoming chat into a TextMeshPro label with throttled redraws. Each message appends to a
 * string buffer and marks it dirty. Update copies the buffer to the label at most once per
 * minDeltaTime of unscaled time.
 */
using TMPro;
using TwitchChatConnect.Client;
using TwitchChatConnect.Data;
using UnityEngine;

namespace TwitchIntegration.UI.Chat {
    public class TwitchChatView : MonoBehaviour {

        [SerializeField]
        private TextMeshProUGUI textMeshProUGUI;


        [SerializeField]
        private float minDeltaTime = 0.5f;

        private string _text;
        private float _currentDeltaTime;
        private bool _dirt;

        private void OnEnable() {
            TwitchChatClient.instance.onChatMessageReceived += OnChatAdded;
            // Rebuilds the buffer from the queued messages so the label is current as soon as the
            // view is enabled.
            ResetText();
            textMeshProUGUI.text = _text;
            
        }
        
        void Update() { 
            if (!_dirt) {
                return;
            }
            // Unscaled time keeps the throttle running while timeScale is 0. For example, with
            // minDeltaTime 0.5 and 0.2 s frames, the label updates on the third dirty frame, at
            // 0.6.
            _currentDeltaTime += Time.unscaledDeltaTime;
            if (minDeltaTime > _currentDeltaTime) {
                return;
            }

            // Past 500 characters, the buffer is rebuilt from TwitchChatQueue's messages instead
            // of growing further.
            if(_text.Length > 500) {
                ResetText();
            }
            textMeshProUGUI.text = _text;
            _currentDeltaTime = 0;
            _dirt = false;
        }

        private void OnDisable() {
            TwitchChatClient.instance.onChatMessageReceived -= OnChatAdded;
        }

        public void OnChatAdded(TwitchChatMessage message) {
            _text += message.GenerateChatLine();
            _dirt = true;
        }

        private void ResetText() {
            _text = "";
            foreach (var message in TwitchChatQueue.Instance.MessageQueue) {
                _text += message.GenerateChatLine();
            }
        }
    }
}
