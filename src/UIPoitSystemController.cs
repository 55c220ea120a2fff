/*
 * Holds a snapshot of PointSystemManager's level result for the result screen to read. GetScores
 * copies the level, difficulty, five score parts, block count, gold, high-score flag and overall
 * score. It runs at Start and again whenever the result screen opens, and changes nothing when no
 * PointSystemManager was found.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPoitSystemController : MonoBehaviour {
    private PointSystemManager pointSystem;

    public int cubesCollected;
    public int gold;
    public int level;
    public int dificulty;
    /// <summary>
    /// Order is block points, finish bonus, time bonus, difficulty bonus, total; these defaults
    /// stay only until GetScores finds a PointSystemManager.
    /// </summary>
    public int[] Scores = { 1000, 100, 350, 500, 1250 };
    public int overAllScore;
    public bool highscoreFlag;

    void Awake()
    {
        Locator.Add(this);
    }

    void Start () {
        pointSystem = Locator.Get<PointSystemManager>();
        GetScores();
    }

    public void GetScores(){
        if (!pointSystem) return;
        //level points system
        level = pointSystem.currentLevel;
        dificulty = pointSystem.dificultyLevel;

        Scores[0] = pointSystem.CollectingEnemyBlocks;

        Scores[1] = pointSystem.LevelFinishBonus;
        Scores[2] = pointSystem.TimeCompletionBonus;
        Scores[3] = pointSystem.DifficultyBonus;
        Scores[4] = pointSystem.TotalPoints;

        cubesCollected = pointSystem.EnemyBlocksCollected;
        gold = pointSystem.Gold;
        
        highscoreFlag = pointSystem.isHighScore;

        overAllScore = pointSystem.overallScore;
    }
}
