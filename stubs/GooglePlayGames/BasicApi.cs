// Stand-in for the Play Games leaderboard request and result types (GooglePlayGames.BasicApi).
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// This stub has only TopScores, while the Play Games plugin also has PlayerCentered.
    /// </summary>
    public enum LeaderboardStart
    {
        TopScores
    }

    public enum LeaderboardCollection
    {
        Public
    }

    public enum LeaderboardTimeSpan
    {
        Daily,
        Weekly,
        AllTime
    }

    public class LeaderboardScoreData
    {
        public IScore PlayerScore { get; private set; }
        public IScore[] Scores { get; private set; }

        internal LeaderboardScoreData(IScore playerScore, IScore[] scores)
        {
            PlayerScore = playerScore;
            Scores = scores;
        }
    }
}
