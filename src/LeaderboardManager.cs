/*
 * Shows a compact leaderboard for one leaderboard ID, with three time-span buttons. Each Show
 * method highlights its button and requests the top 25 scores. The callback refills parallel rank,
 * id and score lists, and OpenLeaderboard writes ranks and scores. Names then load through
 * Social.LoadUsers, and LocalUserRankMatch writes the local player into slot 3. The top-list loops
 * stop one short of the array length, so with four texts slot 3 is left for the player.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class LeaderboardManager : MonoBehaviour
{
    // Message String for debugging
    string DebugMessage;
    public Text messageLog;


    public Text[] leaderboardRanks;
    public Text[] leaderboardNames;
    public Text[] leaderboardScores;

    public Color[] buttonStatesColors;
    public GameObject[] lbButtons;
    /// <summary>
    /// Image of the currently highlighted time-span button; it is null until the first SelectButton
    /// call.
    /// </summary>
    UnityEngine.UI.Image buttonImageSelected;

    List<int> rankList = new List<int>();
    List<string> nameIDList = new List<string>();
    List<string> nameList = new List<string>();
    List<string> scoreList = new List<string>();
    /// <summary>
    /// The local player's score from the last load, used as a fallback when the player is not in
    /// the returned list.
    /// </summary>
    IScore playerScore;
    public string leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_1";

    [SerializeField]
    private UnityEngine.UI.Image allTimeButtonImage;
    [SerializeField]
    private UnityEngine.UI.Image weekButtonImage;
    [SerializeField]
    private UnityEngine.UI.Image todayButtonImage;

    [SerializeField]
    private GameObject leaderboardPathForAmazon;

    private void Awake()
    {
        leaderboardPathForAmazon.SetActive(false);
    }
    void Start()
    {
    }

    private void OnEnable()
    {
        // Highlights All Time on each enable but loads nothing; loading waits for a Show method.
        SelectButton(LeaderboardTimeSpan.AllTime);
    }

    public void ShowAllTimeResults()
    {
        SelectButton(LeaderboardTimeSpan.AllTime);
        LoadScores(LeaderboardTimeSpan.AllTime);
    }

    public void ShowWeekResults()
    {
        SelectButton(LeaderboardTimeSpan.Weekly);
        LoadScores(LeaderboardTimeSpan.Weekly);
    }

    public void ShowTodayResults()
    {
        SelectButton(LeaderboardTimeSpan.Daily);
        LoadScores(LeaderboardTimeSpan.Daily);
    }

    /// <summary>
    /// Sets the previous button back to colour 1 and paints the new one colour 0, so at most one
    /// button is highlighted; needs at least two colours.
    /// </summary>
    private void SelectButton(LeaderboardTimeSpan timeScope)
    {
        if (buttonImageSelected)
        {
            buttonImageSelected.color = buttonStatesColors[1];
        }
        switch (timeScope)
        {
            case LeaderboardTimeSpan.AllTime:
                buttonImageSelected = allTimeButtonImage;
                break;
            case LeaderboardTimeSpan.Weekly:
                buttonImageSelected = weekButtonImage;
                break;
            case LeaderboardTimeSpan.Daily:
                buttonImageSelected = todayButtonImage;
                break;
        }
        buttonImageSelected.color = buttonStatesColors[0];
    }

    public void LogIn()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                }
            });
        }
    }

    /// <summary>
    /// Opens the generic leaderboard UI and then the Play Games UI for leaderboardID; the cast
    /// throws when the active platform is not Play Games.
    /// </summary>
    public void OnShowLeaderBoard()
    {
        Social.ShowLeaderboardUI(); //For iOS
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboardID);
    }
    public void AddScore(int score, string Leaderboard)
    {
        // Reports only for a signed-in user; the success flag is not acted on.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, Leaderboard, (bool success) =>
            {
                if (success)
                {
                }
            });
        }
    }

    void Logout()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    public void LoadScores(LeaderboardTimeSpan TimeSpan = LeaderboardTimeSpan.AllTime)
    {
        if (PlayGamesPlatform.Instance == null)
        {
            return;
        }

        PlayGamesPlatform.Instance.LoadScores(
            leaderboardID,
            LeaderboardStart.TopScores,
            25,
            LeaderboardCollection.Public,
            TimeSpan,
            (data) =>
            {
                // PlayerScore is kept for LocalUserRankMatch's fallback before the lists are
                // refilled.
                playerScore = data.PlayerScore;
                rankList.Clear();
                nameList.Clear();
                nameIDList.Clear();
                scoreList.Clear();
                foreach (var score in data.Scores)
                {
                    rankList.Add(score.rank);
                    nameIDList.Add(score.userID);
                    scoreList.Add(score.formattedValue);
                    PrintScore(score);

                }
                OpenLeaderboard();

            });
    }

    public void ClearLeaderboard()
    {
        // Blanks only the first four slots, so each array needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            leaderboardRanks[i].text = string.Empty;
            leaderboardNames[i].text = string.Empty;
            leaderboardScores[i].text = string.Empty;
        }
    }

    private void OpenLeaderboard()
    {
        for (int i = 0; i < leaderboardRanks.Length; i++)
        {
            leaderboardRanks[i].text = string.Empty;
            leaderboardNames[i].text = string.Empty;
            leaderboardScores[i].text = string.Empty;
        }
        leaderboardNames[0].text = "No data";
        // The last slot is left for the local player: with 4 texts and 25 scores, rows 0 to 2
        // receive entries 0 to 2.
        int listMinCount = Mathf.Min(leaderboardRanks.Length - 1, rankList.Count);
        for (int i = 0; i < listMinCount; i++)
        {
            if (leaderboardRanks[i])
            {
                leaderboardRanks[i].text = rankList[i].ToString() + "°";
                leaderboardScores[i].text = scoreList[i];
            }
        }
        LoadUsers(nameIDList.ToArray());
    }

    private void LoadUsers(string[] userIDs)
    {
        
        if (Social.localUser.authenticated)
        {
            Social.LoadUsers(userIDs, UsersLoaded);
        }
    }

    /// <summary>
    /// Keeps names in nameIDList order, using an empty name for unmatched IDs, and writes only as
    /// many as fit above the last slot.
    /// </summary>
    void UsersLoaded(IUserProfile[] profiles)
    {
        nameList.Clear();
        foreach (var id in nameIDList)
        {
            IUserProfile p = System.Array.Find(profiles, u => u.id == id);
            nameList.Add(p != null ? p.userName : string.Empty);
        }
        int listMinCount = Mathf.Min(leaderboardNames.Length - 1, nameList.Count);

        for (int j = 0; j < listMinCount; j++)
        {
            leaderboardNames[j].text = nameList[j];

        }
        LocalUserRankMatch();
    }

    /// <summary>
    /// Writes the local player into slot 3 from the list when their ID was returned. Otherwise it
    /// uses PlayerScore's rank, the Play Games display name and entry 4 of the point system's
    /// Scores, or "No data" when that controller is absent.
    /// </summary>
    void LocalUserRankMatch()
    {
        for (int i = 0; i < nameList.Count; i++)
        {
            if (Social.localUser.id == nameIDList[i])
            {
                leaderboardRanks[3].text = rankList[i].ToString() + "°";
                leaderboardNames[3].text = nameList[i];
                leaderboardScores[3].text = scoreList[i];
                return;
            }
        }
        UIPoitSystemController uiPointSystemController = Locator.Get<UIPoitSystemController>();
        leaderboardRanks[3].text = playerScore != null ? playerScore.rank.ToString() + "°" : string.Empty;
        leaderboardNames[3].text = PlayGamesPlatform.Instance.GetUserDisplayName();
        leaderboardScores[3].text = uiPointSystemController != null ? uiPointSystemController.Scores[4].ToString() : "No data";
    }

    void PrintScore(IScore score)
    {
    }
}
