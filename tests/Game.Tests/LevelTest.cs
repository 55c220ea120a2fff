using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Builds the objects that the level select, a level and its result screen hold, as their scenes would.</summary>
public abstract class LevelTest : EngineTest
{
    protected static readonly WeaponID[] Rewards = { WeaponID.Shotgun, WeaponID.MP5, WeaponID.AK47, WeaponID.M4, WeaponID.Sniper, WeaponID.Bow };

    /// <summary>The child at path under parent (created with its parents when missing), with a T on it.</summary>
    protected static T Ui<T>(Component parent, string path) where T : Component
    {
        Transform t = parent.transform;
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

    protected static GameObject Node(Component parent, string path) { return Ui<Transform>(parent, path).gameObject; }

    protected static Sprite[] Sprites(int n)
    {
        return Enumerable.Range(0, n).Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
    }

    protected static T[] Many<T>(Component parent, string name, int n) where T : Component
    {
        return Enumerable.Range(0, n).Select(i => Ui<T>(parent, name + i)).ToArray();
    }

    protected static PlayerWeaponSettings WeaponSettings()
    {
        var settings = ScriptableObject.CreateInstance<PlayerWeaponSettings>();
        EngineHost.Serialize(settings, "unlockables", Rewards);
        EngineHost.Serialize(settings, "weapons", new Weapon[0]);
        return settings;
    }

    /// <summary>The first scene's kept objects: the locator and the launch controller, which carries the difficulty,
    /// the levels' times to beat and the analytics counters.</summary>
    protected static LaunchController Game()
    {
        new GameObject("Locator").AddComponent<Locator>();
        Create<InternetPing>("InternetPing", c => c.m_PingAddress = Program.ServerUrl);
        return Create<LaunchController>("LaunchController", c =>
        {
            EngineHost.Serialize(c, "_levels", 6);
            var difficulty = c.gameObject.AddComponent<DynamicDifficultyManager>();
            difficulty.m_Increment = 0.1f;
            difficulty.m_TimesToDieToLower = 2;
            var time = c.gameObject.AddComponent<TimeManager>();
            time.m_MinutesToBeat = new[] { 2, 3, 3, 4, 4, 5 };
            time.m_SecondsToBeat = new[] { 30, 0, 45, 0, 5, 0 };
            time.m_EnemiesInLevel = new[] { 3, 5, 8, 10, 12, 15 };
            c.gameObject.AddComponent<AnalyticsManager>();
        });
    }

    protected static DynamicDifficultyManager Difficulty { get { return DynamicDifficultyManager.Instance; } }

    /// <summary>The level select scene: the map of six platforms with its info panel.</summary>
    protected static NewLevelSelectManager LevelMap()
    {
        LevelInfoManager info = Create<LevelInfoManager>("LSCanvas", c =>
        {
            EngineHost.Serialize(c, "playerWeaponSettings", WeaponSettings());
            foreach (string text in new[] { "LSInfo/LSDifficulty/LSEasyBtn/LSEasyTxt", "LSInfo/LSDifficulty/LSHardBtn/LSHardTxt", "LSInfo/LSNextBtn/NextTxt" })
                Ui<Text>(c, text);
            EngineHost.Serialize(c, "levelNameTxt", Ui<Text>(c, "LSInfo/Name"));
            EngineHost.Serialize(c, "missionDescriptionTxt", Ui<Text>(c, "LSInfo/Mission"));
            EngineHost.Serialize(c, "permanentWeaponTxt", Ui<Text>(c, "LSInfo/Weapon"));
            EngineHost.Serialize(c, "permanentWeaponImg", Ui<Image>(c, "LSInfo/WeaponImg"));
            EngineHost.Serialize(c, "lockedWeaponsSprites", Sprites(6));
            EngineHost.Serialize(c, "unlockedWeaponsSprites", Sprites(6));
            EngineHost.Serialize(c, "difficulty", Node(c, "LSInfo/LSDifficulty"));
            EngineHost.Serialize(c, "nextBtn", Node(c, "LSInfo/LSNextBtn"));
        });
        return Create<NewLevelSelectManager>("LevelSelectManager", c =>
        {
            EngineHost.Serialize(c, "levelInfoManager", info);
            EngineHost.Serialize(c, "platformsCollider", Many<BoxCollider>(c, "Platform", 6));
            EngineHost.Serialize(c, "cameraAnimator", Ui<Animator>(c, "Camera"));
            EngineHost.Serialize(c, "missionInfoAnimator", Ui<Animator>(info, "LSInfo"));
            EngineHost.Serialize(c, "timeToStartNewAnimation", 0.5f);
            EngineHost.Serialize(c, "sceneLight", Ui<Light>(c, "Light"));
            EngineHost.Serialize(c, "layerMasks", Enumerable.Range(0, 7).Select(i => (LayerMask)(1 << i)).ToArray());
            LevelSelected[] levels = Many<LevelSelected>(c, "Platform", 6);
            for (int i = 0; i < 6; i++) EngineHost.Serialize(levels[i], "level", i + 1);
            EngineHost.Serialize(c, "levelsInScene", levels);
            EngineHost.Serialize(c, "unlockedAnimations", Enumerable.Range(0, 6).Select(i => Node(c, "Platform" + i + "/Unlocked")).ToArray());
            foreach (GameObject a in Get<GameObject[]>(c, "unlockedAnimations")) a.SetActive(false);
            EngineHost.Serialize(c, "starsSprites", Sprites(2));
            for (int i = 1; i <= 6; i++) EngineHost.Serialize(c, "starsLevel" + i, Many<Image>(c, "Platform" + (i - 1) + "/Star", 3));
            EngineHost.Serialize(c, "difficultyButtons", Many<Image>(info, "LSInfo/LSDifficulty/Btn", 3).Select(b => b.gameObject).ToArray());
            EngineHost.Serialize(c, "earnedCubes", Ui<Text>(c, "Cubes"));
        });
    }

    /// <summary>The root UI (RootUi) with the HUD's and the level-complete canvas's information texts.</summary>
    protected static RootUi RootWithInfo()
    {
        return RootUi.Build(ui =>
        {
            GameObject info = ui.GamePlayCanvas, done = ui.LevelComplete;
            UIInformationManager m = info.AddComponent<UIInformationManager>();
            m.m_LevelText = Ui<Text>(info.transform, "LevelNumber/level_number");
            m.m_TimerText = Ui<Text>(info.transform, "timer/timer_text");
            m.m_EnemyText = Ui<Text>(info.transform, "enemies/enemies_text");
            m.m_HealthText = Ui<Text>(info.transform, "gameplay_bars/health_bar/health_text");
            m.m_AmmoText = Ui<Text>(info.transform, "gameplay_bars/ammo_bar/ammo_text");
            m.SkipTutorialButton = Node(info.transform, "skip_tutorial_button");
            m.m_LevelCompleteEnemyText = Ui<Text>(done.transform, "enemies_text");
            m.m_LevelCompleteTimerText = Ui<Text>(done.transform, "mission_time_text");
            m.m_LevelCompletedInTimeText = Ui<Text>(done.transform, "your_time_text");
            m.m_LevelCompleteWeaponText = Ui<Text>(done.transform, "weapon_text");
            m.m_CongratsWeaponImage = Ui<WeaponImageSwap>(done.transform, "weapon_image");
            m.m_CongratsWeaponImage.gameObject.AddComponent<Image>();
            m.m_CongratsWeaponImage.m_Grey = Sprites(6);
            m.m_CongratsWeaponImage.m_Colour = Sprites(6);
        });
    }

    /// <summary>From now on each level loads with its enemies, the player (whose rig is another job's: it only
    /// registers and keeps the clock), its weapons, the enemy counter and the loader of the "UIPointSystem" scene,
    /// which brings the point system and the result screen.</summary>
    protected static void LevelContent(int enemies)
    {
        EngineHost.SceneContent = scene =>
        {
            if (scene == "UIPointSystem")
            {
                ResultScreen();
                return;
            }
            if (!scene.StartsWith("Level") || scene.Length != 6) return;
            EnemyManager manager = Create<EnemyManager>("Enemies");
            for (int i = 0; i < enemies; i++)
            {
                var enemy = new GameObject("Soldier" + i);
                enemy.transform.SetParent(manager.transform);
                EngineHost.Serialize(enemy.AddComponent<Stats>(), "maxHealth", 100f);
                enemy.AddComponent<Enemy>();
            }
            Create<FPSPlayer>("Player", p => p.enabled = false);
            Create<PlayerWeapons>("Weapons", w => { w.enabled = false; EngineHost.Serialize(w, "settings", WeaponSettings()); });
            new GameObject("CF-Looking");
            Create<EnemyCounter>("EnemyCounter");
            Create<LoadLevelAdditive>("LoadLevelAdditive");
        };
    }

    protected static readonly string[] ResultTexts = { "level", "pointsCollected", "FinishedLevelLabel", "dificultyScore", "timeBonusScore",
        "levelBonusScore", "cubesCollected", "goldText", "finalScore", "finalScoreFly", "OverAllScore", "CubesScore" };

    /// <summary>The "UIPointSystem" scene: the point system and, in its canvas (shown when the level is done), the
    /// result panel with its counters, stars and leaderboard.</summary>
    static void ResultScreen()
    {
        var canvas = new GameObject("ResultCanvas");
        canvas.SetActive(false);
        canvas.AddComponent<UIPoitSystemController>();
        var panel = new GameObject("ResultScreen");
        panel.transform.SetParent(canvas.transform);
        panel.AddComponent<Animator>();
        ResultScreenController result = panel.AddComponent<ResultScreenController>();
        foreach (string text in new[] { "OverallScore/OverallText", "Congratulations/CongratulationText/CongratulationsText",
            "Congratulations/CongratulationText/CongratulationsTextShadow", "Points/PointsText", "NavigationButtons/RetryButton/Text",
            "NavigationButtons/NextButton/Text", "Bonuses/NewHighscore/HighscoreText", "Bonuses/FinalScore/FinalScoreText",
            "Bonuses/DifficultyBonus/DifficultyText", "Bonuses/TimeBonus/TimeText", "Bonuses/CubesCollected/CubesText" })
            Ui<Text>(panel.transform, text);
        foreach (string row in new[] { "Title", "lb_row (0)", "lb_row (1)", "lb_player_row" }) Node(panel.transform, "Leaderboard/" + row);
        LeaderboardManager board = Ui<LeaderboardManager>(panel.transform, "Leaderboard");
        board.buttonStatesColors = new[] { Color.white, Color.black };
        EngineHost.Serialize(board, "allTimeButtonImage", Ui<Image>(panel.transform, "Leaderboard/AllTime"));
        EngineHost.Serialize(board, "leaderboardPathForAmazon", Node(panel.transform, "Leaderboard/Amazon"));
        EngineHost.Serialize(result, "parentCanvas", canvas);
        EngineHost.Serialize(result, "leaderboard", board);
        foreach (string text in ResultTexts) EngineHost.Serialize(result, text, Ui<Text>(panel.transform, "Texts/" + text));
        Animator counters = Ui<Animator>(panel.transform, "Bonuses");
        counters.gameObject.AddComponent<ScoreCounterTrigger>();
        EngineHost.Serialize(result, "anim", counters);
        foreach (string anim in new[] { "resultScreenAnim", "leaderboardAnim", "HighscoreAnim", "GlowAnim", "goldAnim" })
            EngineHost.Serialize(result, anim, Ui<Animator>(panel.transform, anim));
        EngineHost.Serialize(result, "GoldObject", Get<Animator>(result, "goldAnim").gameObject);
        EngineHost.Serialize(result, "Congratulations", Node(panel.transform, "Congratulations"));
        EngineHost.Serialize(result, "finalScoreUI", Node(panel.transform, "Bonuses/FinalScore"));
        EngineHost.Serialize(result, "bonusesUI", panel.transform.Find("Bonuses"));
        EngineHost.Serialize(result, "finalScoreLabelUI", panel.transform.Find("Bonuses/FinalScore/FinalScoreText"));
        EngineHost.Serialize(result, "stars", Many<Image>(panel.transform, "Star", 3).Select(i => i.gameObject).ToArray());
        EngineHost.Serialize(result, "starsSprites", Sprites(2));
        EngineHost.Serialize(result, "overAllScoreObj", Ui<Animator>(panel.transform, "OverallScore").gameObject);
        EngineHost.Serialize(result, "totalCubesUI", Ui<Animator>(panel.transform, "TotalCubes").gameObject);
        Create<PointSystemManager>("PointSystem", p => p.resultScreen = result);
    }
}
