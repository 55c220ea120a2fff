/*
 * Signs in to Google Play Games when the component starts. Once sign-in succeeds, it fetches the
 * player's all-time rank and formatted score for six leaderboards into the public ranks and scores
 * arrays, slot i holding leaderboard i. After that first fetch it tells NewLevelSelectManager to
 * read the data. A coroutine then repeats the same fetch and notification every timeToRefresh
 * seconds while the component's coroutines keep running. Each fetch completes through an
 * asynchronous callback, so an array slot changes whenever that callback arrives.
 */
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LeaderboardUserDataManager : MonoBehaviour
{
    IScore playerScore;

    [SerializeField]
    float timeToRefresh;

    public string[] ranks = new string[6];
    public string[] scores = new string[6];

    [SerializeField]
    string[] leaderboardIds = new string[6];

    /// <summary>
    /// Overwrites any inspector values so that the six IDs line up by index with the six rank and
    /// score slots.
    /// </summary>
    private void Awake()
    {
        leaderboardIds[0] = "LEADERBOARD_ID_LEVEL_1";
        leaderboardIds[1] = "LEADERBOARD_ID_LEVEL_2";
        leaderboardIds[2] = "LEADERBOARD_ID_LEVEL_3";
        leaderboardIds[3] = "LEADERBOARD_ID_LEVEL_4";
        leaderboardIds[4] = "LEADERBOARD_ID_LEVEL_5";
        leaderboardIds[5] = "LEADERBOARD_ID_LEVEL_6";
    }

    #region Log In & Log Out

    void Start()
    {
        LogIn();
    }

    public void LogIn()
    {
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(OnAuthenticated);
    }
    
    /// <summary>
    /// Logouts this instance.
    /// </summary>
    void Logout()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    /// <summary>
    /// A failed sign-in does nothing, so the arrays keep their earlier contents and no refresh loop
    /// starts.
    /// </summary>
    void OnAuthenticated(bool success)
    {
        if (success)
        {
            getData();
        }
    }

    #endregion


    #region Leaderboards

    /// <summary>
    /// Loads the scores.
    /// </summary>
    /// <param name="leaderboardID">Leaderboard identifier.</param>
    /// <param name="index">Slot in the rank and score arrays.</param>
    /// <param name="TimeSpan">Time span.</param>
    public void LoadScores(string leaderboardID, int index, LeaderboardTimeSpan TimeSpan = LeaderboardTimeSpan.AllTime)
    {
        if (PlayGamesPlatform.Instance == null) return;

        // The request covers the top 25 public entries, but the callback keeps only the signed-in
        // player's own entry.
        PlayGamesPlatform.Instance.LoadScores(
            leaderboardID,
            LeaderboardStart.TopScores,
            25,
            LeaderboardCollection.Public,
            TimeSpan, (data) =>
            {
                playerScore = data.PlayerScore;
                // When the player has no score on this board, the slot keeps its previous value.
                if (playerScore == null) return;
                ranks[index] = playerScore.rank.ToString();
                scores[index] = playerScore.formattedValue.ToString();
            });
    }


    /// <summary>
    /// The loop bound comes from ranks, so leaderboardIds must be at least as long as ranks or the
    /// lookup throws.
    /// </summary>
    void getData(){
        for (int i = 0; i < ranks.Length; i++)
        {
            LoadScores(leaderboardIds[i], i, LeaderboardTimeSpan.AllTime);
        }

        NewLevelSelectManager.instance.GetLeaderboardData();
        StartCoroutine("GetLbData");
    }

    IEnumerator GetLbData(){
        while (true)
        {
            // The wait comes before the fetch, so the first repeat happens timeToRefresh seconds
            // after the initial fetch in getData.
            yield return new WaitForSeconds(timeToRefresh);
            for (int i = 0; i < ranks.Length; i++)
            {
                LoadScores(leaderboardIds[i], i, LeaderboardTimeSpan.AllTime);
            }
            NewLevelSelectManager.instance.GetLeaderboardData();
        }
    }

    #endregion
}
