/*
 * Base state for each auth status. Start, Update and Exit are guarded by a started flag, so
 * repeated calls do nothing and the hooks run only between Start and Exit. Each Update first tries
 * to fetch authentication info, then runs the subclass hook.
 */
using System;
using TwitchSDK;
using TwitchSDK.Interop;
using UnityEngine;
            
namespace TwitchIntegration
{
    public class TwitchAuthStateBase
    {
        protected AuthStateMachine StateMachine;
        
        private bool _started;

        public virtual AuthStatus Status { get; }

        public void Start(AuthStateMachine stateMachine)
        {
            if (_started)
                return;

            StateMachine = stateMachine;
            _started = true;
            OnStart();
        }

        public void Update()
        {
            if (!_started)
                return;

            UpdateStreamInfo();
            OnUpdate();
        }

        public void Exit()
        {
            if (!_started)
                return;

            _started = false;
            OnExit();
        }
        
        protected virtual void OnStart() { }
        protected virtual void OnExit() { }
        protected virtual void OnUpdate() { }

        private void UpdateStreamInfo()
        {
            // Skipped once auth info is held, and always skipped in the logged-in state.
            if(TwitchManager.Instance.HaveAuthInfo || Status == AuthStatus.LoggedIn)
                return;
            
            if (TwitchManager.Instance.AuthInfo == null)
            {
                try
                {
                    // Requests the poll-management scope. MaybeResult stays null while the request
                    // is pending, so it is retried on the next tick.
                    TwitchManager.Instance.AuthInfo = Twitch.API.GetAuthenticationInfo(new[]
                    {
                        TwitchOAuthScope.Channel.ManagePolls
                    }).MaybeResult;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    TwitchManager.Instance.onError.Invoke("Offline");
                    // A request that throws reports "Offline" and turns the integration off.
                    TwitchManager.Instance.EnableTwitchIntegration(false);
                }
            }

            // Once HaveAuthInfo is true, the check at the top returns before reaching this, so
            // later ticks send no further requests.
            if(TwitchManager.Instance.HaveAuthInfo)
                TwitchManager.Instance.onAuthInfoReceived?.Invoke(TwitchManager.Instance.AuthInfo);
        }
    }
}
