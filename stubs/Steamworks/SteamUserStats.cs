// Stand-in for Steamworks.NET's SteamUserStats (Steamworks): leaderboards (every board the game names exists, sorted
// descending unless the host set it ascending, as the app's Steam configuration does for time boards), stats and
// achievements are kept in memory; results come back through CallResult on RunCallbacks.
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamUserStats
    {
        internal class Board
        {
            public string name;
            public bool ascending;

            // Whether score a ranks above score b on this board.
            public bool Beats(int a, int b)
            {
                return ascending ? a < b : a > b;
            }
            public readonly List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
        }

        static readonly List<Board> boards = new List<Board>();
        static readonly List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();
        static readonly HashSet<string> achievements = new HashSet<string>();

        internal static void Clear()
        {
            boards.Clear();
            downloads.Clear();
            achievements.Clear();
        }

        internal static Board Named(string name)
        {
            var board = boards.Find(b => b.name == name);
            if (board == null)
            {
                board = new Board { name = name };
                boards.Add(board);
            }
            return board;
        }

        static Board Get(SteamLeaderboard_t hSteamLeaderboard)
        {
            ulong i = hSteamLeaderboard.m_SteamLeaderboard;
            return i >= 1 && i <= (ulong)boards.Count ? boards[(int)i - 1] : null;
        }

        internal static void Post(Board board, CSteamID user, int score)
        {
            int i = board.entries.FindIndex(e => e.m_steamIDUser.m_SteamID == user.m_SteamID);
            if (i >= 0)
            {
                board.entries.RemoveAt(i);
            }
            int at = board.entries.FindIndex(e => board.Beats(score, e.m_nScore));
            board.entries.Insert(at < 0 ? board.entries.Count : at, new LeaderboardEntry_t { m_steamIDUser = user, m_nScore = score });
            for (int r = 0; r < board.entries.Count; r++)
            {
                var e = board.entries[r];
                e.m_nGlobalRank = r + 1;
                board.entries[r] = e;
            }
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            var board = Named(pchLeaderboardName);
            // Any name finds a board here, created with descending order on first request, while
            // Steam reports m_bLeaderboardFound as 0 for a board that does not exist.
            return SteamAPI.Queue(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)boards.IndexOf(board) + 1), m_bLeaderboardFound = 1 });
        }

        /// <summary>
        /// pScoreDetails is ignored here, while Steam stores the details with the score.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            var board = Get(hSteamLeaderboard);
            if (board == null)
            {
                return SteamAPI.Queue(new LeaderboardScoreUploaded_t { m_nScore = nScore });
            }
            var user = SteamUser.GetSteamID();
            var old = board.entries.FindIndex(e => e.m_steamIDUser.m_SteamID == user.m_SteamID);
            bool changed = old < 0 || eLeaderboardUploadScoreMethod != ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest || board.Beats(nScore, board.entries[old].m_nScore);
            if (changed)
            {
                Post(board, user, nScore);
            }
            return SteamAPI.Queue(new LeaderboardScoreUploaded_t { m_bSuccess = 1, m_nScore = nScore, m_bScoreChanged = (byte)(changed ? 1 : 0) });
        }

        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            var entries = Get(hSteamLeaderboard)?.entries ?? new List<LeaderboardEntry_t>();
            int user = entries.FindIndex(e => e.m_steamIDUser.m_SteamID == SteamUser.GetSteamID().m_SteamID);
            IEnumerable<LeaderboardEntry_t> chosen;
            switch (eLeaderboardDataRequest)
            {
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
                    chosen = entries.Where(e => e.m_nGlobalRank >= nRangeStart && e.m_nGlobalRank <= nRangeEnd);
                    break;
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
                    chosen = user < 0 ? entries.Take(0) : entries.Where(e => e.m_nGlobalRank >= user + 1 + nRangeStart && e.m_nGlobalRank <= user + 1 + nRangeEnd);
                    break;
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
                    // Gives only the local user's own entry here, while Steam gives the entries of
                    // the user's friends too.
                    chosen = entries.Skip(user).Take(user < 0 ? 0 : 1);
                    break;
                default:
                    chosen = entries.Take(0);
                    break;
            }
            downloads.Add(chosen.ToArray());
            return SteamAPI.Queue(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t((ulong)downloads.Count) });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default;
            ulong h = hSteamLeaderboardEntries.m_SteamLeaderboardEntries;
            if (h < 1 || h > (ulong)downloads.Count || index < 0 || index >= downloads[(int)h - 1].Length)
            {
                return false;
            }
            pLeaderboardEntry = downloads[(int)h - 1][index];
            return true;
        }

        public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard)
        {
            return Get(hSteamLeaderboard)?.entries.Count ?? 0;
        }

        public static bool RequestCurrentStats()
        {
            // Returns true but posts no UserStatsReceived_t result, which Steam sends once the
            // stats have loaded.
            return true;
        }

        public static bool StoreStats()
        {
            // Returns true but posts no UserStatsStored_t result, which Steam sends after storing.
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (bAchievementsToo)
            {
                achievements.Clear();
            }
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            achievements.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achievements.Contains(pchName);
            return true;
        }
    }
}
