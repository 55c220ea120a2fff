/*
 * Checks the dynamic balance settings. BalanceCentral downloads a JSON of percentage changes for
 * each level and caches it. With no server it uses the cache, and with no cache the shipped
 * values. LevelBalanceManager applies the settings to a level's pickups, enemies and player.
 * StartBalance must run before StartLevel1. The level objects are passed to the manager through
 * its serialized lists.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BalanceTests : EngineTest
{
    static string Cache { get { return Path.Combine(Application.persistentDataPath, "DynamicBalanceSettings.json"); } }

    /// <summary>The first scene's balance objects: they fetch the settings and keep them across scenes.</summary>
    static BalanceCentral StartBalance(string server)
    {
        BalanceCentral.BalanceHost = server;
        BalanceCentral central = Create<BalanceCentral>("BalanceCentral");
        Create<LoadBalanceSettings>("LoadBalanceSettings");
        EngineHost.RealTime = true;
        // Waits up to 12 s of real time until the settings text has been read.
        EngineHost.RunUntil(() => !string.IsNullOrEmpty(Get<string>(central, "jsonToRead")), 12f);
        EngineHost.RealTime = false;
        return central;
    }

    AmmoPickupC17 ammo;
    HealthPickup health;
    EnemyWeapon weapon;
    Stats stats;
    FPSRigidBodyWalker walker;

    /// <summary>Level 1 as its scene holds it (enemies and player not yet started); LevelBalanceManager's lists as saved.</summary>
    void StartLevel1()
    {
        LoadScene("Level1");
        ammo = new GameObject("Ammo").AddComponent<AmmoPickupC17>();
        health = new GameObject("Health").AddComponent<HealthPickup>();
        GameObject soldier = new GameObject("Soldier"), player = new GameObject("FPS Player");
        // The soldier and player are inactive while the manager changes their values.
        soldier.SetActive(false);
        player.SetActive(false);
        weapon = soldier.AddComponent<EnemyWeapon>();
        stats = soldier.AddComponent<Stats>();
        stats.MaxHealth = 100f;
        walker = player.AddComponent<FPSRigidBodyWalker>();
        Create<LevelBalanceManager>("LevelBalanceManager", c =>
        {
            EngineHost.Serialize(c, "ammoPickupsC17", new[] { ammo });
            EngineHost.Serialize(c, "enemiesWeapon", new[] { weapon });
            EngineHost.Serialize(c, "enemiesStats", new[] { stats });
            EngineHost.Serialize(c, "healthPickups", new[] { health });
            EngineHost.Serialize(c, "ridigBodyWalker", walker);
        });
        EngineHost.Step();
    }

    // The balance JSON is downloaded, cached and applied to a level.
    [Fact]
    public void BalanceIsDownloadedCachedAndAppliedToTheLevel()
    {
        using (var server = new SettingsServer())
        {
            BalanceCentral central = StartBalance(server.Url);
            Assert.Contains("/DynamicVariables/com.studio.shooter/balance-settings.json?q=", central.DynamicBalanceURL);
            Assert.True(File.Exists(Cache));
            Assert.Contains("\"level1_aiDamage\": 20", File.ReadAllText(Cache));
        }

        StartLevel1();

        Assert.Equal(45, ammo.ammoToAdd);       // 30 + 50 %
        Assert.Equal(30, health.healthToAdd);   // 25 + 20 %
        Assert.Equal(6, weapon.damage);         // 5 + 20 %
        Assert.Equal(140f, stats.MaxHealth);    // 100 + 40 %
        // Walk speed 4 plus 10 % is 4.4. Both speeds are compared to four decimal places.
        Assert.Equal(4.4f, walker.walkSpeed, 4);
        Assert.Equal(7.7f, walker.sprintSpeed, 4);
        Assert.Equal(5, BalanceCentral.instance.GetInvulnerabilityDuration());
        Assert.Equal(100f, BalanceCentral.instance.GetNumberOfClips());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WithNoServerTheCachedFileIsUsedElseTheShippedOne()
    {
        // The cached keys are in upper case, and the assertions expect them to be read anyway.
        // Invulnerability becomes 7, and level 1 AI damage +100 % turns weapon damage 5 into 10.
        File.WriteAllText(Cache, "{\"OTHERS_INVULNERABILITYDURATION\": 7, \"LEVEL1_AIDAMAGE\": 100}");
        StartBalance(SettingsServer.Down);
        StartLevel1();
        Assert.Equal(7, BalanceCentral.instance.GetInvulnerabilityDuration());
        Assert.Equal(10, weapon.damage);

        // With the cache deleted and no server, the shipped values leave the level as built:
        // invulnerability 3, damage 5, ammo 30, walk speed 4. No cache file is created.
        EngineHost.Reset();
        UnityEngine.SceneManagement.SceneManager.SetBuildScenes(Program.Scenes);
        File.Delete(Cache);
        StartBalance(SettingsServer.Down);
        StartLevel1();
        Assert.Equal(3, BalanceCentral.instance.GetInvulnerabilityDuration());
        Assert.Equal(5, weapon.damage);
        Assert.Equal(30, ammo.ammoToAdd);
        Assert.Equal(4f, walker.walkSpeed);
        Assert.False(File.Exists(Cache));
        Assert.Empty(EngineHost.Exceptions);
    }
}
