/*
 * Clears stored auth info on logout and stops the state machine when the integration is not
 * started. Stopping exits this state at once.
 */
using TwitchSDK.Interop;

namespace TwitchIntegration
{
    public class TwitchAuthLoggedOutStateBase : TwitchAuthStateBase
    {
        public override AuthStatus Status => AuthStatus.LoggedOut;
        
        protected override void OnStart()
        {
            base.OnStart();

            TwitchManager.Instance.AuthInfo = null;
            if (!TwitchManager.Instance.Started)
                StateMachine.Running = false;
        }
    }
}
