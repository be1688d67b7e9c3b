/*
 * Platform stub that reports ready as soon as its Initialize has run. That Initialize skips the
 * base Initialize, so m_platformIsReady stays false and only isInitialized matters. Default login
 * and achievements do nothing here, so while no user is logged, PlatformIsReady calls the empty
 * TryToLogDefaultUser on every check.
 */
using UnityEngine;

namespace pan
{
    public class PlatformGOG : PlatformBase
    {
        public string clientID = "YOUR_GOG_CLIENT_ID";
        public string clientSecret = "YOUR_GOG_CLIENT_SECRET";
        bool isInitialized = false;

        bool statChanged;

        public override void Initialize()
        {
            Debug.Log("Galaxy SDK was initialized");
            isInitialized = true;

            TryToLogDefaultUser();
        }

        private bool SteamInitialized()
        {
            return isInitialized;
        }

        public override void Update()
        {
            base.Update();
        }

        internal override bool PlatformIsReady()
        {
            if (!UserIsLogged())
            {
                if (SteamInitialized())
                {
                    TryToLogDefaultUser();
                }
            }

            return SteamInitialized();
        }

        public override void TryToLogDefaultUser()
        {
        }

        public override void SetAchievement(string achievementID, float amount)
        {
        }

        public override void OnShutdown()
        {
            base.OnShutdown();
        }
    }
}
