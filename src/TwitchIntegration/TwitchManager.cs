/*
 * Scene-wide singleton that holds the Twitch integration state: the started and ready flags, auth
 * info, stream info and auth status. It broadcasts changes through UnityEvents that the UI
 * components subscribe to. Turning integration on or off is forwarded to the required
 * AuthStateMachine. Login opens the URI from the received auth info in the browser.
 */
using TMPro;
using TwitchChatConnect.Client;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TwitchSDK;
using TwitchSDK.Interop;


namespace TwitchIntegration {
    [RequireComponent(typeof(ChatBotConnection), typeof(AuthStateMachine))]
    public class TwitchManager : MonoBehaviour {

        [SerializeField]
        private AuthStateMachine authStateMachine;
        [SerializeField]
        public ChatBotConnection chatBotConnection;

        public UnityEvent<bool> onTwitchIntegrationStart;

        public UnityEvent<AuthenticationInfo> onAuthInfoReceived;
        public UnityEvent<StreamInfo> onStreamInfoReceived;
        public UnityEvent<AuthStatus> onStatusChanged;

        public UnityEvent<bool> onReadyStateChanged;

        public UnityEvent<string> onError;

        public static TwitchManager Instance { get; private set; }

        private void Awake() {
            // A second instance destroys only this component, not its GameObject, so the first
            // manager created stays as Instance.
            if (Instance != null) {
                Destroy(this);
                return;
            }
            Instance = this;
        }

        // Handle start
        public void EnableTwitchIntegration(bool value) {
            // A call with the current value is ignored, so the state machine and listeners are
            // told only about real changes.
            if (value == Started) {
                return;
            }
            Started = value;
            authStateMachine.OnEnableTwitchIntegration(value);
            onTwitchIntegrationStart.Invoke(Started);
        }


        /*
         * Handle login Process
         */
        public void RequestLogin() {
            // Does nothing until auth info has been received.
            if (!HaveAuthInfo) {
                return;
            }
            Application.OpenURL(AuthInfo.Uri);
            Debug.Log("Start Loading: " + AuthInfo.UserCode);
        }

        /*
         * Properties
         */

        public bool Started { get; private set; } = false;

        public bool Ready { get; private set; } = false;

        /*
         * Twitch data: Auth login & data
         */
        public bool HaveAuthInfo => (AuthInfo != null);

        /// <summary>
        /// Setting StreamInfo, AuthStatus or AuthInfo fires no event. Whoever sets them must invoke
        /// the matching UnityEvent themselves.
        /// </summary>
        public StreamInfo StreamInfo { get; set; }

        public AuthStatus AuthStatus { get; set; }

        public AuthenticationInfo AuthInfo { get; set; }

        public void ChangeReadyState(bool value) {
            // Only real transitions invoke onReadyStateChanged. The chat switch, the toggle
            // indicator and the poll system all react to that event.
            if (Ready == value) {
                return;
            }

            
            Ready = value;
            onReadyStateChanged.Invoke(Ready);
        }

    }
}
