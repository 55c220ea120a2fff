using UnityEngine;
using UnityEngine.Events;
using Xunit;

// J36: zones and hazards of a level, sent the engine's trigger messages.
public class ZoneTests : EngineTest
{
    static GameObject Body(string name, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name);
        go.tag = tag;
        go.layer = layer;
        go.AddComponent<BoxCollider>();
        return go;
    }

    static void Touch(Component zone, GameObject other, string message = "OnTriggerEnter")
    {
        zone.SendMessage(message, other.GetComponent<Collider>());
    }

    [Fact]
    public void HazardsKillEnemiesRemoveObjectsAndBreakOnce()
    {
        new GameObject("Locator").AddComponent<Locator>();
        EnemyManager enemies = Create<EnemyManager>("Enemies");
        GameObject enemy = Body("Soldier", "Enemy", 13);
        CharacterDamage soldier = enemy.AddComponent<CharacterDamage>();
        enemy.transform.SetParent(enemies.transform);
        GameObject hurt = Body("Hurt", "Enemy", 13);
        CharacterDamage hurtSoldier = hurt.AddComponent<CharacterDamage>();
        Death pit = Create<Death>("Pit");
        InstantDeathCollider plane = Create<InstantDeathCollider>("DeathPlane");
        DamageZone fire = Create<DamageZone>("Fire", z => z.damage = 30f);
        int entered = 0;
        OnTriggerEnterMessage door = Create<OnTriggerEnterMessage>("Door", m =>
        {
            m.targetTag = "Player";
            m.action = new UnityEvent();
            m.action.AddListener(() => entered++);
        });
        EngineHost.Step();

        Touch(pit, enemy);
        Assert.Equal(0, enemies.Children);
        Assert.Equal(100f, soldier.hitPoints);

        Touch(fire, hurt, "OnTriggerStay");
        Touch(fire, hurt, "OnTriggerStay");
        Assert.Equal(70f, hurtSoldier.hitPoints);
        EngineHost.Run(1.8f);
        Touch(fire, hurt, "OnTriggerStay");
        Assert.Equal(40f, hurtSoldier.hitPoints);

        GameObject target = Body("Target");
        GameObject pickup = Body("Pickup");
        pickup.AddComponent<Rigidbody>();
        Touch(plane, target);
        Touch(plane, pickup);
        Touch(door, target);
        EngineHost.Step();
        Assert.True(target == null && pickup == null);
        Assert.Equal(0, entered);
        Touch(door, Body("Player", "Player"));
        Assert.Equal(1, entered);

        GameObject crate = Body("Crate");
        MeshRenderer mesh = crate.AddComponent<MeshRenderer>();
        AudioSource crash = crate.AddComponent<AudioSource>();
        crash.clip = AudioClip.Create("crash", 44100, 1, 44100, false);
        BreakableObject breakable = crate.AddComponent<BreakableObject>();
        EngineHost.Step();
        breakable.ApplyDamage(100f);
        Assert.True(mesh.enabled && !crash.isPlaying);
        breakable.ApplyDamage(60f);
        Assert.False(mesh.enabled || crate.GetComponent<BoxCollider>().enabled);
        Assert.True(crash.isPlaying);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ElevatorsAndPlatformsTurnAtTheirPoints()
    {
        var bottom = new GameObject("B").transform;
        bottom.position = new Vector3(0, -3, 0);
        MovingElevator elevator = Create<MovingElevator>("Elevator", e => { e.pointB = bottom; e.speed = 0.05f; });
        var a = new GameObject("A").transform;
        var b = new GameObject("B").transform;
        b.position = new Vector3(0, 0, 4);
        MovingPlatform platform = Create<MovingPlatform>("Platform", p => { p.pointA = a; p.pointB = b; p.speed = 0.05f; });

        float low = 0, high = 0, near = 0, far = 0;
        for (int i = 0; i < 600; i++)
        {
            EngineHost.Step();
            low = Mathf.Min(low, elevator.transform.position.y);
            high = Mathf.Max(high, elevator.transform.position.y);
            near = Mathf.Min(near, platform.transform.position.z);
            far = Mathf.Max(far, platform.transform.position.z);
        }

        Assert.InRange(low, -3.1f, -2.9f);
        Assert.InRange(high, 0f, 0.1f);
        Assert.InRange(near, -0.1f, 0f);
        Assert.InRange(far, 4f, 4.1f);
    }
}
