/*
 * Exercises the leaderboard screens against a Play Games platform replaced by the Rivals subclass,
 * whose Post adds scores for other players. SignIn installs that platform through its static
 * instance field, builds the locator, ping and launch controller, and logs in. The builders then
 * create the result panel, the level map or the six-level popup, setting their fields through
 * EngineHost.Serialize. Tests report scores, open a view, advance engine time so loads finish, and
 * read the text cells back, including the separate row kept for the signed-in player.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests : EngineTest
{
    /// <summary>
    /// Makes n new objects named name plus their index, each with one T component, in index order.
    /// </summary>
    static T[] Many<T>(int n, string name) where T : Component
    {
        var items = new T[n];
        for (int i = 0; i < n; i++) items[i] = new GameObject(name + i).AddComponent<T>();
        return items;
    }

    /// <summary>Play Games with other players on its boards; only the signed-in player's profile loads.</summary>
    class Rivals : PlayGamesPlatform
    {
        /// <summary>
        /// Writes straight into the platform's score list, so the score appears on later loads
        /// under the given player string, whose profile the tests expect to stay unnamed.
        /// </summary>
        public void Post(string board, long value, string player) { m_Scores.Add(new UnityEngine.SocialPlatforms.Impl.Score(board, value, player, DateTime.Now, 0)); }
    }

    static LaunchController SignIn()
    {
        // The base test constructor clears this field for every test. Setting it here makes
        // PlayGamesPlatform.Instance the Rivals object, which the tests later cast back to post
        // rival scores.
        typeof(PlayGamesPlatform).GetField("s_Instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, new Rivals());
        new GameObject("Locator").AddComponent<Locator>();
        Create<InternetPing>("InternetPing", c => c.m_PingAddress = SettingsServer.Down);
        LaunchController launch = Create<LaunchController>("LaunchController");
        launch.GooglePlayLogIn();
        return launch;
    }

    /// <summary>The result screen's leaderboard panel: four rows, the last one for the player.</summary>
    static LeaderboardManager ResultLeaderboard(string board)
    {
        // Rows 0 to 2 show the board and row 3 is the player's own. The three buttons are
        // all-time, week and today, colored from buttonStatesColors: yellow for the chosen view
        // and white otherwise, as the test later asserts.
        Text[] ranks = Many<Text>(4, "Rank"), names = Many<Text>(4, "Name"), scores = Many<Text>(4, "Score");
        Image[] buttons = Many<Image>(3, "Button");
        return Create<LeaderboardManager>("Leaderboard", c =>
        {
            c.leaderboardID = board;
            c.leaderboardRanks = ranks;
            c.leaderboardNames = names;
            c.leaderboardScores = scores;
            c.buttonStatesColors = new[] { Color.yellow, Color.white };
            EngineHost.Serialize(c, "allTimeButtonImage", buttons[0]);
            EngineHost.Serialize(c, "weekButtonImage", buttons[1]);
            EngineHost.Serialize(c, "todayButtonImage", buttons[2]);
            EngineHost.Serialize(c, "leaderboardPathForAmazon", new GameObject("Amazon"));
        });
    }

    // Sign in, report a score, load it back ranked in each view, show the player's rank.
    [Fact]
    public void ReportedScoreIsLoadedBackRankedWithThePlayersRow()
    {
        LaunchController launch = SignIn();
        Assert.True(Social.localUser.authenticated);
        LeaderboardManager board = ResultLeaderboard("LEADERBOARD_ID_LEVEL_2");
        board.ShowAllTimeResults();   // no score yet: the player's row has his name and no rank
        Assert.Equal(new[] { "", Social.localUser.userName }, new[] { board.leaderboardRanks[3].text, board.leaderboardNames[3].text });

        board.AddScore(900, "LEADERBOARD_ID_LEVEL_2");
        board.AddScore(1500, "LEADERBOARD_ID_LEVEL_2");
        // Every view must show the same result: two reports from one player leave a single entry,
        // the better 1500, ranked first, with the next row empty.
        foreach (Action view in new Action[] { board.ShowTodayResults, board.ShowWeekResults, board.ShowAllTimeResults })
        {
            // Clearing first makes each view fill the rows again, so text left over from the
            // previous view cannot pass the checks.
            board.ClearLeaderboard();
            view();
            Assert.Equal("1°", board.leaderboardRanks[0].text);
            Assert.Equal("1500", board.leaderboardScores[0].text);
            Assert.Equal(Social.localUser.userName, board.leaderboardNames[0].text);
            Assert.Equal("", board.leaderboardRanks[1].text);
            Assert.Equal("1°", board.leaderboardRanks[3].text);
            Assert.Equal(PlayGamesPlatform.Instance.GetUserDisplayName(), board.leaderboardNames[3].text);
        }
        // The all-time view ran last, so only its button carries the selected color.
        Assert.Equal(Color.yellow, Get<Image>(board, "allTimeButtonImage").color);
        Assert.Equal(Color.white, Get<Image>(board, "todayButtonImage").color);

        launch.GooglePlayLogout();
        Assert.False(Social.localUser.authenticated);
        // Reported while logged out, 5000 must not reach the board: after logging back in, the
        // best score is still 1500.
        board.AddScore(5000, "LEADERBOARD_ID_LEVEL_2");
        launch.GooglePlayLogIn();
        board.ShowAllTimeResults();
        Assert.Equal("1500", board.leaderboardScores[0].text);

        ((Rivals)PlayGamesPlatform.Instance).Post("LEADERBOARD_ID_LEVEL_2", 2000, "rival");   // a player whose profile does not load
        board.ShowAllTimeResults();
        // The rival's 2000 now leads with an empty name, pushing the player to the second row and
        // to rank 2° in the player's own row.
        Assert.Equal(new[] { "2000", "", "1500", Social.localUser.userName, "2°" },
            new[] { board.leaderboardScores[0].text, board.leaderboardNames[0].text, board.leaderboardScores[1].text, board.leaderboardNames[1].text, board.leaderboardRanks[3].text });
        Assert.Empty(EngineHost.Exceptions);
    }

    // The level map, opened from the menu, signs in through LeaderboardUserDataManager and shows the player's rank per level.
    [Fact]
    public void LevelMapShowsThePlayersRanks()
    {
        Text[] uiScores = null, uiRanks = null;
        Image[] trophies = null;
        GameObject[] medals = null;
        // The callback runs as scenes load and builds the six-level UI only for LevelSelect; the
        // arrays are captured here so the assertions can read what the level map wrote.
        EngineHost.SceneContent = scene =>
        {
            if (scene != "LevelSelect") return;
            uiScores = Many<Text>(6, "UIScore");
            uiRanks = Many<Text>(6, "UIRank");
            trophies = Many<Image>(6, "Trophy");
            medals = Array.ConvertAll(Many<Transform>(6, "Medal"), t => t.gameObject);
            // Trophies start hidden, so an active trophy later shows that the map turned it on.
            Array.ForEach(trophies, t => t.gameObject.SetActive(false));
            // The 5-second refresh set here is shorter than the 5.1 seconds the second visit runs,
            // so a refresh is due before the ranks are read.
            var data = Create<LeaderboardUserDataManager>("LeaderboardData", c => EngineHost.Serialize(c, "timeToRefresh", 5f));
            Create<NewLevelSelectManager>("LevelSelectManager", c =>
            {
                var fields = new (string, object)[]
                {
                    ("leaderboardData", data), ("UIScores", uiScores), ("UIRanks", uiRanks), ("rankTrophyImgs", trophies), ("standardMedal", medals),
                    ("sceneLight", new GameObject("Light").AddComponent<Light>()), ("layerMasks", new LayerMask[7]),
                    ("levelsInScene", Many<LevelSelected>(6, "Level")), ("unlockedAnimations", Array.ConvertAll(Many<Transform>(6, "Unlocked"), t => t.gameObject)),
                    ("starsSprites", new Sprite[2]), ("difficultyButtons", Array.ConvertAll(Many<Image>(3, "Difficulty"), i => i.gameObject)),
                    ("earnedCubes", new GameObject("Cubes").AddComponent<Text>()),
                };
                foreach (var (name, value) in fields) EngineHost.Serialize(c, name, value);
                for (int level = 1; level <= 6; level++) EngineHost.Serialize(c, "starsLevel" + level, Many<Image>(3, "Star"));
            });
        };
        RootUi ui = RootUi.StartGame();
        ui.Tap("menu/main_button_panel/play_button");
        EngineHost.Run(0.1f);

        Assert.True(Social.localUser.authenticated);
        Assert.All(uiRanks, t => Assert.Equal("", t.text));   // no score posted on any level yet
        Assert.All(uiScores, t => Assert.Equal("", t.text));
        Assert.Empty(EngineHost.Exceptions);

        LeaderboardManager board = ResultLeaderboard("LEADERBOARD_ID_LEVEL_1");
        board.AddScore(1500, "LEADERBOARD_ID_LEVEL_1");
        board.AddScore(400, "LEADERBOARD_ID_LEVEL_2");
        LoadScene("Menu");
        ui.Tap("menu/main_button_panel/play_button");
        EngineHost.Run(5.1f);
        // The map writes ranks without the degree sign used on the result panel; level 3 has no
        // score, so its rank stays empty.
        Assert.Equal(new[] { "1", "1500", "1", "400", "" }, new[] { uiRanks[0].text, uiScores[0].text, uiRanks[1].text, uiScores[1].text, uiRanks[2].text });
        Assert.True(trophies[0].gameObject.activeSelf && !medals[0].activeSelf);
        Assert.False(trophies[2].gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    static GameObject Node(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>The six-level leaderboard popup: a grid of 100 rows (rank, name, score, the player's own row).</summary>
    internal static AllLeaderboardsManager AllLeaderboards(out Transform grid, Action<AllLeaderboardsManager> more = null)
    {
        // Child order inside each row matters: 0 is the rank background holding the rank text, 1
        // the name, 2 the score, and 3 the player's own row with the same layout. The test's Cell
        // paths index by these positions.
        Transform rows = new GameObject("Grid").transform;
        for (int i = 0; i < 100; i++)
        {
            Transform row = Node("Row" + i, rows).transform;
            Node("Text", Node("RankBg", row).transform).AddComponent<Text>();
            Node("Name", row).AddComponent<Text>();
            Node("Score", row).AddComponent<Text>();
            Transform own = Node("Player", row).transform;
            Node("Text", Node("RankBg", own).transform).AddComponent<Text>();
            Node("Name", own).AddComponent<Text>();
            Node("Score", own).AddComponent<Text>();
        }
        grid = rows;
        return Create<AllLeaderboardsManager>("AllLeaderboards", c =>
        {
            // The three Text arrays go in with 100 empty slots; the checks read the grid's
            // children, not these arrays.
            foreach (string f in new[] { "leaderboardRanks", "leaderboardNames", "leaderboardScores" }) EngineHost.Serialize(c, f, new Text[100]);
            foreach (string f in new[] { "cubesLabel", "messageLog", "info" }) EngineHost.Serialize(c, f, new GameObject(f).AddComponent<Text>());
            EngineHost.Serialize(c, "weaponUpgradesButton", new GameObject("Upgrades").AddComponent<UIButton>());
            EngineHost.Serialize(c, "plusCubesButtons", new GameObject("PlusCubes").AddComponent<UIButton>());
            EngineHost.Serialize(c, "grid", rows);
            EngineHost.Serialize(c, "buttonSelected", Array.ConvertAll(Many<Toggle>(6, "Lvl"), t => t.gameObject));
            EngineHost.Serialize(c, "buttonModeSelected", Array.ConvertAll(Many<Transform>(3, "Mode"), t => t.gameObject));
            // more runs inside the same setup callback, so a caller can add or override fields
            // before the manager starts.
            if (more != null) more(c);
        });
    }

    [Fact]
    public void AllLeaderboardsPopupRanksEachLevelAndMarksThePlayer()
    {
        SignIn();
        // Scores go straight through Social to two of the ids the popup reads; level 2 gets none.
        Social.ReportScore(800, "YOUR_LEADERBOARD_ID_LEVEL_1", null);
        Social.ReportScore(450, "YOUR_LEADERBOARD_ID_LEVEL_3", null);
        AllLeaderboardsManager popup = AllLeaderboards(out Transform grid);
        // 1.1 seconds of engine time lets the popup's load finish before the cells are read.
        EngineHost.Run(1.1f);

        Text Cell(int row, params int[] path)
        {
            Transform t = grid.GetChild(row);
            foreach (int i in path) t = t.GetChild(i);
            return t.GetComponent<Text>();
        }
        Assert.Equal("1°", Cell(0, 0, 0).text);
        Assert.Equal("800", Cell(0, 2).text);
        Assert.Equal(Social.localUser.userName, Cell(0, 1).text);
        Assert.True(grid.GetChild(0).GetChild(3).gameObject.activeSelf);
        Assert.Equal("1°", Cell(0, 3, 0, 0).text);
        Assert.False(grid.GetChild(1).gameObject.activeSelf);

        popup.OnClick(new GameObject("Lvl3Btn"));
        // Choosing level 3 and the all-time view reloads the grid; the info label and the third
        // level toggle follow that choice.
        popup.OnClick(new GameObject("LdrBrdAllTimeBtn"));
        EngineHost.Run(1.1f);
        Assert.Equal("450", Cell(0, 2).text);
        Assert.Equal("Level 3", Get<Text>(popup, "info").text);
        Assert.True(Get<GameObject[]>(popup, "buttonSelected")[2].GetComponent<Toggle>().isOn);

        ((Rivals)PlayGamesPlatform.Instance).Post("YOUR_LEADERBOARD_ID_LEVEL_3", 600, "rival");   // a player whose profile does not load
        popup.OnClick(new GameObject("LdrBrdWeekBtn"));
        EngineHost.Run(1.1f);
        // The rival's 600 takes row 0 with an empty name, moving the player to row 1, whose
        // own-row part is shown with rank 2°.
        Assert.Equal(new[] { "600", "", "450", Social.localUser.userName, "2°" }, new[] { Cell(0, 2).text, Cell(0, 1).text, Cell(1, 2).text, Cell(1, 1).text, Cell(1, 3, 0, 0).text });
        Assert.True(grid.GetChild(1).GetChild(3).gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }
}
