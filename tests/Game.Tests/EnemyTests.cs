using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// J38-J42: the enemies in a level, against the player's rig.
public class EnemyTests : EnemyTest
{
    static readonly AudioClip Shot = AudioClip.Create("shot", 4410, 1, 44100, false);

    /// <summary>A soldier as a level holds it: collider on the enemy layer, agent, health, state machine, and the gun
    /// on a child with its flash and sound.</summary>
    static EnemyStateMachine Soldier(Vector3 at, GameObject arrow = null)
    {
        GameObject soldier = Node("Soldier", null, at, "Enemy", 13);
        Box(soldier, new Vector3(1f, 2f, 1f), new Vector3(0f, 1f, 0f));
        Add<SkinnedMeshRenderer>(soldier).sharedMaterial = Skin();
        Add<NavMeshAgent>(soldier);
        Add<Enemy>(soldier);
        Add<Stats>(soldier).MaxHealth = 100f;
        GameObject gun = Node("Gun", soldier.transform, new Vector3(0.3f, 1.4f, 0.5f));
        Add<EnemyWeapon>(gun, w =>
        {
            w.randomShots = 1;
            w.arrow = arrow;
            w.muzzleFlash = Add<Light>(Node("Flash", gun.transform));
            w.audio.source = Add<AudioSource>(gun);
            w.audio.fireSound = Shot;
        });
        return Add<EnemyStateMachine>(soldier);
    }

    static GameObject PlayerArrow()
    {
        GameObject arrow = Node("Arrow");
        Add<Rigidbody>(arrow);
        Add<BoxCollider>(arrow).isTrigger = true;
        Add<ArrowController>(arrow, a => a.damage = 60f);
        return EngineHost.Prefab(arrow);
    }

    // J38: a soldier idles and roams, follows the player who comes near, fires bursts, loses a player who runs off,
    // and dies of the player's arrows into cubes, leaving the enemy count.
    [Fact]
    public void SoldierRoamsFollowsFiresInBurstsAndDiesOfArrows()
    {
        Level();
        EnemyStateMachine machine = Soldier(new Vector3(0f, 0f, 40f));
        Spawn(machine.gameObject);
        EnemyWeapon gun = machine.GetComponentInChildren<EnemyWeapon>();

        Assert.Equal(new[] { Enemy.State.Init, Enemy.State.Idle, Enemy.State.Roam, Enemy.State.Idle },
            Watch(() => machine.state, 12f).Take(4));

        PlayerAt(0f, 18f);
        var shots = new List<float>();
        float last = Health;
        var states = Watch(() =>
        {
            if (Health < last) shots.Add(Time.time);
            last = Health;
            return machine.state;
        }, 30f, () => shots.Count == 9);
        Assert.Equal(new[] { Enemy.State.Follow, Enemy.State.Attack }, states.Skip(states.Count - 2));
        // Three bursts of three shots, the shots at least fireRate apart, the bursts burstInterval apart.
        float[] gaps = shots.Zip(shots.Skip(1), (a, b) => b - a).ToArray();
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 1, 0, 0 }, gaps.Select(g => g > 1f ? 1 : 0));
        Assert.All(gaps, g => Assert.True(g >= 0.15f && (g < 0.2f || Mathf.Abs(g + 0.33f - 1.5f) < 0.05f), "gap " + g));
        Assert.InRange(Health, 10f, 55f);
        Assert.False(gun.muzzleFlash.enabled);

        PlayerAt(0f, -60f);
        Assert.Equal(new[] { Enemy.State.Attack, Enemy.State.Follow, Enemy.State.Idle }, Watch(() => machine.state, 1f));

        // The player comes back and shoots crossbow bolts (as Weapon.Launch does) into the soldier.
        PlayerAt(machine.transform.position.x, machine.transform.position.z - 12f);
        GameObject bolt = PlayerArrow();
        Transform eye = Camera.main.transform;
        for (int i = 0; i < 2; i++)
        {
            eye.LookAt(machine.transform.position + Vector3.up);
            var shot = Object.Instantiate(bolt, eye.position, eye.rotation).GetComponent<ArrowController>();
            shot.mainCamTransform = eye;
            shot.GetComponent<Rigidbody>().velocity = eye.forward * 40f;
            Assert.True(Strike(shot, machine));
        }
        EngineHost.Step();
        Assert.Equal(Enemy.State.Dead, machine.state);
        EngineHost.Step();
        Assert.Equal(0, enemies.Children);
        Assert.Equal(10, ActiveCubes);
        EngineHost.Run(3.1f);
        Assert.True(machine == null);
        Assert.Empty(EngineHost.Exceptions);
    }
}
