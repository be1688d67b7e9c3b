/*
 * Steam implementation of the platform layer. It logs the user in, reports readiness, unlocks and
 * resets achievements, and maps the first Steam Input controller to a gamepad family. With
 * SteamManager.fakeSteamInit set, the platform reports ready with a default user and skips most
 * Steam calls. Unlocking an achievement only sets statChanged; Update then keeps calling
 * StoreStats, so an unlock whose store fails is still saved on a later frame.
 */
using UnityEngine;
using Steamworks;
using System.IO;

namespace pan
{
    public class PlatformSteam : PlatformBase
    {
        bool steamOverlayActivated = false;
        protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

        public override void Initialize()
        {
            TryToLogDefaultUser();
        }

        bool SteamInitialized()
        {
            return SteamManager.Initialized;
        }

        public override void TryToLogDefaultUser()
        {
            // Nothing happens unless Steam is initialised or fake init is on, and fake init takes
            // priority below.
            if (!SteamManager.Initialized && !SteamFakeInit()) return;

            if (SteamFakeInit())
            {
                Debug.Log("steam user inicializado fk");
                // Under fake init the user is always logged in as Default with a fixed id.
                LogUser("Default", "666");
                return;
            }

            Debug.Log("steam user inicializado sim " + SteamFriends.GetPersonaName());
            LogUser(SteamFriends.GetPersonaName(), SteamUser.GetSteamID().ToString());
        }

        internal override void GetUnlockedTrophies()
        {
            base.GetUnlockedTrophies();

            SteamUserStats.RequestCurrentStats();
        }

        public override void ClearAchievements()
        {
            base.ClearAchievements();

            // The true argument also resets achievements. StoreStats commits the reset and
            // RequestCurrentStats reloads the cleared values.
            SteamUserStats.ResetAllStats(true);
            SteamUserStats.StoreStats();
            SteamUserStats.RequestCurrentStats();
        }

        bool SteamFakeInit()
        {
            return SteamManager.fakeSteamInit;
        }

        bool statChanged = false;

        internal override bool PlatformIsReady()
        {
            // Fake init reports ready without touching m_platformIsReady or Steam Input.
            if (SteamFakeInit()) return true;

            m_platformIsReady = SteamManager.Initialized;

            // Logs the user in on the first ready check after Steam starts.
            if (!UserIsLogged() && m_platformIsReady) TryToLogDefaultUser();


            // steamOverlayActivated makes this Steam Input setup run only once.
            if (m_platformIsReady && !steamOverlayActivated)
            {
                if (SteamFakeInit())
                {
                    Debug.Log("====== Steam Overlay Iniciando");
                    m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
                }

                steamOverlayActivated = true;
                SteamInput.Init(false);

                SteamInput.RunFrame();
            }

            return m_platformIsReady;
        }

        private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
        {
            // m_bActive is nonzero while the overlay is open.
            if (pCallback.m_bActive != 0)
            {
                Debug.Log("Steam Overlay has been activated");
            }
            else
            {
                Debug.Log("Steam Overlay has been closed");
            }
        }

        // gambiarra pra salvar achievements caso o steam não inicialize na primeira tentativa
        public override void Update()
        {
            base.Update();

            // While Steam is not initialised the flag stays set, so stats set earlier are stored
            // once it comes up.
            if (statChanged && SteamInitialized())
            {
                var result = SteamUserStats.StoreStats();
                statChanged = !result; // salve até dar certo
            }
        }

        public override bool NeesExtraPlayerprefs()
        {
            // Returns true only on a Steam Deck with Steam initialised.
            if (!SteamInitialized()) return false;

            return SteamUtils.IsSteamRunningOnSteamDeck();
        }

        public override void SetAchievement(string achievementID, float amount)
        {
            // normal para steam, pq estamos sem steam
            if (SteamFakeInit() || !SteamInitialized())
            {
                Debug.Log("Steam nao foi inicializada, então não vamos pedir para destravar o achievement " + achievementID);
                return;
            }

            try
            {
                // The amount argument is not used; the achievement is unlocked in full.
                var result = SteamUserStats.SetAchievement(achievementID);
                Debug.Log("unlock achiev " + achievementID + " return: " + result);
                // Update stores the change on a later frame.
                statChanged = true;
            }
            catch
            {
                Debug.Log("Achievement nao foi destravado: steam nao inicializou");
            }
        }

        internal override bool IsGamepadOnly()
        {
            return base.IsGamepadOnly();
        }

        internal override void SetGamepadInUse(InControl.InputDevice device)
        {
            if (!SteamInitialized())
            {
                base.SetGamepadInUse(device);
                return;
            }

            // Only the controller at gamepad index 0 is checked, whatever device was passed in.
            var controller = SteamInput.GetControllerForGamepadIndex(0);

            // A zero handle means Steam sees no controller there, so the base detection decides
            // instead.
            if (controller.m_InputHandle > 0 )
            {
                var controllerSteam = SteamInput.GetInputTypeForHandle(controller);
                Debug.Log("steam gamepad: " + controllerSteam);

                // Steam Deck and Steam Controller types give steamdeck; XBoxOne, XInput and
                // Unknown give xbox; PS3 to PS5 give sony; the three Switch types give nintendo;
                // any other type also gives xbox.
                if (controllerSteam == ESteamInputType.k_ESteamInputType_SteamDeckController || controllerSteam == ESteamInputType.k_ESteamInputType_SteamController)
                {
                    PlatformManager.SetGamepadAs(PlatformManager.GamepadType.steamdeck);
                }
                else if(controllerSteam == ESteamInputType.k_ESteamInputType_XBoxOneController
                    || controllerSteam == ESteamInputType.k_ESteamInputType_XInputController
                    || controllerSteam == ESteamInputType.k_ESteamInputType_Unknown)
                {
                    PlatformManager.SetGamepadAs(PlatformManager.GamepadType.xbox);
                }
                else if (controllerSteam == ESteamInputType.k_ESteamInputType_PS3Controller
                    || controllerSteam == ESteamInputType.k_ESteamInputType_PS4Controller
                    || controllerSteam == ESteamInputType.k_ESteamInputType_PS5Controller)
                {
                    PlatformManager.SetGamepadAs(PlatformManager.GamepadType.sony);
                }
                else if (controllerSteam == ESteamInputType.k_ESteamInputType_SwitchJoyConPair
                    || controllerSteam == ESteamInputType.k_ESteamInputType_SwitchJoyConSingle
                    || controllerSteam == ESteamInputType.k_ESteamInputType_SwitchProController)
                {
                    PlatformManager.SetGamepadAs(PlatformManager.GamepadType.nintendo);
                }
                else
                {
                    PlatformManager.SetGamepadAs(PlatformManager.GamepadType.xbox);
                }
            }
            else
            {
                base.SetGamepadInUse(device);
            }
        }
    }
}
