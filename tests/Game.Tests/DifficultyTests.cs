/*
 * Raises the difficulty to 1.4, scales two enemies from it, then counts six deaths through the
 * save-me popup and traces enemy health, the stored death counts and the lowest selection.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Dynamic difficulty. A win raises it; each death opens the save-me popup, which counts it; enough deaths
// lower it and the live enemies rescale their health, never reading past the end of the difficulty table.
public class DifficultyTests : LevelTest
{
    [Fact]
    public void WinsRaiseItDeathsLowerItAndEnemiesFollow()
    {
        Game();
        LoadScene("Level2");
        Difficulty.DifficultySelected(2);
        Difficulty.IncrementDifficulty();
        Difficulty.IncrementDifficulty();
        Assert.Equal(1.4f, Difficulty.GetDifficulty(), 3);
        EnemyManager manager = Create<EnemyManager>("Enemies");
        Stats[] enemies = { Ui<Stats>(manager, "Soldier0"), Ui<Stats>(manager, "Soldier1") };
        foreach (Stats e in enemies)
        {
            Set(e, "maxHealth", 100f);
            e.gameObject.AddComponent<Enemy>();
        }
        // Created inactive so that UISaveMe's serialized references are set before its Awake runs;
        // each later SetActive(true) plus a frame counts one death.
        var popup = new GameObject("SaveMe");
        popup.SetActive(false);
        UISaveMe saveMe = popup.AddComponent<UISaveMe>();
        Set(saveMe, "saveButtonGameObject", Node(saveMe, "Save"));
        Set(saveMe, "noInternetGameObject", Node(saveMe, "NoInternet"));
        Set(saveMe, "selfDestructLabel", Ui<Text>(saveMe, "Timer"));
        // One frame applies the difficulty: a max health of 100 times 1.4 gives 140.
        EngineHost.Step();
        Assert.Equal(140f, enemies[1].Health, 3);
        // Enemy 0 drops to 100 of 140, so the later check shows current health rescaled in
        // proportion: 100 × 1.2 / 1.4 ≈ 85.7.
        enemies[0].Damage(40f, Vector3.zero, Vector3.zero);

        float[] health = new float[6];
        for (int death = 0; death < 6; death++)
        {
            popup.SetActive(true);
            EngineHost.Step();
            popup.SetActive(false);
            health[death] = enemies[1].Health;
        }

        // Only deaths two and four lower the difficulty, by 0.1 each, so health goes 140, 130, 120
        // and then stays at 120.
        Assert.Equal(new[] { 140f, 130f, 130f, 120f, 120f, 120f }, System.Array.ConvertAll(health, h => (float)System.Math.Round(h, 3)));
        Assert.Equal(100f * 1.2f / 1.4f, enemies[0].Health, 3);
        Assert.Equal(1.2f, Difficulty.GetDifficulty(), 3);
        Assert.Equal(6, PlayerPrefs.GetInt("Deaths"));
        Assert.Equal(6, AnalyticsManager.Instance.m_NumberOfDeaths);
        Assert.Empty(EngineHost.Exceptions);

        Difficulty.DifficultySelected(0);
        Difficulty.IncrementDifficulty();
        Assert.Equal(0, Difficulty.GetDifficultyHighlight());
        Assert.Equal(0.8f, Difficulty.GetDifficulty(), 3);
    }
}
