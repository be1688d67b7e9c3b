/*
 * Wraps the Steamworks leaderboard calls behind LeaderboardServiceBase, turning each asynchronous
 * Steam call into an event on the base class. Setup must run first, because it creates the
 * CallResult handlers that FindLeaderboard, UploadScore and RequestEntries bind their call handles
 * to. A successful find stores the board handle in currentLeaderboard, which later uploads and
 * downloads use. Downloaded rows are read into a reused entry buffer and converted to LBoardsData
 * with the player's name, avatar texture and a flag for the local user.
 */
using InControl;
using Steamworks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PortsShared.Leaderboard
{
    public class SteamLeaderboard : LeaderboardServiceBase
    {
        Callback<PersonaStateChange_t> m_PersonaStateChange;
        protected Callback<AvatarImageLoaded_t> m_AvatarImageLoaded;
        protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

        private CallResult<LeaderboardFindResult_t> m_LeaderboardFindResult;
        private CallResult<NumberOfCurrentPlayers_t> m_NumberOfCurrentPlayers;
        private CallResult<LeaderboardScoreUploaded_t> m_callResultUploadScore;
        private CallResult<LeaderboardScoresDownloaded_t> m_callResultDownloadScore;

        // Leaderboards
        SteamLeaderboard_t currentLeaderboard;
        /// <summary>
        /// Reused buffer whose length, set in Setup, is the most rows one download can turn into
        /// results.
        /// </summary>
        LeaderboardEntry_t[] m_leaderboardEntries;
        

        public override bool HasLeaderboard
        {
            get
            {
                
                    var x = currentLeaderboard;
                    return true;
                
            }
        }

        /// <summary>
        /// The handlers must exist before any call binds a handle to them; calling the other
        /// methods first dereferences null fields.
        /// </summary>
        public override void Setup(int entries)
        {            
            m_LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFind);
            m_callResultUploadScore = CallResult<LeaderboardScoreUploaded_t>.Create(OnScoreUploadResult);
            m_callResultDownloadScore = CallResult<LeaderboardScoresDownloaded_t>.Create(OnDownloadScore);

            m_leaderboardEntries = new LeaderboardEntry_t[entries];
        }

        public override void FindLeaderboard(string name)
        {
            Debug.Log("try to find leaderboard: " + name);
            SteamAPICall_t handle = SteamUserStats.FindLeaderboard(name);
            // Binding the handle routes Steam's reply to OnLeaderboardFind, which runs only when
            // the Steam callbacks are pumped.
            m_LeaderboardFindResult.Set(handle);
        }

        public override void UploadScore(int score)
        {
            Debug.Log("upload score: " + score + " leaderboard: " + currentLeaderboard);            
            // KeepBest keeps the stored score unless the new one is better; the upload carries no
            // extra detail data.
            SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(currentLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
            m_callResultUploadScore.Set(handle);            
        }

        public override void RequestEntries(LeaderboardRequestType settings, int st, int en)
        {
            // The cast relies on LeaderboardRequestType sharing numeric values with
            // ELeaderboardDataRequest; st and en are passed as the start and end of the requested
            // range.
            SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(currentLeaderboard, (ELeaderboardDataRequest)settings, st, en);
            m_callResultDownloadScore.Set(handle);
        }


        public void But()
        {

            // These handlers only log persona and avatar events.
            m_PersonaStateChange = Callback<PersonaStateChange_t>.Create(OnPersonaStateChange);
            m_AvatarImageLoaded = Callback<AvatarImageLoaded_t>.Create(OnAvatarImageLoaded);
        }

        private void OnPersonaStateChange(PersonaStateChange_t pCallback)
        {
            Debug.Log("[" + pCallback + " - PersonaStateChange] - " + pCallback.m_ulSteamID + " -- " + pCallback.m_nChangeFlags);
        }

        private void OnLeaderboardFind(LeaderboardFindResult_t pCallback, bool failure)
        {
            // Steam reports a missing board as 0 here, and currentLeaderboard then keeps its
            // earlier value.
            if (pCallback.m_bLeaderboardFound == 0)
            {
                Debug.Log("Leaderboard not found");
                RaiseLeaderboardFindEvent(false);
                return; 
            }

            currentLeaderboard = pCallback.m_hSteamLeaderboard;
            Debug.Log("Leaderboard found: " + currentLeaderboard);
            
            RaiseLeaderboardFindEvent(true);
        }
        private void OnDownloadScore(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
        {
            if (bIOFailure)
            {
                RaiseDownloadLeaderboardEvent(false, null);
                return;
            }

            Debug.Log("-=Scores downloaded=- entries: " + SteamUserStats.GetLeaderboardEntryCount(currentLeaderboard) + " entries length: " + m_leaderboardEntries.Length);
            List<LBoardsData> data = new List<LBoardsData>();

            // The loop runs over the whole buffer, not the downloaded count, so rows that Steam
            // reports as invalid are skipped. With a buffer of 10 and 3 rows downloaded, the list
            // holds at most 3 items.
            for (int i = 0; i < m_leaderboardEntries.Length; i++)
            {                
                Debug.Log("---leaderboard entry " + i); 
               
                // This logs what the buffer holds before the read, which is the previous
                // download's row or a default value.
                Debug.Log("--- entrydata: " + m_leaderboardEntries[i]);

                bool success = false;
                // The out argument overwrites this buffer slot, and no per-entry detail integers
                // are requested.
                success = SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out m_leaderboardEntries[i], new int[0], 0);

                Debug.Log("- valid leaderboard entry found? " + success);
                if (success)
                {
                    var entry = m_leaderboardEntries[i];
                    var listItem = new LBoardsData(entry.m_nScore, entry.m_nGlobalRank);
                    // This asks Steam to load the user's name and avatar, but they may arrive
                    // later. Until then the name or avatar can be unavailable, and the texture is
                    // then null.
                    SteamFriends.RequestUserInformation(entry.m_steamIDUser, false);
                    listItem.name = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
                    listItem.texture = GetSteamImageAsTexture2D(SteamFriends.GetSmallFriendAvatar(entry.m_steamIDUser));

                    // Comparing the raw 64-bit IDs marks the row that belongs to the signed-in
                    // user.
                    listItem.isMainPlayer = entry.m_steamIDUser.m_SteamID == SteamUser.GetSteamID().m_SteamID;

                    // Add it to the list
                    data.Add(listItem);
                }

            }

            // Once all entries have been parsed, we raise the event
            RaiseDownloadLeaderboardEvent(true, data);
        }

        private void OnScoreUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
        {
            // An upload counts only when Steam reports success as 1 and there was no IO failure.
            if (pCallback.m_bSuccess != 1 || failure)
            {
                Debug.Log("There was an error uploading the LeaderboardScoreUploaded_t. Failure: " + failure + " mscuss: " + pCallback.m_bSuccess);
                RaiseScoreUploadEvent(false, false);

                return;
            }
            Debug.Log("Score uploaded and m_nScore is : " + pCallback.m_nScore + " new record: " + pCallback.m_bScoreChanged);
            // With KeepBest, m_bScoreChanged is nonzero only when the new score replaced the
            // stored one, so the second argument means "new record".
            RaiseScoreUploadEvent(true, pCallback.m_bScoreChanged != 0);

            
        }

        /// <summary>
        /// Meant to run as a coroutine; it raises the upload event one second after it starts.
        /// </summary>
        public IEnumerator LateUploadScoreResult(bool b, bool scoreChanged)
        {
            yield return new WaitForSeconds(1);
            RaiseScoreUploadEvent(b, scoreChanged);
        }

        private void OnAvatarImageLoaded(AvatarImageLoaded_t pCallback)
        {
            Debug.Log("[" + AvatarImageLoaded_t.k_iCallback + " - AvatarImageLoaded] - " + pCallback.m_steamID + " -- " + pCallback.m_iImage + " -- " + pCallback.m_iWide + " -- " + pCallback.m_iTall);
        }

        /// <summary>
        /// Returns null when Steam cannot give the image size or pixels, for example for an avatar
        /// that has not loaded.
        /// </summary>
        public static Texture2D GetSteamImageAsTexture2D(int iImage)
        {
            Texture2D ret = null;
            uint ImageWidth;
            uint ImageHeight;
            bool bIsValid = SteamUtils.GetImageSize(iImage, out ImageWidth, out ImageHeight);

            if (bIsValid)
            {
                // Four bytes per RGBA pixel, so a 32×32 avatar needs 4096 bytes.
                byte[] Image = new byte[ImageWidth * ImageHeight * 4];

                bIsValid = SteamUtils.GetImageRGBA(iImage, Image, (int)(ImageWidth * ImageHeight * 4));

                if (bIsValid)
                {
                    ret = new Texture2D((int)ImageWidth, (int)ImageHeight, TextureFormat.RGBA32, false, true);
                    // Steam's rows run top-down and a texture's bottom-up, so the rows are loaded
                    // in reverse order.
                    byte[] Flipped = new byte[Image.Length];
                    int RowSize = (int)ImageWidth * 4;
                    for (int y = 0; y < ImageHeight; y++)
                        System.Array.Copy(Image, y * RowSize, Flipped, ((int)ImageHeight - 1 - y) * RowSize, RowSize);
                    ret.LoadRawTextureData(Flipped);
                    // Apply uploads the loaded pixels to the GPU so the texture can be drawn.
                    ret.Apply();
                }
            }

            return ret;
        }
    }
}
