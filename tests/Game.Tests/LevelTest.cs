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
}
