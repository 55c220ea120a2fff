// Stand-in for the Play Games social platform (GooglePlayGames.PlayGamesPlatform): one local player, scores kept in memory.
using System;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform s_Instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new PlayGamesPlatform();
                }
                return s_Instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void SignOut()
        {
            m_LocalUser.SignOut();
        }

        public string GetUserDisplayName()
        {
            return m_LocalUser.userName;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("PlayGames: show leaderboard " + leaderboardId);
        }

        // Each player's best score reported in the time span, ranked by value (highest first), the
        // first rowCount of them. PlayerScore is the signed-in player's entry (null when he has none, as the service
        // then sends no player info).
        // Without a signed-in player the data is empty.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (!m_LocalUser.authenticated)
            {
                callback(new LeaderboardScoreData(null, new IScore[0]));
                return;
            }

            DateTime since = DateTime.MinValue;
            if (timeSpan == LeaderboardTimeSpan.Daily)
            {
                since = DateTime.Now.Date;
            }
            else if (timeSpan == LeaderboardTimeSpan.Weekly)
            {
                since = DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek);
            }

            Score[] best = m_Scores
                .Where(s => s.leaderboardID == leaderboardId && s.date >= since)
                .GroupBy(s => s.userID)
                .Select(g => g.OrderByDescending(s => s.value).First())
                .OrderByDescending(s => s.value)
                .ToArray();
            Score[] ranked = best
                .Select((s, i) => new Score(s.leaderboardID, s.value, s.userID, s.date, i + 1))
                .ToArray();

            IScore player = ranked.FirstOrDefault(s => s.userID == m_LocalUser.id);
            callback(new LeaderboardScoreData(player, ranked.Take(rowCount).ToArray()));
        }
    }
}
