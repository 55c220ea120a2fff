/*
 * Shared fixture for the level tests. It builds the objects the game keeps across scenes, the
 * level select map, the root UI's information texts, each level's content and the point-system
 * scene with its result panel. Each is a named GameObject whose serialized fields are filled
 * through EngineHost.Serialize. Ui underlies all of it: it walks a slash path under a parent,
 * creates the children that are missing, and adds a component or reuses an existing one, so calls
 * with the same path share one object. The tests call Game first, then the root UI and
 * LevelContent, then LoadScene; content is created by the SceneContent callback as a scene loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Builds what the level select, a level and its result screen hold, as their scenes would.</summary>
public abstract class LevelTest : EngineTest
{
    /// <summary>
    /// One weapon per level in order: Level1 wins Rewards[0] and Level2 Rewards[1]. The six weapon
    /// sprite arrays follow the same order.
    /// </summary>
    protected static readonly WeaponID[] Rewards = { WeaponID.Shotgun, WeaponID.MP5, WeaponID.AK47, WeaponID.M4, WeaponID.Sniper, WeaponID.Bow };

    /// <summary>
    /// Fields are written by name, including private serialized ones.
    /// </summary>
    protected static void Set(object target, string field, object value) { EngineHost.Serialize(target, field, value); }

    /// <summary>The child at path under parent (made with its parents where missing), with a T on it.</summary>
    protected static T Ui<T>(Component parent, string path) where T : Component
    {
        Transform t = parent.transform;
        // Each segment is looked up with Find and created when missing. So Ui<BoxCollider>(c,
        // "Platform0") and Ui<LevelSelected>(c, "Platform0") end on the same object.
        foreach (string name in path.Split('/'))
        {
            Transform next = t.Find(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.SetParent(t);
            }
            t = next;
        }
        return t.GetComponent<T>() ?? t.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Uses Transform, which every GameObject already has, so Node only makes the path.
    /// </summary>
    protected static GameObject Node(Component parent, string path) { return Ui<Transform>(parent, path).gameObject; }

    protected static T[] Many<T>(Component parent, string name, int n) where T : Component
    {
        // Names the children name0 to name(n−1); for example, Star0, Star1 and Star2 when n is 3.
        return Enumerable.Range(0, n).Select(i => Ui<T>(parent, name + i)).ToArray();
    }

    protected static Sprite[] Sprites(int n)
    {
        // Each sprite is a separate 1×1 object, so Assert.Same can tell which entry a component
        // shows.
        return Enumerable.Range(0, n).Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
    }

    protected static PlayerWeaponSettings WeaponSettings()
    {
        // The unlockables are the six Rewards, with an empty weapons list.
        var settings = ScriptableObject.CreateInstance<PlayerWeaponSettings>();
        Set(settings, "unlockables", Rewards);
        Set(settings, "weapons", new Weapon[0]);
        return settings;
    }

    protected static DynamicDifficultyManager Difficulty { get { return DynamicDifficultyManager.Instance; } }

    /// <summary>The first scene's kept objects: the locator and the launch controller, which carries the difficulty,
    /// the levels' times to beat and the analytics counters.</summary>
    protected static LaunchController Game()
    {
        // The locator comes first, then the ping, then the launch controller, whose setup adds the
        // difficulty, time and analytics managers to its own object.
        new GameObject("Locator").AddComponent<Locator>();
        Create<InternetPing>("InternetPing", c => c.m_PingAddress = Program.ServerUrl);
        return Create<LaunchController>("LaunchController", c =>
        {
            // Six levels, which makes Level6 the last.
            Set(c, "_levels", 6);
            var difficulty = c.gameObject.AddComponent<DynamicDifficultyManager>();
            difficulty.m_Increment = 0.1f;
            difficulty.m_TimesToDieToLower = 2;
            var time = c.gameObject.AddComponent<TimeManager>();
            // Arrays are indexed by level − 1. Times to beat: Level1 2:30, Level2 3:00, Level3
            // 3:45, Level5 4:05. Enemies: 3, 5, 8, 10, 12, 15.
            time.m_MinutesToBeat = new[] { 2, 3, 3, 4, 4, 5 };
            time.m_SecondsToBeat = new[] { 30, 0, 45, 0, 5, 0 };
            time.m_EnemiesInLevel = new[] { 3, 5, 8, 10, 12, 15 };
            c.gameObject.AddComponent<AnalyticsManager>();
        });
    }

    /// <summary>The level select scene: the map of six platforms with its info panel.</summary>
    protected static NewLevelSelectManager LevelMap()
    {
        // The info panel: texts under LSInfo, six locked and six unlocked weapon sprites in
        // Rewards order, the difficulty group and the next button.
        LevelInfoManager info = Create<LevelInfoManager>("LSCanvas", c =>
        {
            foreach (string text in new[] { "LSEasyBtn/LSEasyTxt", "LSHardBtn/LSHardTxt" }) Ui<Text>(c, "LSInfo/LSDifficulty/" + text);
            Ui<Text>(c, "LSInfo/LSNextBtn/NextTxt");
            Set(c, "playerWeaponSettings", WeaponSettings());
            Set(c, "levelNameTxt", Ui<Text>(c, "LSInfo/Name"));
            Set(c, "missionDescriptionTxt", Ui<Text>(c, "LSInfo/Mission"));
            Set(c, "permanentWeaponTxt", Ui<Text>(c, "LSInfo/Weapon"));
            Set(c, "permanentWeaponImg", Ui<Image>(c, "LSInfo/WeaponImg"));
            Set(c, "lockedWeaponsSprites", Sprites(6));
            Set(c, "unlockedWeaponsSprites", Sprites(6));
            Set(c, "difficulty", Node(c, "LSInfo/LSDifficulty"));
            Set(c, "nextBtn", Node(c, "LSInfo/LSNextBtn"));
        });
        return Create<NewLevelSelectManager>("LevelSelectManager", c =>
        {
            Set(c, "levelInfoManager", info);
            // The colliders and the LevelSelected components share Platform0 to Platform5, and
            // each platform's level number is its index + 1.
            Set(c, "platformsCollider", Many<BoxCollider>(c, "Platform", 6));
            Set(c, "cameraAnimator", Ui<Animator>(c, "Camera"));
            // missionInfoAnimator sits on the same LSInfo node that holds the panel texts.
            Set(c, "missionInfoAnimator", Ui<Animator>(info, "LSInfo"));
            Set(c, "timeToStartNewAnimation", 0.5f);
            Set(c, "sceneLight", Ui<Light>(c, "Light"));
            // Seven masks, 1 << 0 to 1 << 6. With two levels open, the map light uses index 2.
            Set(c, "layerMasks", Enumerable.Range(0, 7).Select(i => (LayerMask)(1 << i)).ToArray());
            LevelSelected[] levels = Many<LevelSelected>(c, "Platform", 6);
            for (int i = 0; i < 6; i++) Set(levels[i], "level", i + 1);
            Set(c, "levelsInScene", levels);
            GameObject[] unlocked = levels.Select(l => Node(l, "Unlocked")).ToArray();
            // Unlock markers start hidden, so any marker shown was turned on by the map.
            foreach (GameObject a in unlocked) a.SetActive(false);
            Set(c, "unlockedAnimations", unlocked);
            Set(c, "starsSprites", Sprites(2));
            // Three star images per platform, in fields starsLevel1 to starsLevel6.
            for (int i = 1; i <= 6; i++) Set(c, "starsLevel" + i, Many<Image>(levels[i - 1], "Star", 3));
            // Buttons Btn0 to Btn2 under LSDifficulty; the map scales the chosen one to 1.3.
            Set(c, "difficultyButtons", Many<Image>(info, "LSInfo/LSDifficulty/Btn", 3).Select(b => b.gameObject).ToArray());
            Set(c, "earnedCubes", Ui<Text>(c, "Cubes"));
        });
    }

    /// <summary>The root UI (RootUi) with the HUD's and the level-complete canvas's information texts.</summary>
    protected static RootUi RootWithInfo()
    {
        // HUD texts go on the gameplay canvas and result texts on the level-complete canvas. The
        // weapon image gets grey and colour sets of six sprites, indexed like Rewards.
        return RootUi.Build(ui =>
        {
            Transform hud = ui.GamePlayCanvas.transform, done = ui.LevelComplete.transform;
            UIInformationManager m = hud.gameObject.AddComponent<UIInformationManager>();
            m.m_LevelText = Ui<Text>(hud, "LevelNumber/level_number");
            m.m_TimerText = Ui<Text>(hud, "timer/timer_text");
            m.m_EnemyText = Ui<Text>(hud, "enemies/enemies_text");
            m.SkipTutorialButton = Node(hud, "skip_tutorial_button");
            m.m_LevelCompleteEnemyText = Ui<Text>(done, "enemies_text");
            m.m_LevelCompleteTimerText = Ui<Text>(done, "mission_time_text");
            m.m_LevelCompletedInTimeText = Ui<Text>(done, "your_time_text");
            m.m_LevelCompleteWeaponText = Ui<Text>(done, "weapon_text");
            m.m_CongratsWeaponImage = Ui<WeaponImageSwap>(done, "weapon_image");
            m.m_CongratsWeaponImage.gameObject.AddComponent<Image>();
            m.m_CongratsWeaponImage.m_Grey = Sprites(6);
            m.m_CongratsWeaponImage.m_Colour = Sprites(6);
        });
    }

    /// <summary>From now on each level loads with its enemies, the player (whose rig is not built here: it only
    /// registers and keeps the clock), its weapons, the enemy counter and the loader of the "UIPointSystem" scene,
    /// which brings the point system and the result screen.</summary>
    protected static void LevelContent(int enemies)
    {
        // Each call replaces the callback, and the lambda captures the enemy count.
        EngineHost.SceneContent = scene =>
        {
            // UIPointSystem builds the result scene; the next check then returns, because that
            // name does not start with Level.
            if (scene == "UIPointSystem") ResultScreen();
            // Only six-character names, Level1 to Level9, get level content, so LevelSelect is
            // skipped.
            if (!scene.StartsWith("Level") || scene.Length != 6) return;
            EnemyManager manager = Create<EnemyManager>("Enemies");
            for (int i = 0; i < enemies; i++)
            {
                // Each enemy is a child named SoldierN of the manager, with 100 max health, so
                // KillAll finds the enemies as the manager's children.
                Stats enemy = Ui<Stats>(manager, "Soldier" + i);
                Set(enemy, "maxHealth", 100f);
                enemy.gameObject.AddComponent<Enemy>();
            }
            // The player and weapons are disabled at creation, and Play starts the player's clock
            // itself.
            Create<FPSPlayer>("Player", p => p.enabled = false);
            Create<PlayerWeapons>("Weapons", w => { w.enabled = false; Set(w, "settings", WeaponSettings()); });
            new GameObject("CF-Looking");
            Create<EnemyCounter>("EnemyCounter");
            Create<LoadLevelAdditive>("LoadLevelAdditive");
        };
    }

    /// <summary>The "UIPointSystem" scene: the point system and, in its canvas (shown when the level is done), the
    /// result panel with its counters, stars and leaderboard.</summary>
    static void ResultScreen()
    {
        var canvas = new GameObject("ResultCanvas");
        // Created inactive, so GameObject.Find does not find it until it is shown at the level's
        // end.
        canvas.SetActive(false);
        canvas.AddComponent<UIPoitSystemController>();
        Transform panel = Node(canvas.transform, "ResultScreen").transform;
        panel.gameObject.AddComponent<Animator>();
        ResultScreenController result = panel.gameObject.AddComponent<ResultScreenController>();
        // These texts, like the leaderboard rows below, are only created at their paths; no field
        // is set to them.
        foreach (string text in new[] { "OverallScore/OverallText", "Congratulations/CongratulationText/CongratulationsText",
            "Congratulations/CongratulationText/CongratulationsTextShadow", "Points/PointsText", "NavigationButtons/RetryButton/Text",
            "NavigationButtons/NextButton/Text", "Bonuses/NewHighscore/HighscoreText", "Bonuses/FinalScore/FinalScoreText",
            "Bonuses/DifficultyBonus/DifficultyText", "Bonuses/TimeBonus/TimeText", "Bonuses/CubesCollected/CubesText" })
            Ui<Text>(panel, text);
        foreach (string row in new[] { "Title", "lb_row (0)", "lb_row (1)", "lb_player_row" }) Node(panel, "Leaderboard/" + row);
        LeaderboardManager board = Ui<LeaderboardManager>(panel, "Leaderboard");
        board.buttonStatesColors = new[] { Color.white, Color.black };
        Set(board, "allTimeButtonImage", Ui<Image>(panel, "Leaderboard/AllTime"));
        Set(board, "leaderboardPathForAmazon", Node(panel, "Leaderboard/Amazon"));
        Set(result, "parentCanvas", canvas);
        Set(result, "leaderboard", board);
        foreach (string text in new[] { "level", "pointsCollected", "FinishedLevelLabel", "dificultyScore", "timeBonusScore",
            "levelBonusScore", "cubesCollected", "goldText", "finalScore", "finalScoreFly", "OverAllScore", "CubesScore" })
            Set(result, text, Ui<Text>(panel, "Texts/" + text));
        // The trigger and the "anim" animator share the Bonuses node, which PlayCounters relies on
        // to reach the trigger.
        Ui<ScoreCounterTrigger>(panel, "Bonuses");
        Set(result, "anim", Ui<Animator>(panel, "Bonuses"));
        foreach (string anim in new[] { "resultScreenAnim", "leaderboardAnim", "HighscoreAnim", "GlowAnim", "goldAnim" })
            Set(result, anim, Ui<Animator>(panel, anim));
        Set(result, "GoldObject", Node(panel, "goldAnim"));
        Set(result, "Congratulations", Node(panel, "Congratulations"));
        Set(result, "finalScoreUI", Node(panel, "Bonuses/FinalScore"));
        Set(result, "bonusesUI", panel.Find("Bonuses"));
        Set(result, "finalScoreLabelUI", panel.Find("Bonuses/FinalScore/FinalScoreText"));
        // Three star objects, Star0 to Star2.
        Set(result, "stars", Many<Image>(panel, "Star", 3).Select(i => i.gameObject).ToArray());
        Set(result, "starsSprites", Sprites(2));
        Set(result, "overAllScoreObj", Ui<Animator>(panel, "OverallScore").gameObject);
        Set(result, "totalCubesUI", Ui<Animator>(panel, "TotalCubes").gameObject);
        // The point system is given the result controller directly.
        Create<PointSystemManager>("PointSystem", p => p.resultScreen = result);
    }
}
