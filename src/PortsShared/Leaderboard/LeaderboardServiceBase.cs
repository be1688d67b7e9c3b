/*
 * Abstract base for leaderboard back ends. Subclasses implement lookup, entry requests and score
 * upload, and report each outcome through the protected Raise methods. Those methods fire the
 * matching public event only when a listener is attached, so raising with no subscribers does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PortsShared.Leaderboard
{
    public abstract class LeaderboardServiceBase
    {
        public event OnLeaderboardFindHandle OnLeaderboardFindEvent;
        public delegate void OnLeaderboardFindHandle(bool success);

        public event OnDownloadLeaderboardHandle OnDownloadLeaderboardEvent;
        public delegate void OnDownloadLeaderboardHandle(bool success, List<LBoardsData> data);

        public event OnScoreUploadHandle ScoreUploadEvent;
        public delegate void OnScoreUploadHandle(bool success, bool highScoreChanged);

        /// <summary>
        /// The private setter means a subclass can only set this through the base FindLeaderboard.
        /// </summary>
        public string LeaderboardName { get; private set; }
        public abstract bool HasLeaderboard { get; }

        protected void RaiseLeaderboardFindEvent(bool success)
        {
            OnLeaderboardFindEvent?.Invoke(success);
        }

        protected void RaiseDownloadLeaderboardEvent(bool success, List<LBoardsData> data)
        {
            OnDownloadLeaderboardEvent?.Invoke(success, data);
        }

        protected void RaiseScoreUploadEvent(bool success, bool scoreChanged)
        {
            ScoreUploadEvent?.Invoke(success, scoreChanged);
        }

        public virtual void Setup(int entries) { }
        public virtual void But() { }

        public abstract void RequestEntries(LeaderboardRequestType settings, int st, int en);
        public abstract void UploadScore(int score);
        /// <summary>
        /// Only records the name. An override has to call base for LeaderboardName to be set,
        /// because the setter is private.
        /// </summary>
        public virtual void FindLeaderboard(string name) => LeaderboardName = name;


    }
}
