// Stand-in for the Twitch plugin (TwitchSDK, TwitchSDK.Interop): a local server; auth goes logged out, login required
// (GetAuthenticationInfo gives a code), logged in (Host.TwitchLogin). AuthStatus and StreamInfo are global: callers import either namespace alone.
using UnityEngine;

public enum AuthStatus
{
    None,
    LoggedOut,
    Waiting,
    LoginRequired,
    LoggedIn,
    Revoked,
    Expired
}

public class StreamInfo
{
    public string UserName;
}

namespace TwitchSDK
{
    public class GameTask<T>
    {
        public T MaybeResult { get; }

        /// <summary>
        /// The result is set at creation, so MaybeResult is never pending, unlike the plugin's
        /// tasks, which complete later.
        /// </summary>
        internal GameTask(T result)
        {
            MaybeResult = result;
        }
    }

    public class AuthenticationInfo
    {
        public string Uri;
        public string UserCode;
    }

    public class TwitchOAuthScope
    {
        public readonly string Scope;

        TwitchOAuthScope(string scope)
        {
            Scope = scope;
        }

        public static class Channel
        {
            public static readonly TwitchOAuthScope ManagePolls = new TwitchOAuthScope("channel:manage:polls");
        }
    }
}

namespace TwitchSDK.Interop
{
    public class AuthState
    {
        public AuthStatus Status;
    }

    public static class Twitch
    {
        public static readonly Api API = new Api();

        public class Api
        {
            internal AuthStatus status = AuthStatus.LoggedOut;
            internal StreamInfo stream;
            AuthenticationInfo info;

            internal Api()
            {
                EngineLoop.onReset += LogOut;
            }

            public GameTask<AuthState> GetAuthState()
            {
                return new GameTask<AuthState>(new AuthState { Status = status });
            }

            public GameTask<AuthenticationInfo> GetAuthenticationInfo(TwitchOAuthScope[] scopes)
            {
                if (status != AuthStatus.LoggedIn)
                {
                    // The code is made locally at random; Twitch is never contacted and the scopes
                    // are ignored.
                    string code = new System.Random().Next(0x10000000, int.MaxValue).ToString("X8");
                    info = new AuthenticationInfo { Uri = "https://www.twitch.tv/activate?device-code=" + code, UserCode = code };
                    status = AuthStatus.LoginRequired;
                }
                return new GameTask<AuthenticationInfo>(info);
            }

            public GameTask<StreamInfo> GetMyStreamInfo()
            {
                return new GameTask<StreamInfo>(status == AuthStatus.LoggedIn ? stream : null);
            }

            public void LogOut()
            {
                status = AuthStatus.LoggedOut;
                stream = null;
                info = null;
            }
        }
    }
}
