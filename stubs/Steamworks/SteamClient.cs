// Stand-in for Steamworks.NET's SteamFriends, SteamUser, SteamUtils and SteamInput (Steamworks): one local user named
// "Player", blank 32x32 avatars, no Steam Deck, no Steam Input controller.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamFriends
    {
        internal static readonly Dictionary<ulong, string> names = new Dictionary<ulong, string>();

        static string Name(CSteamID id)
        {
            return id.m_SteamID == SteamUser.GetSteamID().m_SteamID ? "Player" : names.TryGetValue(id.m_SteamID, out var name) ? name : "";
        }

        public static string GetPersonaName()
        {
            return Name(SteamUser.GetSteamID());
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return Name(steamIDFriend);
        }

        public static bool RequestUserInformation(CSteamID steamIDUser, bool bRequireNameOnly)
        {
            return false;
        }

        public static int GetSmallFriendAvatar(CSteamID steamIDFriend)
        {
            return Name(steamIDFriend) == "" ? 0 : 1;
        }

        /// <summary>
        /// Does nothing here, while Steamworks opens the overlay at the app's store page.
        /// </summary>
        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
        {
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return new CSteamID(76561197960265729);
        }
    }

    public static class SteamUtils
    {
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            pnWidth = pnHeight = iImage == 1 ? 32u : 0u;
            return iImage == 1;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            if (iImage != 1 || nDestBufferSize < 32 * 32 * 4)
            {
                return false;
            }
            // Gives a cleared buffer here, while Steam copies the avatar's real pixels.
            System.Array.Clear(pubDest, 0, 32 * 32 * 4);
            return true;
        }

        public static bool IsSteamRunningOnSteamDeck()
        {
            return false;
        }
    }

    public static class SteamInput
    {
        public static bool Init(bool bExplicitlyCallRunFrame)
        {
            return true;
        }

        public static void RunFrame(bool bReservedValue = true)
        {
        }

        public static InputHandle_t GetControllerForGamepadIndex(int nIndex)
        {
            return default;
        }

        public static ESteamInputType GetInputTypeForHandle(InputHandle_t inputHandle)
        {
            return ESteamInputType.k_ESteamInputType_Unknown;
        }
    }
}
