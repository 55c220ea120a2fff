// Stand-in for the engine's default social platform (UnityEngine.SocialPlatforms.Local): one local player, scores kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public class Local : ISocialPlatform
    {
        protected readonly LocalUser m_LocalUser = new LocalUser();

        // Every score reported, unranked (rank 0), in report order.
        protected readonly List<Score> m_Scores = new List<Score>();

        public ILocalUser localUser
        {
            get { return m_LocalUser; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool reported = m_LocalUser.authenticated;
            if (reported)
            {
                m_Scores.Add(new Score(board, score, m_LocalUser.id, DateTime.Now, 0));
            }
            Debug.Log("Social: report score " + score + " to " + board + ": " + reported);
            if (callback != null)
            {
                callback(reported);
            }
        }

        // Profiles of the requested ids that are known (only the signed-in player), in request order.
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            IUserProfile[] profiles = userIDs
                .Where(id => m_LocalUser.authenticated && id == m_LocalUser.id)
                .Select(id => (IUserProfile)m_LocalUser)
                .ToArray();
            callback(profiles);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Social: show leaderboards");
        }
    }
}
