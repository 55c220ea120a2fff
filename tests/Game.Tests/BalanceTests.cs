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
        EngineHost.RunUntil(() => !string.IsNullOrEmpty(Get<string>(central, "jsonToRead")), 12f);
        EngineHost.RealTime = false;
        return central;
    }

    static T Inactive<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>Level 1 as its scene holds it; LevelBalanceManager's lists are filled as the scene was saved.</summary>
    static LevelBalanceManager StartLevel1(out AmmoPickupC17 ammo, out HealthPickup health, out EnemyWeapon weapon, out Stats stats, out FPSRigidBodyWalker walker)
    {
        LoadScene("Level1");
        ammo = new GameObject("Ammo").AddComponent<AmmoPickupC17>();
        health = new GameObject("Health").AddComponent<HealthPickup>();
        weapon = Inactive<EnemyWeapon>("Soldier");
        stats = weapon.gameObject.AddComponent<Stats>();
        stats.MaxHealth = 100f;
        walker = Inactive<FPSRigidBodyWalker>("FPS Player");
        var refs = new object[] { new[] { ammo }, new[] { weapon }, new[] { stats }, new[] { health }, walker };
        LevelBalanceManager manager = Create<LevelBalanceManager>("LevelBalanceManager", c =>
        {
            EngineHost.Serialize(c, "ammoPickupsC17", refs[0]);
            EngineHost.Serialize(c, "enemiesWeapon", refs[1]);
            EngineHost.Serialize(c, "enemiesStats", refs[2]);
            EngineHost.Serialize(c, "healthPickups", refs[3]);
            EngineHost.Serialize(c, "ridigBodyWalker", refs[4]);
        });
        EngineHost.Step();
        return manager;
    }

    // J43: the balance JSON is downloaded, cached and applied to a level.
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

        StartLevel1(out AmmoPickupC17 ammo, out HealthPickup health, out EnemyWeapon weapon, out Stats stats, out FPSRigidBodyWalker walker);

        Assert.Equal(45, ammo.ammoToAdd);       // 30 + 50 %
        Assert.Equal(30, health.healthToAdd);   // 25 + 20 %
        Assert.Equal(6, weapon.damage);         // 5 + 20 %
        Assert.Equal(140f, stats.MaxHealth);    // 100 + 40 %
        Assert.Equal(4.4f, walker.walkSpeed, 4);
        Assert.Equal(7.7f, walker.sprintSpeed, 4);
        Assert.Equal(5, BalanceCentral.instance.GetInvulnerabilityDuration());
        Assert.Equal(100f, BalanceCentral.instance.GetNumberOfClips());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WithNoServerTheCachedFileIsUsedElseTheShippedOne()
    {
        File.WriteAllText(Cache, "{\"OTHERS_INVULNERABILITYDURATION\": 7, \"LEVEL1_AIDAMAGE\": 100}");
        StartBalance(SettingsServer.Down);
        StartLevel1(out _, out _, out EnemyWeapon weapon, out _, out _);
        Assert.Equal(7, BalanceCentral.instance.GetInvulnerabilityDuration());
        Assert.Equal(10, weapon.damage);

        EngineHost.Reset();
        UnityEngine.SceneManagement.SceneManager.SetBuildScenes(Program.Scenes);
        File.Delete(Cache);
        StartBalance(SettingsServer.Down);
        StartLevel1(out AmmoPickupC17 ammo, out _, out weapon, out _, out FPSRigidBodyWalker walker);
        Assert.Equal(3, BalanceCentral.instance.GetInvulnerabilityDuration());
        Assert.Equal(5, weapon.damage);
        Assert.Equal(30, ammo.ammoToAdd);
        Assert.Equal(4f, walker.walkSpeed);
        Assert.False(File.Exists(Cache));
        Assert.Empty(EngineHost.Exceptions);
    }
}
