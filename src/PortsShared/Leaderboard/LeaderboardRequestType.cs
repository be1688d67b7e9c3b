/*
 * Four leaderboard request scopes (global, around the user, friends and listed users) with fixed
 * values 0 to 3.
 */
namespace PortsShared.Leaderboard
{
    public enum LeaderboardRequestType
    {
        k_ELeaderboardDataRequestGlobal = 0,
        k_ELeaderboardDataRequestGlobalAroundUser = 1,
        k_ELeaderboardDataRequestFriends = 2,
        k_ELeaderboardDataRequestUsers = 3
    }
}
