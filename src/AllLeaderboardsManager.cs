/*
 * Drives a six-level leaderboard screen built on Google Play Games, along with a cube balance and
 * a rewarded-ad button. Level, time-span and login buttons reach OnClick, which changes
 * leaderboardID or the time span and calls OnLoadScores. That callback fills parallel rank,
 * user-id and score lists, and openLeaderboard runs a second later to fill the grid rows and
 * request player names. Names arrive in OnLeaderboardUsersLoaded, which then highlights the local
 * player's row. Grid children and the three text arrays share indexes, so row i shows list entry
 * i.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
public class AllLeaderboardsManager : MonoBehaviour, IPopup, AdStatusCallback
{
    /// <summary>
    /// Number of cubes added to BlockCurrency each time GiveReward runs.
    /// </summary>
    [SerializeField]
    private int rewaredCubes;
    /// <summary>
    /// Assigned in Start, so it stays null until this object has started once.
    /// </summary>
    public static AllLeaderboardsManager instance;//Get a reference to this script
    [SerializeField]
    private Text cubesLabel;


    [SerializeField]
    private Text messageLog;
    [SerializeField]
    private UIButton weaponUpgradesButton;
    [SerializeField]
    private UIButton plusCubesButtons;
    private string myScores;
    /// <summary>
    /// These rank, name and score arrays are refilled from the grid rows in SetUITextReferences, so
    /// index i always belongs to grid child i.
    /// </summary>
    [SerializeField]
    private Text[] leaderboardRanks;
    [SerializeField]
    private Text[] leaderboardNames;
    [SerializeField]
    private Text[] leaderboardScores;

    [SerializeField]
    private Transform grid;

    /// <summary>
    /// Time span sent with every score request; the time-span buttons change it, while switching
    /// level keeps it.
    /// </summary>
    private LeaderboardTimeSpan ldType = LeaderboardTimeSpan.Daily;
    private string currentMode = "AllTime";
    /// <summary>
    /// One-based level of the leaderboard on screen, from 1 to 6; pageChange steps it forward and
    /// wraps from 6 back to 1.
    /// </summary>
    private int currentLevel = 1;
    [SerializeField]
    private Text info;
    [SerializeField]
    private GameObject[] rowsPrefabs;
    [SerializeField]
    public string leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_1";

    /// <summary>
    /// The four lists run in parallel: entry i of each describes the same score, in the order the
    /// service returned it.
    /// </summary>
    private List<int> rankList = new List<int>();
    private List<string> nameIDList = new List<string>();
    private List<string> nameList = new List<string>();
    private List<string> scoreList = new List<string>();

    [SerializeField]
    private GameObject[] buttonSelected;
    /// <summary>
    /// Time-span highlights, by index: 0 Today, 1 Week, 2 AllTime, matching the setButtonSelected
    /// calls in OnClick.
    /// </summary>
    [SerializeField]
    private GameObject[] buttonModeSelected;
    [SerializeField]
    private GameObject noInternetPopUp;
    /// <summary>
    /// One flag per level, with exactly one set by SelectPageOnlyOnce, so clicking the level
    /// already shown does nothing.
    /// </summary>
    private bool[] selectedLevels;
    private IronSourceAdManager adManager;
    void Start()
    {
        adManager = FindObjectOfType<IronSourceAdManager>();
        selectedLevels = new bool[6];
        // Level 1 starts as the shown page, so a click on Lvl1Btn is ignored until another level
        // has been chosen.
        selectedLevels[0] = true;
        instance = this;
        // The row text references must be gathered before clearLeaderboard indexes the arrays.
        SetUITextReferences();
        InicializeLeaderboardFields();
        UpdateCubes();
    }
    private void OnEnable()
    {
        BackButton.AddPopup(this);
        // Unity runs OnEnable before Start on first activation, so this request can go out before
        // the row texts are gathered; the grid is written only later, by the delayed
        // openLeaderboard.
        OnLoadScores(ldType);
        // Handlers are added here and removed in OnDisable, so hiding and reshowing the screen
        // does not stack duplicates.
        weaponUpgradesButton.up += LoadWeaponUpgrade;
        plusCubesButtons.up += ShowAd;
    }
    private void OnDisable()
    {
        weaponUpgradesButton.up -= LoadWeaponUpgrade;
        plusCubesButtons.up -= ShowAd;
        BackButton.RemovePopup(this);
    }
    /// <summary>
    /// Appends progress to messageLog; only a fresh successful sign-in starts firstLeaderboardData,
    /// and a user who is already signed in gets no reload here.
    /// </summary>
    public void LogIn()
    {
        messageLog.text += "Checking if user is logged...\n";
        if (!Social.localUser.authenticated)
        {
            messageLog.text += "Logging in..\n";
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    messageLog.text += "Login Sucess\n";
                    StartCoroutine(firstLeaderboardData());
                }
                else
                {
                    messageLog.text += "Login failed\n";
                }
            });
        }
        else
        {
            messageLog.text += "Already Logged In\n";
        }
    }
    void OnLogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
        messageLog.text += "Log Out";
    }
    void InicializeLeaderboardFields()
    {
        clearLeaderboard();
    }
    /// <summary>
    /// Expects each grid child to hold the rank text under child 0's first child, the name at child
    /// 1 and the score at child 2, and expects the arrays to be at least as long as the grid's
    /// child count.
    /// </summary>
    private void SetUITextReferences()
    {
        int counter = 0;
        foreach (Transform row in grid)
        {
            leaderboardRanks[counter] = row.GetChild(0).GetChild(0).GetComponent<Text>();
            leaderboardNames[counter] = row.GetChild(1).GetComponent<Text>();
            leaderboardScores[counter] = row.GetChild(2).GetComponent<Text>();
            counter++;
        }
    }
    /// <summary>
    /// Dispatches on the GameObject name, so renaming a button in the scene silently disconnects
    /// it. Level cases mark the page, clear the rows, switch leaderboardID and reload with the
    /// current span; time-span cases reload the current level. Every path ends by refreshing the
    /// info text.
    /// </summary>
    public void OnClick(GameObject button)
    {
        string buttonName = button.name;
        switch (buttonName)
        {
            case "Lvl1Btn":
                if (!selectedLevels[0])
                {
                    SelectPageOnlyOnce(1);
                    clearLeaderboard();
                    leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_1";

                    OnLoadScores(ldType);
                    messageLog.text += "Getting leaderboard Level1...\n";
                    currentLevel = 1;
                    setButtonSelected(0, 0);
                }
                break;
            case "Lvl2Btn":
                if (!selectedLevels[1])
                {
                    SelectPageOnlyOnce(2);
                    clearLeaderboard();
                    leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_2";

                    OnLoadScores(ldType);
                    messageLog.text += "Getting leaderboard Level2...\n";
                    currentLevel = 2;
                    setButtonSelected(0, 1);
                }
                break;
            case "Lvl3Btn":
                if (!selectedLevels[2])
                {
                    SelectPageOnlyOnce(3);
                    clearLeaderboard();
                    leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_3";
                    OnLoadScores(ldType);
                    messageLog.text += "Getting leaderboard Level3...\n";
                    currentLevel = 3;
                    setButtonSelected(0, 2);
                }
                break;
            case "Lvl4Btn":
                if (!selectedLevels[3])
                {
                    SelectPageOnlyOnce(4);
                    clearLeaderboard();
                    leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_4";
                    OnLoadScores(ldType);
                    messageLog.text += "Getting leaderboard Level4...\n";
                    currentLevel = 4;
                    setButtonSelected(0, 3);
                }
                break;
            case "Lvl5Btn":
                if (!selectedLevels[4])
                {
                    SelectPageOnlyOnce(5);
                    clearLeaderboard();
                    leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_5";
                    OnLoadScores(ldType);
                    messageLog.text += "Getting leaderboard Level5...\n";
                    currentLevel = 5;
                    setButtonSelected(0, 4);
                }
                break;
            case "Lvl6Btn":
                if (!selectedLevels[5])
                {
                    SelectPageOnlyOnce(6);
                    clearLeaderboard();
                    leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_6";
                    OnLoadScores(ldType);
                    messageLog.text += "Getting leaderboard Level6...\n";
                    currentLevel = 6;
                    setButtonSelected(0, 5);
                }
                break;
            // Time-span buttons have no guard, so repeated clicks reload each time.
            case "LdrBrdAllTimeBtn":
                ldType = LeaderboardTimeSpan.AllTime;
                OnLoadScores(ldType);
                currentMode = "AllTime";
                setButtonSelected(1, 2);
                break;
            case "LdrBrdWeekBtn":
                ldType = LeaderboardTimeSpan.Weekly;
                OnLoadScores(ldType);
                currentMode = "Week";
                setButtonSelected(1, 1);
                break;
            case "LdrBrdTodayBtn":
                ldType = LeaderboardTimeSpan.Daily;
                OnLoadScores(ldType);
                currentMode = "Today";
                setButtonSelected(1, 0);
                break;
            case "ButtonLogIn":
                this.LogIn();
                break;
            case "ButtonLogOut":
                this.OnLogOut();
                break;
            // This name takes no action; paging happens through pageChange.
            case "LdrBrdPageChangeBtn":
                break;
        }
        SetInfoText(currentLevel, currentMode);
    }
    /// <summary>
    /// Closing through the popup interface only deactivates the object; OnDisable then detaches the
    /// button handlers and deregisters from BackButton.
    /// </summary>
    public void RemovePopup()
    {
        CloseAllLeaderboard();
    }
    private void UpdateCubes()
    {
        cubesLabel.text = "x " + BlockCurrency.Balance;
    }
    private void LoadWeaponUpgrade()
    {
        SceneManagement.Load("WeaponUpgrade");
        UIManager uIManager = Locator.Get<UIManager>();
        uIManager.gameObject.SetActive(false);
    }
    /// <summary>
    /// Both handlers are attached before ShowAd, so whichever outcome fires is caught; each handler
    /// detaches the pair, so a single outcome ends the subscription.
    /// </summary>
    private void ShowAd()
    {
        LoadCascadeSettings.instance.RewardDelegateEvent += GiveReward;
        LoadCascadeSettings.instance.NoInternetEvent += NoInternetPanel;
        LoadCascadeSettings.instance.ShowAd(true);
    }
    /// <summary>
    /// Credits rewaredCubes and then refreshes the label, so the shown balance matches
    /// BlockCurrency.
    /// </summary>
    private void GiveReward()
    {
        if (LoadCascadeSettings.instance != null)
        {
            LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
        }
        BlockCurrency.Add(rewaredCubes);
        UpdateCubes();
    }
    private void NoInternetPanel()
    {
        if (LoadCascadeSettings.instance != null)
        {
            LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
        }
        noInternetPopUp.SetActive(true);
    }
    public void OpenAllLeaderboard()
    {
        gameObject.SetActive(true);
        OnLoadScores(ldType);
    }
    public void CloseAllLeaderboard()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Advances to the next level and wraps after 6. The old currentLevel serves as the zero-based
    /// toggle index of the next level before it is incremented. For example, from level 2 it loads
    /// the level 3 ID, selects toggle 2 and sets currentLevel to 3; from level 6 it returns to
    /// level 1 and toggle 0.
    /// </summary>
    public void pageChange()
    {
        //Prepare UI to predownload level
        clearLeaderboard();
        if (currentLevel < 6)
        {
            switch (currentLevel)
            {
                case 1:
                    SelectPageOnlyOnce(2);
                    leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_2";
                    break;
                case 2:
                    SelectPageOnlyOnce(3);
                    leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_3";
                    break;
                case 3:
                    SelectPageOnlyOnce(4);
                    leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_4";
                    break;
                case 4:
                    SelectPageOnlyOnce(5);
                    leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_5";
                    break;
                case 5:
                    SelectPageOnlyOnce(6);
                    leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_6";
                    break;
            }
            // The request is asynchronous, so the new rows appear after the callback plus
            // openLeaderboard's one-second delay.
            OnLoadScores(ldType);
            setButtonSelected(0, currentLevel);
            currentLevel++;
        }
        else
        {
            leaderboardID = "YOUR_LEADERBOARD_ID_LEVEL_1";
            OnLoadScores(ldType);
            setButtonSelected(0, 0);
            currentLevel = 1;
            SelectPageOnlyOnce(1);
        }
        SetInfoText(currentLevel, currentMode);
    }
    public void AnalyticsForLeaderboard()
    {
        Debug.Log("Analytics");
        Analytics.CustomEvent("SixLevelsLeaderboard", new Dictionary<string, object>
        {

        });
    }
    /// <summary>
    /// Sets only the flag at index parameter minus one; a value outside 1 to 6 clears every flag,
    /// so no level guard blocks the next click.
    /// </summary>
    private void SelectPageOnlyOnce(int currentLevel)
    {
        for (int i = 0; i < selectedLevels.Length; i++)
        {
            if (i == currentLevel - 1)
            {
                selectedLevels[i] = true;
            }
            else
            {
                selectedLevels[i] = false;
            }
        }
    }
    /// <summary>
    /// Group 0 turns every level Toggle off and then one on; group 1 deactivates every mode
    /// highlight and then activates one. Any other group changes nothing, and an index past the
    /// array end throws.
    /// </summary>
    private void setButtonSelected(int group, int button)
    {
        if (group == 0)
        {
            for (int i = 0; i < buttonSelected.Length; i++)
            {
                buttonSelected[i].GetComponent<Toggle>().isOn = false;
            }

            buttonSelected[button].GetComponent<Toggle>().isOn = true;
        }
        else if (group == 1)
        {
            for (int i = 0; i < buttonModeSelected.Length; i++)
            {
                buttonModeSelected[i].SetActive(false);
            }

            buttonModeSelected[button].SetActive(true);

        }
    }
    /// <summary>
    /// Shows only the level number, for example "Level 3"; the mode argument is not displayed.
    /// </summary>
    private void SetInfoText(int level, string mode)
    {
        info.text = "Level " + level;
    }

    /// <summary>
    /// Returns without a request when no Play Games instance exists; otherwise asks for the top 25
    /// public scores of leaderboardID for the given span.
    /// </summary>
    void OnLoadScores(LeaderboardTimeSpan timeSpan = LeaderboardTimeSpan.Daily)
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
           timeSpan,
           (data) =>
           {
               // All four lists are cleared together so entries from the previous leaderboard
               // cannot mix with the new ranks; nameList is refilled once the profiles load.
               rankList.Clear();
               nameList.Clear();
               nameIDList.Clear();
               scoreList.Clear();
               foreach (var score in data.Scores)
               {
                   rankList.Add(score.rank);
                   nameIDList.Add(score.userID);
                   scoreList.Add(score.formattedValue);
               }
               // Invoke finds the method by its string name after one second, so renaming
               // openLeaderboard breaks this with no compile error.
               Invoke("openLeaderboard", 1);

           });
    }
    /// <summary>
    /// Blanks the first 100 entries of each text array, so each array must hold at least 100, and
    /// then hides every grid row.
    /// </summary>
    private void clearLeaderboard()
    {
        for (int i = 0; i < 100; i++)
        {
            leaderboardRanks[i].text = string.Empty;
            leaderboardNames[i].text = string.Empty;
            leaderboardScores[i].text = string.Empty;
        }
        foreach (Transform child in grid)
        {
            child.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Row 0 is always shown and reads "No data" until a name arrives, so an empty result still
    /// leaves a placeholder. Rows below rankList.Count show the rank with a degree sign (rank 3
    /// shows "3°") and the formatted score.
    /// </summary>
    private void openLeaderboard()
    {
        for (int i = 0; i < leaderboardRanks.Length; i++)
        {
            leaderboardRanks[i].text = string.Empty;
            leaderboardNames[i].text = string.Empty;
            leaderboardScores[i].text = string.Empty;
        }
        grid.GetChild(0).gameObject.SetActive(true);
        leaderboardNames[0].text = "No data";
        for (int i = 0; i < rankList.Count; i++)
        {
            messageLog.text += "LeaderbardRank: " + leaderboardRanks[i];
            // Unity's object truth test skips entries whose Text is missing or destroyed.
            if (leaderboardRanks[i])
            {
                grid.GetChild(i).gameObject.SetActive(true);
                leaderboardRanks[i].text = rankList[i].ToString() + "°";
                leaderboardScores[i].text = scoreList[i];
                messageLog.text += "LeaderbardRowUpdated: " + i;
            }
        }
        LoadLeaderboardUsers(nameIDList.ToArray());
    }
    /// <summary>
    /// Profiles are requested only for a signed-in user; otherwise names stay blank and the
    /// local-player highlight never runs.
    /// </summary>
    private void LoadLeaderboardUsers(string[] userIDs)
    {
        messageLog.text += "There was " + userIDs.Length + " user ids \n";
        if (Social.localUser.authenticated)
        {
            Social.LoadUsers(userIDs, OnLeaderboardUsersLoaded);
        }
    }
    /// <summary>
    /// Builds nameList in nameIDList order, with an empty name for any ID that has no matching
    /// profile, so name i stays aligned with rank i even when fewer profiles come back.
    /// </summary>
    void OnLeaderboardUsersLoaded(IUserProfile[] profiles)
    {
        messageLog.text += "There was " + profiles.Length + " profiles loaded \n";
        nameList.Clear();
        foreach (var id in nameIDList)
        {
            IUserProfile p = System.Array.Find(profiles, u => u.id == id);
            nameList.Add(p != null ? p.userName : string.Empty);
            messageLog.text += "PROFILE NAME = " + nameList[nameList.Count - 1] + " \n";
        }
        for (int i = 0; i < rankList.Count; i++)
        {
            leaderboardNames[i].text = nameList[i];

        }
        OnLeaderboardLocalUserRankMatch();
    }

    /// <summary>
    /// Hides the overlay at child 3 of the first 100 grid rows, which needs at least 100 rows, and
    /// then fills the overlay of any row whose ID equals the local user's. For example, a local
    /// player at index 4 with rank 5 sees row 4's overlay show "5°".
    /// </summary>
    void OnLeaderboardLocalUserRankMatch()
    {
        messageLog.text += "Local User ID: " + Social.localUser.id;
        for (int i = 0; i < 100; i++)
        {
            messageLog.text += "clearing to standard record UI, index: " + i;
            grid.GetChild(i).GetChild(3).gameObject.SetActive(false);
        }
        for (int i = 0; i < nameIDList.Count; i++)
        {
            messageLog.text += "\nUser ID: " + nameIDList[i];
            if (Social.localUser.id == nameIDList[i])
            {
                messageLog.text += "\nLocal User Rank Found" + i;
                if (i < 100)
                {
                    grid.GetChild(i).GetChild(3).gameObject.SetActive(true);
                    grid.GetChild(i).GetChild(3).GetChild(0).GetChild(0).GetComponent<Text>().text = rankList[i].ToString() + "°";
                    grid.GetChild(i).GetChild(3).GetChild(1).GetComponent<Text>().text = nameList[i];
                    grid.GetChild(i).GetChild(3).GetChild(2).GetComponent<Text>().text = scoreList[i];
                }
            }
            else
            {
                messageLog.text += "\nLocal User Rank Not Found";
            }
        }
    }
    /// <summary>
    /// Waits two seconds after sign-in and then loads the Daily span, whatever ldType holds.
    /// </summary>
    IEnumerator firstLeaderboardData()
    {
        yield return new WaitForSeconds(2f);
        OnLoadScores(LeaderboardTimeSpan.Daily);
    }

    /// <summary>
    /// Left empty; this class receives ad rewards through the LoadCascadeSettings events attached
    /// in ShowAd.
    /// </summary>
    public void onVideoAdWatched(VideoResult result)
    {
    }

    public void onVideoFailed()
    {
    }
}
