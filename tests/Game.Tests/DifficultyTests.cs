using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J17: dynamic difficulty. A win raises it; each death opens the save-me popup, which counts it; enough deaths
// lower it and the live enemies rescale their health.
public class DifficultyTests : LevelTest
{
    static Stats[] Enemies(int n)
    {
        EnemyManager manager = Create<EnemyManager>("Enemies");
        return Enumerable.Range(0, n).Select(i =>
        {
            var enemy = new GameObject("Soldier" + i);
            enemy.transform.SetParent(manager.transform);
            Stats stats = enemy.AddComponent<Stats>();
            EngineHost.Serialize(stats, "maxHealth", 100f);
            enemy.AddComponent<Enemy>();
            return stats;
        }).ToArray();
    }

    static UISaveMe SaveMe()
    {
        var go = new GameObject("SaveMe");
        go.SetActive(false);
        UISaveMe popup = go.AddComponent<UISaveMe>();
        EngineHost.Serialize(popup, "saveButtonGameObject", Node(popup, "Save"));
        EngineHost.Serialize(popup, "noInternetGameObject", Node(popup, "NoInternet"));
        EngineHost.Serialize(popup, "selfDestructLabel", Ui<Text>(popup, "Timer"));
        return popup;
    }

    static void Die(UISaveMe popup)
    {
        popup.gameObject.SetActive(true);
        EngineHost.Step();
        popup.gameObject.SetActive(false);
    }

    [Fact]
    public void DeathsLowerTheDifficultyAndEnemiesFollowIt()
    {
        Game();
        LoadScene("Level2");
        Difficulty.DifficultySelected(2);
        Stats[] enemies = Enemies(2);
        UISaveMe popup = SaveMe();
        EngineHost.Step();
        Assert.All(enemies, e => Assert.Equal(130f, e.Health, 3));

        enemies[0].Damage(30f, Vector3.zero, Vector3.zero);
        Die(popup);
        Assert.Equal(130f, enemies[1].Health, 3);
        Die(popup);
        Assert.Equal(1.2f, Difficulty.GetDifficulty(), 3);
        Assert.Equal(100f * 1.2f / 1.3f, enemies[0].Health, 3);
        Assert.Equal(120f, enemies[1].Health, 3);
        Assert.Equal(2, PlayerPrefs.GetInt("Deaths"));

        Die(popup);
        Die(popup);
        Assert.Equal(1.2f, Difficulty.GetDifficulty(), 3);
        Assert.Equal(120f, enemies[1].Health, 3);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WinsRaiseTheDifficultyToTheTopAndDeathsBringItDownWithinTheTable()
    {
        Game();
        LoadScene("Level3");
        Difficulty.DifficultySelected(2);
        Difficulty.IncrementDifficulty();
        Difficulty.IncrementDifficulty();
        Difficulty.IncrementDifficulty();
        Assert.Equal(1.4f, Difficulty.GetDifficulty(), 3);
        Stats[] enemies = Enemies(1);
        UISaveMe popup = SaveMe();
        EngineHost.Step();
        Assert.Equal(140f, enemies[0].Health, 3);

        for (int i = 0; i < 6; i++) Die(popup);

        Assert.Equal(1.2f, Difficulty.GetDifficulty(), 3);
        Assert.Equal(120f, enemies[0].Health, 3);
        Assert.Empty(EngineHost.Exceptions);

        Difficulty.DifficultySelected(0);
        Difficulty.IncrementDifficulty();
        Assert.Equal(0, Difficulty.GetDifficultyHighlight());
        Assert.Equal(0.8f, Difficulty.GetDifficulty(), 3);
    }
}
