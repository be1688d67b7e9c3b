/*
 * Runs while the user is logged in. It logs out when the integration is not started, and on each
 * tick polls for the user's stream info until TwitchManager is ready. Readiness is cleared on
 * exit, so each new login fetches the stream info again.
 */
using TwitchSDK.Interop;
using UnityEngine;

namespace TwitchIntegration
{
    public class TwitchAuthLoggedInStateBase : TwitchAuthStateBase
    {
        public override AuthStatus Status => AuthStatus.LoggedIn;
        
        protected override void OnStart()
        {
            base.OnStart();

            // Applies the current flag at once, and the listener added next handles later changes.
            RequestLogoutIfIntegrationDisable(TwitchManager.Instance.Started);
            TwitchManager.Instance.onTwitchIntegrationStart.AddListener(RequestLogoutIfIntegrationDisable);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            
            CheckIfIsReady();
        }

        protected override void OnExit()
        {
            base.OnExit();
            
            TwitchManager.Instance.ChangeReadyState(false);
            // Pairs with the AddListener in OnStart; without this, every re-entry would add
            // another listener.
            TwitchManager.Instance.onTwitchIntegrationStart.RemoveListener(RequestLogoutIfIntegrationDisable);
        }

        private void RequestLogoutIfIntegrationDisable(bool integrationEnabled)
        {
            if (integrationEnabled)
                return;
            
            Twitch.API.LogOut();
        }

        private void CheckIfIsReady()
        {
            if (TwitchManager.Instance.Ready)
                return;
            
            var streamInfo = Twitch.API.GetMyStreamInfo().MaybeResult;
            // Null means the request is still pending, and the next tick asks again.
            if (streamInfo == null)
                return;

            // An empty user name stops the integration with an error instead of marking it ready.
            if (string.IsNullOrWhiteSpace(streamInfo.UserName))
            {
                TwitchManager.Instance.onError.Invoke("Cant find Live");
                TwitchManager.Instance.EnableTwitchIntegration(false);
                
                return;
            }
            
            TwitchManager.Instance.StreamInfo = streamInfo;
            TwitchManager.Instance.ChangeReadyState(true);
            // Raised after Ready is set, so listeners such as ChatBotConnection see Ready as true.
            TwitchManager.Instance.onStreamInfoReceived?.Invoke(TwitchManager.Instance.StreamInfo);
        }
    }
}
