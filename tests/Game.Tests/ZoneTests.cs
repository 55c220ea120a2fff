/*
 * Sends the engine's trigger messages straight to level zones and hazards and checks their
 * effects. The targets are enemies, plain objects and a breakable crate, moving elevators and
 * platforms, and the player's health and death. Body makes a tagged object with a box collider,
 * and Touch delivers one trigger message carrying that collider, so no physics simulation is
 * involved. Revive waits, taps the save-me button and waits again, bringing the player back from a
 * death so the next hazard can be tried.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

// Zones and hazards of a level, sent the engine's trigger messages.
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
        // SendMessage calls the named trigger method on every script of the zone's object, passing
        // the other object's collider.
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

        // The pit takes the enemy out of the enemy manager's children while its hit points stay at
        // 100.
        Touch(pit, enemy);
        Assert.Equal(0, enemies.Children);
        Assert.Equal(100f, soldier.hitPoints);

        Touch(fire, hurt, "OnTriggerStay");
        // Two stays in the same frame deal one hit of 30, taking health from 100 to 70; after 1.8
        // s a third stay deals another, down to 40.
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
        // Object.Destroy takes effect at the end of the frame, so the step is needed before the
        // null checks.
        EngineHost.Step();
        // The death plane removes both the untagged target and the rigidbody pickup, while the
        // door fires only for the Player tag.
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
        // A hit of 100 leaves the crate whole. The next hit of 60 breaks it, hiding the mesh,
        // disabling the collider and playing the crash clip.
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
        // 600 steps give both movers time to reach their far point and come back, and the extremes
        // are tracked instead of end positions.
        for (int i = 0; i < 600; i++)
        {
            EngineHost.Step();
            low = Mathf.Min(low, elevator.transform.position.y);
            high = Mathf.Max(high, elevator.transform.position.y);
            near = Mathf.Min(near, platform.transform.position.z);
            far = Mathf.Max(far, platform.transform.position.z);
        }

        // The elevator travels from its start at 0 down to B at -3, and the platform runs from A
        // at z 0 to B at z 4; 0.1 of overshoot is allowed.
        Assert.InRange(low, -3.1f, -2.9f);
        Assert.InRange(high, 0f, 0.1f);
        Assert.InRange(near, -0.1f, 0f);
        Assert.InRange(far, 4f, 4.1f);
    }

    static void Revive(PlayerLevel level)
    {
        EngineHost.Run(1.1f);
        level.Ui.Tap("gameplay/save_me_popup/save_me_panel/save_me_button");
        EngineHost.Run(3.1f);
    }

    [Fact]
    public void ZonesHurtHealAndKillThePlayer()
    {
        // With the armor bonus set, hits on the player are scaled by 0.67, as the expected values
        // below show.
        PlayerPrefs.SetInt("armorBonus", 1);
        PlayerLevel level = PlayerLevel.Start();
        FPSPlayer player = level.Player;
        GameObject body = player.gameObject;
        DamageZone fire = Create<DamageZone>("Fire", z => { z.damage = 30f; z.delay = 1f; });
        HealZone heal = Create<HealZone>("Heal", z => { z.heal = 5f; z.limit = 30f; });
        HealZone spring = Create<HealZone>("Spring", z => z.heal = 5f);
        Death pit = Create<Death>("Pit");
        InstantDeathCollider plane = Create<InstantDeathCollider>("DeathPlane");
        ElevatorCrushCollider crush = Create<ElevatorCrushCollider>("Crush", c => c.squishSnd = PlayerLevel.Clip);
        KillOnExit bounds = Create<KillOnExit>("Bounds");
        EngineHost.Step();

        Touch(fire, body, "OnTriggerStay");
        Touch(fire, body, "OnTriggerStay");
        EngineHost.Run(1.1f);
        Touch(fire, body, "OnTriggerStay");
        // Two hits count, 1.1 s apart, because the back-to-back second stay falls inside the 1 s
        // delay: 100 - 2 × 20.1 = 59.8.
        Assert.Equal(100f - 2 * 30f * 0.67f, player.hitPoints, 3);
        for (int i = 0; i < 120; i++, EngineHost.Step()) if (heal) Touch(heal, body, "OnTriggerStay");
        // The heal zone stops at its limit of 30, taking health from 59.8 to 89.8, and then
        // removes itself like the spring below.
        Assert.Equal(59.8f + 30f, player.hitPoints, 3);
        for (int i = 0; i < 120; i++, EngineHost.Step()) if (spring) Touch(spring, body, "OnTriggerStay");
        Assert.Equal(100f, player.hitPoints);
        Assert.True(heal == null && spring == null);
        // A zone that stays: it gives its limit once, and a player back later with more health keeps it.
        HealZone pool = Create<HealZone>("Pool", z => { z.heal = 5f; z.limit = 10f; z.removeAfterUse = false; });
        EngineHost.Step();
        player.ApplyDamage(30);
        for (int i = 0; i < 60; i++, EngineHost.Step()) Touch(pool, body, "OnTriggerStay");
        // A hit of 30 scales to 20.1, taking health from 100 to 79.9, and the pool then adds its
        // limit of 10.
        Assert.Equal(79.9f + 10f, player.hitPoints, 3);
        player.HealPlayer(50f);
        for (int i = 0; i < 5; i++, EngineHost.Step()) Touch(pool, body, "OnTriggerStay");
        // After healing elsewhere brings the player to 100, further stays in the pool leave health
        // at 100.
        Assert.Equal(100f, player.hitPoints);
        // Left before its limit, it does not take back the health gained elsewhere.
        HealZone well = Create<HealZone>("Well", z => { z.heal = 5f; z.limit = 30f; z.removeAfterUse = false; });
        EngineHost.Step();
        player.hitPoints = 40f;
        Touch(well, body, "OnTriggerStay");
        Touch(well, body, "OnTriggerExit");
        player.HealPlayer(50f);
        for (int i = 0; i < 20; i++, EngineHost.Step()) Touch(well, body, "OnTriggerStay");
        Assert.Equal(100f, player.hitPoints);

        Vector3 start = body.transform.position;
        body.transform.position = new Vector3(0, -40, 0);
        Touch(pit, body);
        Assert.True(level.SaveMe.gameObject.activeSelf);
        Revive(level);
        // The pit opens the save-me popup, and after the revive the player is placed 1.5 units
        // above where they stood before the fall.
        Assert.Equal(start + Vector3.up * 1.5f, body.transform.position);

        Touch(plane, body);
        // The death plane drops health to zero or below and opens the save-me popup, and the crush
        // collider does the same after the next revive.
        Assert.True(player.hitPoints <= 0 && level.SaveMe.gameObject.activeSelf);
        Revive(level);
        Assert.Equal(100f, player.hitPoints);
        Touch(crush, body);
        Assert.True(player.hitPoints <= 0 && level.SaveMe.gameObject.activeSelf);
        Touch(bounds, body, "OnTriggerExit");
        // Leaving the bounds trigger sets the fell-down flag on the save-life button.
        Assert.True(level.Ui.Manager.m_SaveLifeButton.m_FellDown);
        Assert.Empty(EngineHost.Exceptions);
    }
}
