/*
 * Computes a level's score once the level ends and stores the best total and a running overall
 * score in PlayerPrefs. StartSystem resolves the player, the launch controller and the difficulty
 * manager, loads the saved scores, and derives the level number and its fixed finish bonus. Block
 * pickups add up through SetEnemyBlockPoints. A single call to SetTimeBonusPoints then runs a
 * chain that adds the time bonus, the difficulty bonus and the total, converts the total to gold,
 * records a new high score and opens the result screen. UIPoitSystemController reads the public
 * point fields afterwards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PointSystemManager : MonoBehaviour
{
    private FPSPlayer player;
    private LaunchController launchController;
    private DynamicDifficultyManager dynamicDifficulty;
    public bool levelcomplete = true;

    public int EnemyBlocksCollected;
    public int CollectingEnemyBlocks;
    public int LevelFinishBonus;
    public int TimeCompletionBonus;
    public int DifficultyBonus;
    public int TotalPoints;
    public int Gold;

    public int highScore;
    public int overallScore;
    public bool isHighScore;

    [HideInInspector]
    public bool levelEndTriggered;


    public int currentLevel;
    public int dificultyLevel;

    [SerializeField]
    private int PointsForEnemyBlock = 10;
    [SerializeField]
    public ResultScreenController resultScreen;
    /// <summary>
    /// POINTS DEFINED BY LEVEL
    /// </summary>
    [SerializeField]
    int[] PointsForLevel = { 100, 300, 700, 1700, 3700, 7900 };


    /// <summary>
    /// Guards SetTimeBonusPoints so the scoring chain runs once; nothing in this class sets it back
    /// to true.
    /// </summary>
    public bool doItOnce = true;

    private void Awake()
    {
        Locator.Add(this);
    }

    private void Start()
    {
        player = Locator.Get<FPSPlayer>();
        launchController = Locator.Get<LaunchController>();

        StartSystem();
    }

    public void StartSystem()
    {
        // Each dependency is looked up again if Start found none. If any is still missing, the
        // method returns before saved scores or the level bonus are set.
        if (null == player) if (null == (player = Locator.Get<FPSPlayer>())) return;
        if (null == launchController) if (null == (launchController = Locator.Get<LaunchController>())) return;

        if (null == dynamicDifficulty) dynamicDifficulty = launchController.GetComponent<DynamicDifficultyManager>();
        if (null == dynamicDifficulty) return;

        GetSavedScores();
        GetCurrentLevel();
        SetLevelFinishBonus();
    }

    private void GetSavedScores()
    {
        highScore = GetHighScore();
        overallScore = GetOverallScore();
    }

    /// <summary>
    /// LAUNCH POINTS SYSTEM
    /// SET ENEMY BLOCK POINTS
    /// </summary>
    public void SetEnemyBlockPoints()
    {
        // Example: five pickups at the default 10 points leave CollectingEnemyBlocks at 50 and
        // EnemyBlocksCollected at 5.
        CollectingEnemyBlocks += PointsForEnemyBlock;
        EnemyBlocksCollected++;
    }


    public void SetLevelFinishBonus()
    {
        // Clamping keeps the index inside PointsForLevel: level 2 gives 300, while 0 becomes 1
        // (100) and 9 becomes 6 (7900).
        currentLevel = Mathf.Clamp(currentLevel, 1, PointsForLevel.Length);
        LevelFinishBonus = PointsForLevel[currentLevel - 1];
    }

    /// <summary>
    /// GAMEPLAY POINTS SYSTEM
    /// ADDING TIME BONUS POINTS
    /// </summary>
    public void SetTimeBonusPoints()
    {
        if (doItOnce)
        {
            doItOnce = false;
            GetCurrentLevel();
            // The remaining time in seconds is used as a percentage of block points plus finish
            // bonus. Example: with 1:30 left, 90 s gives 0.9, and 50 block points plus 300 finish
            // points give RoundToInt(350 × 0.9) = 315. More than 100 seconds left gives a bonus
            // larger than those base points.
            int min = player.CountingDownMinutes;
            int sec = player.CountingDownSeconds;
            int totalSec = (min * 60) + sec;            //CONVERTS TIME IN SECONDS
            int totalPoints = CollectingEnemyBlocks + LevelFinishBonus;
            float percentage = totalSec / 100f;         //PERCENTAGE OF COMPLITION TIME BONUS
            TimeCompletionBonus = Mathf.RoundToInt(totalPoints * percentage);
            SetDifficultyBonus();
        }
    }

    public void GetCurrentLevel()
    {
        // Parses everything after the first five characters of the active scene name, so a name
        // such as Level3 gives 3. A name of five or fewer characters, or a non-numeric remainder,
        // throws.
        currentLevel = int.Parse(SceneManagement.Name.Substring(5));
    }

    public void SetDifficultyBonus()
    {
        dificultyLevel = dynamicDifficulty.GetDifficultyHighlight();
        // Level 1 adds a quarter of the running sum, truncated, and level 2 adds the whole sum,
        // doubling it. Continuing the example, 50 + 300 + 315 = 665 gives 166 at level 1 and 665
        // at level 2. Any other value leaves DifficultyBonus as it was.
        switch (dificultyLevel)
        {
            case 0:         //FACIL
                DifficultyBonus = 0;
                break;
            case 1:
                int totalPoints = CollectingEnemyBlocks + LevelFinishBonus + TimeCompletionBonus;
                DifficultyBonus = (int)(totalPoints * 0.25f);        //MEDIA
                break;
            case 2:         //DIFICIL
                DifficultyBonus = CollectingEnemyBlocks + LevelFinishBonus + TimeCompletionBonus;
                break;

        }
        SetTotalPoints();
    }

    /// <summary>
    /// TOTAL POINTS
    /// </summary>
    public void SetTotalPoints()
    {
        TotalPoints = CollectingEnemyBlocks + LevelFinishBonus + TimeCompletionBonus + DifficultyBonus;
        // Gold is one percent of the total, rounded: 50 + 300 + 315 + 166 = 831 points give 8
        // gold.
        Gold = Mathf.RoundToInt(TotalPoints * 0.01f);

        // One HighScore key is shared by every level, and only a strictly greater total replaces
        // it. isHighScore is only ever set to true in this class.
        if (TotalPoints > highScore)
        {
            highScore = TotalPoints;
            isHighScore = true;
            SetHighScore(highScore);
        }

        OpenResultScreen();
    }

    /// <summary>
    /// UI RESULT SCREEN
    /// </summary>
    private void OpenResultScreen()
    {
        resultScreen.Open();
    }

    /// <summary>
    /// UI POINTS SYSTEM (DEPRECATED)
    /// </summary>
    private void LoadUIScoreCanvas()
    {
        SceneManager.LoadScene("UIPointSystem", LoadSceneMode.Additive);
    }

    #region On Launch Level End Animations

    /// <summary>
    /// END LEVEL ANIMATIONS TRIGGER
    /// </summary>
    public void ActiveResultScreen()
    {
        // Sets levelcomplete five seconds of scaled time later; the field already starts true and
        // nothing in this class sets it false.
        Invoke("LevelIsComplete", 5);

    }

    private void LevelIsComplete()
    {
        levelcomplete = true;
    }

    #endregion

    #region High Score and Overall Score

    /// <summary>
    /// GET HIGH SCORE
    /// </summary>
    int GetHighScore()
    {
        // A missing key reads as 0, so any positive total on the first finished level becomes the
        // high score.
        if (PlayerPrefs.HasKey("HighScore"))
        {
            return PlayerPrefs.GetInt("HighScore");
        }

        return 0;
    }

    /// <summary>
    /// SET HIGH SCORE
    /// </summary>
    public void SetHighScore(int Highscore)
    {
        PlayerPrefs.SetInt("HighScore", Highscore);
    }

    /// <summary>
    /// GET OVERALL SCORE
    /// </summary>
    int GetOverallScore()
    {
        if (PlayerPrefs.HasKey("OverallScore"))
        {
            return PlayerPrefs.GetInt("OverallScore");
        }

        return 0;
    }

    /// <summary>
    /// SET OVERALL SCORE
    /// </summary>
    public void SetOverallScore(int Overallscore)
    {
        // ResultScreenController.SetOverAllScore passes the already increased overall sum here.
        PlayerPrefs.SetInt("OverallScore", Overallscore);
    }

    #endregion
}
