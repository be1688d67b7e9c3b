/*
 * Polls the Twitch SDK's auth state and runs one state object per auth status, mirroring the
 * status into TwitchManager. Setting Running to true checks the status once and enters the state
 * for it. After that, Update polls every minUpdateTime seconds of unscaled time, switches state
 * when the status changed and ticks the current state. Setting Running to false exits the current
 * state and disables the component, so Update stops being called.
 */
using System.Collections.Generic;
using TwitchSDK.Interop;
using UnityEngine;
using UnityEngine.Events;

namespace TwitchIntegration
{
    public class AuthStateMachine : MonoBehaviour
    {
        /// <summary>
        /// Poll interval in seconds. With 0.5 at 60 frames per second, the status is checked about
        /// every 30 frames.
        /// </summary>
        [SerializeField] private float minUpdateTime = .5f;
        private UnityEvent<AuthStatus> OnStatusChanged => TwitchManager.Instance.onStatusChanged;
        private AuthStatus AuthStatus { get => TwitchManager.Instance.AuthStatus; set => TwitchManager.Instance.AuthStatus = value; }
        private TwitchAuthStateBase _currentStateBase;
        /// <summary>
        /// Each status maps to one reused instance, and LoginRequired, Revoked and Expired get
        /// plain base states. A status with no entry makes SwitchState throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<AuthStatus, TwitchAuthStateBase> _states = new Dictionary<AuthStatus, TwitchAuthStateBase>
        {
            { AuthStatus.LoggedOut, new TwitchAuthLoggedOutStateBase() },
            { AuthStatus.LoggedIn, new TwitchAuthLoggedInStateBase() },
            { AuthStatus.LoginRequired, new TwitchAuthStateBase() },
            { AuthStatus.Revoked, new TwitchAuthStateBase() },
            { AuthStatus.Expired, new TwitchAuthStateBase() }
        };
        private float _lastDeltaTime;

        #region Running

        private bool _running;

        /// <summary>
        /// If the state machine is running
        /// </summary>
        public bool Running
        {
            get => _running;
            set
            {
                if (_running == value) return;

                _running = value;
                if (_running)
                {
                    CheckNewState();
                    // Called even when CheckNewState returned false, so a state is always entered
                    // for the status already stored.
                    SwitchState(AuthStatus);
                }
                else
                {
                    _currentStateBase?.Exit();
                    _currentStateBase = null;
                }

                enabled = _running;
            }
        }

        #endregion

        private void Awake()
        {
            // Keeps Update from running until Running is set to true.
            enabled = _running;
        }

        private void OnEnable()
        {
            // Restarts the interval, so the first poll after enabling waits a full minUpdateTime.
            _lastDeltaTime = 0;
        }

        private void Update()
        {
            if (!Running)
                return;
            
            // Unscaled time keeps polling going while Time.timeScale is 0.
            _lastDeltaTime += Time.unscaledDeltaTime;
            if (minUpdateTime > _lastDeltaTime)
                return;
            
            _lastDeltaTime = 0;
            
            if (CheckNewState())
                SwitchState(AuthStatus);

            _currentStateBase?.Update();
        }

        #region Status

        /// <summary>
        /// Checks if the auth status changed
        /// </summary>
        /// <returns>If the new status changed</returns>
        public bool CheckNewState()
        {
            // MaybeResult can be unset while the request is pending; no change is reported then.
            var authState = Twitch.API.GetAuthState().MaybeResult;
            if (authState == null)
                return false;
            var newStatus = authState.Status;

            if (newStatus == AuthStatus)
                return false;
            
            AuthStatus = newStatus;
            
            Debug.Log($"Twitch Status: {AuthStatus}");

            OnStatusChanged?.Invoke(AuthStatus);
            
            return true;
        }

        #endregion

        #region States

        /// <summary>
        /// Exit the current state and start the state os the given auth status
        /// </summary>
        /// <param name="status">New auth status</param>
        private void SwitchState(AuthStatus status)
        {
            _currentStateBase?.Exit();
            // Re-entering the same status exits and restarts the same instance, which works
            // because Exit clears its started flag.
            _currentStateBase = _states[status];
            _currentStateBase.Start(this);
        }

        public void OnEnableTwitchIntegration(bool value)
        {
            // A false value is ignored here, so stopping has to go through the Running setter.
            if (value) Running = true;
        }

        #endregion
    }
}
