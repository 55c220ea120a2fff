/*
 * Drives a level from its start to its end and checks what follows: the HUD texts, the saved stars
 * and unlocks, the weapon reward, the result panel's score counting and the level-complete
 * buttons. Play builds the kept game objects and the root UI once per test object, registers the
 * level's content and loads the scene. KillAll and Complete finish the level by killing every
 * enemy, then run the engine until the result panel shows. PlayCounters replays the result
 * animator's events and states in a fixed order, so the scores, the gold and the overall score are
 * set one step at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level complete, then the results and score.
public class LevelCompleteTests : LevelTest
{
    /// <summary>
    /// Set by the first Play call. A non-null value means Game and the root UI already exist, so
    /// later calls in the same test only re-register content and reload the scene.
    /// </summary>
    RootUi ui;

    UIInformationManager Info { get { return UIInformationManager.Instance; } }

    /// <summary>Plays a level (the game and root UI started first): its clock runs as the player's start sets it going.</summary>
    void Play(string level, int enemies)
    {
        // Complete's second run, after Retry, reaches here with ui already set and skips the
        // build.
        if (ui == null)
        {
            Game();
            ui = RootWithInfo();
        }
        // Content is registered before LoadScene, so the scene callback creates the enemies, the
        // player and the loader when the level loads.
        LevelContent(enemies);
        LoadScene(level);
        // One step lets the loaded objects start. LevelContent creates the player with enabled
        // false, so its clock coroutine is started here by name.
        EngineHost.Step();
        Locator.Get<FPSPlayer>().StartCoroutine("StartClock");
    }

    static void KillAll()
    {
        // The children are copied to an array first, so the loop does not walk the transform while
        // Die may change its children. The step after each kill lets each death register, and the
        // extra step after the loop lets the completion follow the last one.
        foreach (Transform enemy in Locator.Get<EnemyManager>().transform.Cast<Transform>().ToArray())
        {
            enemy.SendMessage("Die");
            EngineHost.Step();
        }
        EngineHost.Step();
    }

    [Fact]
    public void ClearingLevelOneInTimeStoresStarsUnlocksLevelTwoAndWinsItsWeapon()
    {
        Play("Level1", 3);
        EngineHost.Run(70f, 0.5f);
        // After 70 s the timer reads 1:20. Level1's time to beat is 2:30 (m_MinutesToBeat[0] 2 and
        // m_SecondsToBeat[0] 30, set in Game), and 150 − 70 = 80 s. The enemy text shows the 3
        // enemies spawned.
        Assert.Equal(new[] { "3", "1:20", "1" }, new[] { Info.m_EnemyText, Info.m_TimerText, Info.m_LevelText }.Select(t => t.text));

        KillAll();

        Assert.Equal("0", Info.m_EnemyText.text);
        // Level1 gets two stars and Level2 opens. Finishing inside 2:30 also unlocks Rewards[0],
        // the shotgun.
        Assert.Equal(new[] { 2, 1 }, new[] { "levelStars1", "levelUnlocked2" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.True(Data.WeaponUnlocked(WeaponID.Shotgun));
        // After the win the difficulty is checked at 1.1; Game sets m_Increment to 0.1.
        Assert.Equal(1.1f, Difficulty.GetDifficulty(), 3);
        Assert.Single(Log.Split('\n'), l => l.StartsWith("Analytics.CustomEvent: Level1Completed"));
        // "You took: 1:10" is the 70 s run. The weapon line is the in-time text, and the image
        // shows colour sprite index 0 for Level1.
        Assert.Equal(new[] { "You Killed 3 Enemies", "Mission time was: 2:30", "You took: 1:10", "You now have the permanent weapon" },
            new[] { Info.m_LevelCompleteEnemyText, Info.m_LevelCompleteTimerText, Info.m_LevelCompletedInTimeText, Info.m_LevelCompleteWeaponText }.Select(t => t.text));
        Assert.Same(Info.m_CongratsWeaponImage.m_Colour[0], Info.m_CongratsWeaponImage.GetComponent<Image>().sprite);

        // The timer stays at 1:20 after the level ends. GameObject.Find sees only active objects,
        // so the result canvas is not found 5 s on but is found 8.5 s on. This is why Complete
        // runs 8.5 s after the kills.
        EngineHost.Run(5f, 0.1f);
        Assert.Equal("1:20", Info.m_TimerText.text);
        Assert.False(GameObject.Find("ResultCanvas"));
        EngineHost.Run(3.5f, 0.1f);
        Assert.True(GameObject.Find("ResultCanvas/ResultScreen"));
        Assert.Contains("Device: OnLevelComplete", Log);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>Plays a level to its end: cubes collected on the way, then every enemy killed at the given time.</summary>
    ResultScreenController Complete(string level, int cubes, float seconds)
    {
        // Always two enemies here. With 5 cubes the panel shows "5" collected, one for each
        // SetEnemyBlockPoints call.
        Play(level, 2);
        for (int i = 0; i < cubes; i++) Locator.Get<PointSystemManager>().SetEnemyBlockPoints();
        // The clock runs for the given seconds before the kills, which sets the finish time that
        // the time bonus depends on.
        EngineHost.Run(seconds, 0.5f);
        KillAll();
        EngineHost.Run(8.5f, 0.1f);
        return Locator.Get<ResultScreenController>();
    }

    /// <summary>
    /// Reads the Text held in the result controller's named serialized field.
    /// </summary>
    static string Text(ResultScreenController result, string field) { return Get<Text>(result, field).text; }

    /// <summary>A state of the panel's animators entered and left, with its behaviour called as the engine calls it.</summary>
    static void State<T>() where T : StateMachineBehaviour
    {
        // Calls the behaviour with a null animator, a default state info and layer 0, entering and
        // then leaving at once.
        T state = ScriptableObject.CreateInstance<T>();
        state.OnStateEnter(null, default(AnimatorStateInfo), 0);
        state.OnStateExit(null, default(AnimatorStateInfo), 0);
    }

    /// <summary>The result panel's animator as the engine plays it: counter events, then the gold state, then the overall score event.</summary>
    static void PlayCounters(ResultScreenController result)
    {
        // The trigger is on the same Bonuses object as the "anim" animator, because ResultScreen
        // adds both at that path.
        ScoreCounterTrigger counters = Get<Animator>(result, "anim").GetComponent<ScoreCounterTrigger>();
        // Order: counter 0, the cube-score state, then counters 2 and 3, each given 0.3 s to
        // count. After that the final score text must equal the point system's Scores[4].
        foreach (System.Action counter in new System.Action[] { counters.triggerCounter0,
            () => State<CollectedEnemyCubesScore>(),
            counters.triggerCounter2, counters.triggerCounter3 })
        {
            counter();
            EngineHost.Run(0.3f, 0.1f);
        }
        Assert.Equal(Text(result, "finalScore"), Locator.Get<UIPoitSystemController>().Scores[4].ToString());
        State<DifficultyBonusScore>();
        // 2.1 s after the difficulty-bonus state the gold object is active. The gold state then
        // runs, and SetOverAllScore fills the overall text.
        EngineHost.Run(2.1f, 0.1f);
        Assert.True(Get<GameObject>(result, "GoldObject").activeSelf);
        State<GoldEarnedScore>();
        EngineHost.Run(3.5f, 0.1f);
        result.SetOverAllScore();
        EngineHost.Run(1.5f, 0.1f);
    }

    [Fact]
    public void ResultsCountTheScoreKeepTheHighScoreAndAddTheGoldOnce()
    {
        // Starting balance 20. The first run earns 3 gold (goldText "3"), giving 23, and the
        // second run brings the balance to 25.
        BlockCurrency.Balance = 20;
        ResultScreenController result = Complete("Level1", 5, 70f);

        // The four scores make up the total: 50 + 100 + 120 + 67 = 337. This total is already
        // saved as HighScore before any counter runs, while OverAllScore reads "0" until
        // SetOverAllScore.
        Assert.Equal(new[] { "50", "100", "120", "67", "5", "3", "关卡 1 通关!", "0" },
            new[] { "pointsCollected", "levelBonusScore", "timeBonusScore", "dificultyScore", "cubesCollected", "goldText", "level", "OverAllScore" }.Select(f => Text(result, f)));
        Assert.Equal(337, PlayerPrefs.GetInt("HighScore"));
        PlayCounters(result);
        Assert.Equal("337", Text(result, "finalScore"));
        // 23 = 20 + 3, so running the counters adds the gold exactly once.
        Assert.Equal(23, BlockCurrency.Balance);
        Assert.Equal("x 23", Text(result, "CubesScore"));
        Assert.Equal("337", Text(result, "OverAllScore"));
        GameObject[] stars = Get<GameObject[]>(result, "stars");
        Assert.All(stars, s => Assert.True(s.activeSelf));
        // All three stars are shown, the third using starsSprites[1].
        Assert.Same(Get<Sprite[]>(result, "starsSprites")[1], stars[2].GetComponent<Image>().sprite);

        // Retry reloads the level and destroys the controller; RunUntil waits until Unity reports
        // the destroyed object as null.
        result.Retry();
        Assert.True(EngineHost.RunUntil(() => result == null, 2f));
        // With no cubes and 120 s the total is 162. HighScore keeps the higher 337, while
        // OverallScore adds both runs: 337 + 162 = 499.
        result = Complete("Level1", 0, 120f);
        PlayCounters(result);
        Assert.Equal("162", Text(result, "finalScore"));
        Assert.Equal(new[] { 337, 337 + 162 }, new[] { "HighScore", "OverallScore" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(25, BlockCurrency.Balance);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ALateFinishWinsNoWeaponAndProgressSurvivesARestart()
    {
        // Level2 is opened first so it can be played. 190 s is past its 3:00 limit (index 1 of the
        // times to beat).
        PlayerPrefs.SetInt("levelUnlocked2", 1);
        ResultScreenController result = Complete("Level2", 0, 190f);

        // A late finish shows grey sprite index 1 for Level2's weapon (Rewards[1], the MP5),
        // unlocks nothing and gives no time bonus.
        Assert.Equal("TRY AGAIN to unlock the permanent weapon", Info.m_LevelCompleteWeaponText.text);
        Assert.Same(Info.m_CongratsWeaponImage.m_Grey[1], Info.m_CongratsWeaponImage.GetComponent<Image>().sprite);
        Assert.False(Data.WeaponUnlocked(WeaponID.MP5));
        Assert.Equal("0", Text(result, "timeBonusScore"));
        // NextLevel goes to the map and saves LevelToZoom 3 together with the two flags.
        result.NextLevel();
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "LevelSelect", 2f));
        Assert.Equal(new[] { 3, 1, 1 }, new[] { "LevelToZoom", "ComesFromMenu", "GameFinished" }.Select(k => PlayerPrefs.GetInt(k)));

        // Reset clears the engine, but the saved prefs stay. A freshly built game therefore shows
        // levels 1–3 open and level 4 locked, with Level2's second star set from sprite index 1.
        EngineHost.Reset();
        Game();
        LoadScene("LevelSelect");
        NewLevelSelectManager map = LevelMap();
        EngineHost.Step();
        Assert.Equal(new[] { false, false, false, true }, Get<LevelSelected[]>(map, "levelsInScene").Take(4).Select(l => l.GetState()));
        Assert.Same(Get<Sprite[]>(map, "starsSprites")[1], Get<Image[]>(map, "starsLevel2")[1].sprite);
    }

    [Theory]
    [InlineData("Level2", "Level2")]
    [InlineData("Level6", "LevelSelect")]
    public void TheLevelCompleteScreenHidesForTheNextLevelOrLeavesAfterTheLast(string level, string then)
    {
        // Only the scene, the complete screen, the ad manager and the root UI are built. For
        // Level2 the scene stays and the screen is hidden; for Level6, the last of the six levels
        // set in Game, the map loads instead.
        Game();
        LoadScene(level);
        CompletedLevelScript screen = Create<CompletedLevelScript>("LevelCompleteButtons");
        Create<IronSourceAdManager>("Ads");
        RootUi.Build();
        EngineHost.Step();

        // GameTrailer runs before NextLevel, and the log must then show an interstitial placement
        // request.
        screen.GameTrailer();
        screen.NextLevel();
        EngineHost.Step();

        Assert.Equal(then, ActiveScene);
        // For Level6 this must be false: the screen is either gone with the old scene or still
        // active.
        Assert.Equal(level == then, screen != null && !screen.gameObject.activeSelf);
        Assert.Contains("placement: DefaultInterstitial", Log);
    }
}
