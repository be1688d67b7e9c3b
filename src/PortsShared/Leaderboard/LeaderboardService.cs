/*
 * Concrete leaderboard type that adds only an underscore name-spacing constant on top of
 * SteamLeaderboard.
 */
using UnityEngine;

namespace PortsShared.Leaderboard
{
    public class LeaderboardService : SteamLeaderboard
    {
        public const string NameSpacingTxt = "_";

    }
}
