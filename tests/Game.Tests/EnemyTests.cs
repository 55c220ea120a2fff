using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using Xunit;
using AI = TankStateController.AIStates;

// The enemies in a level, against the player's rig.
public class EnemyTests : EnemyTest
{
    /// <summary>A soldier: collider on the enemy layer, agent, health, state machine, and its gun on a child.</summary>
    static EnemyStateMachine Soldier(Vector3 at, GameObject arrow = null)
    {
        GameObject soldier = Has(Node("Soldier", null, at, "Enemy", 13), typeof(NavMeshAgent), typeof(Enemy));
        Box(soldier, new Vector3(1f, 2f, 1f), new Vector3(0f, 1f, 0f));
        Add<SkinnedMeshRenderer>(soldier, ("sharedMaterial", Skin()));
        Add<Stats>(soldier, ("MaxHealth", 100f));
        GameObject gun = Node("Gun", soldier.transform, new Vector3(0.3f, 1.4f, 0.5f));
        Add<EnemyWeapon>(gun, ("randomShots", 1), ("arrow", arrow), ("muzzleFlash", Add<Light>(Node("Flash", gun.transform)))).audio.source = Add<AudioSource>(gun);
        return Add<EnemyStateMachine>(soldier);
    }

    static GameObject Arrow<T>(params (string, object)[] fields) where T : Component
    {
        GameObject arrow = Node("Arrow");
        Box(arrow, new Vector3(0.1f, 0.1f, 0.6f)).isTrigger = typeof(T) == typeof(ArrowController);
        Add<T>(arrow, fields.Append(("Body", Add<Rigidbody>(arrow))).Where(f => typeof(T).GetField(f.Item1) != null).ToArray());
        return EngineHost.Prefab(arrow);
    }

    // A soldier idles and roams, follows the player who comes near, fires bursts, loses a player who runs off,
    // and dies of the player's crossbow bolts into cubes, leaving the enemy count.
    [Fact]
    public void SoldierRoamsFollowsFiresInBurstsAndDiesOfBolts()
    {
        Level();
        EnemyStateMachine machine = Soldier(new Vector3(0f, 0f, 40f));
        Spawn(machine.gameObject);
        Assert.Equal(new[] { Enemy.State.Init, Enemy.State.Idle, Enemy.State.Roam, Enemy.State.Idle }, Watch(() => machine.state, 12f).Take(4));

        // The player leans to the right: shots hit either the body or the lean collider, each hurting the player once.
        player.transform.Find("LeanCollider").localPosition = new Vector3(0.5f, 0f, 0.6f);
        PlayerAt(0f, 18f);
        var shots = new List<float>();
        var hurt = new List<float>();
        float last = Health;
        var states = Watch(() =>
        {
            if (Health < last) { shots.Add(Time.time); hurt.Add(last - Health); }
            last = Health;
            return machine.state;
        }, 30f, () => shots.Count == 9);
        Assert.Equal(new[] { Enemy.State.Follow, Enemy.State.Attack }, states.Skip(states.Count - 2));
        // Three bursts of three hits, the shots at least fireRate apart, the bursts burstInterval apart.
        float[] gaps = shots.Zip(shots.Skip(1), (a, b) => b - a).ToArray();
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 1, 0, 0 }, gaps.Select(g => g > 1f ? 1 : 0));
        Assert.All(gaps, g => Assert.True(g >= 0.15f && (g < 0.2f || Mathf.Abs(g + 0.33f - 1.5f) < 0.05f), "gap " + g));
        Assert.InRange(Health, 10f, 55f);
        Assert.All(hurt, h => Assert.InRange(h, 5f, 9f));
        Assert.False(machine.GetComponentInChildren<EnemyWeapon>().muzzleFlash.enabled);

        PlayerAt(0f, -60f);
        Assert.Equal(new[] { Enemy.State.Attack, Enemy.State.Follow, Enemy.State.Idle }, Watch(() => machine.state, 1f));

        // The player comes back and shoots bolts (as Weapon.Launch does) into the soldier.
        PlayerAt(machine.transform.position.x, machine.transform.position.z - 12f);
        GameObject bolt = Arrow<ArrowController>(("damage", 60f));
        Transform eye = Camera.main.transform;
        for (int i = 0; i < 2; i++)
        {
            eye.LookAt(machine.transform.position + Vector3.up);
            var shot = Object.Instantiate(bolt, eye.position, eye.rotation).GetComponent<ArrowController>();
            shot.mainCamTransform = eye;
            shot.GetComponent<Rigidbody>().velocity = eye.forward * 40f;
            Assert.Equal(1, Collide(1f, () => machine.GetComponent<Stats>().Health < 100f - 60f * i, machine));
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

    // A soldier's other branches: a wall in the sight line takes a soldier's shots; an archer's arrows hurt the player they reach,
    // and stick in anything else, then go.
    [Fact]
    public void WallsStopShotsAndArrowsHurtThePlayerOrStick()
    {
        Level();
        GameObject wall = Activate(Node("Wall", null, new Vector3(0f, 1f, 5f)));
        Box(wall, new Vector3(4f, 4f, 1f));
        EnemyStateMachine rifle = Soldier(new Vector3(0f, 0f, 12f));
        Spawn(rifle.gameObject);
        EngineHost.Run(4f);
        Assert.Equal(Enemy.State.Attack, rifle.state);
        Assert.Equal(100f, Health);

        EnemyStateMachine archer = Soldier(new Vector3(12f, 0f, 0f), Arrow<ArrowProjectile>(("StickTime", 0.75f)));
        Spawn(archer.gameObject);
        Assert.True(Collide(4f, () => Health < 100f, player) > 0);
        Assert.InRange(Health, 90f, 95f);
        Assert.True(FindArrows().All(a => a.GetComponent<Rigidbody>().velocity != Vector3.zero));

        float health = Health;
        Collide(1.5f, () => FindArrows().Any(a => a.GetComponent<Rigidbody>().isKinematic), Hut(), player);
        ArrowProjectile stuck = FindArrows().First(a => a.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(health, Health);
        EngineHost.Run(0.8f);
        Assert.True(stuck == null);
        Assert.Empty(EngineHost.Exceptions);
    }

    static ArrowProjectile[] FindArrows() { return Object.FindObjectsOfType<ArrowProjectile>(); }

    static GameObject Shell()
    {
        GameObject shell = Has(Node("Shell"), typeof(Rigidbody), typeof(AudioSource));
        Box(shell, new Vector3(0.3f, 0.3f, 0.6f));
        Add<proyectileController>(shell, ("explosionPrefab", EngineHost.Prefab(Node("Explosion"))));
        return EngineHost.Prefab(shell);
    }

    /// <summary>NPCVehicles (FindAllVehicles) with a Tank (references, velocity; its body the second child, with hull,
    /// turret head, cannon, barrel and muzzle) and its WayPoints.</summary>
    static GameObject Tank()
    {
        GameObject vehicles = Has(Node("NPCVehicles"), typeof(FindAllVehicles));
        Transform points = Node("WayPoints", vehicles.transform).transform;
        Transform[] wayPoints = { Node("Point1", points, new Vector3(30f, 0f, 80f)).transform, Node("Point2", points, new Vector3(-30f, 0f, 80f)).transform };
        GameObject tank = Has(Node("Tank", vehicles.transform, new Vector3(0f, 0f, 80f)), typeof(GetTankReferences), typeof(GetVelocity));
        GameObject ghosts = Node("Ghosts", tank.transform);
        GameObject body = Has(Node("TankBody", tank.transform, default(Vector3), "Enemy", 13), typeof(NavMeshAgent), typeof(AudioSource));
        Box(body, new Vector3(3f, 2f, 5f), new Vector3(0f, 1f, 0f));
        GameObject hull = Has(Node("Hull", body.transform, new Vector3(0f, 0.5f, 0f)), typeof(Animator));
        Add<MeshRenderer>(hull, ("sharedMaterial", Skin()));
        GameObject head = Has(Node("Head", hull.transform, new Vector3(0f, 0.5f, 0f)), typeof(AudioSource));
        GameObject cannon = Node("Cannon", head.transform), barrel = Has(Node("Barrel", cannon.transform, new Vector3(0f, 0f, 1f)), typeof(Animator));
        foreach (GameObject mesh in new[] { cannon, Node("BarrelMesh", barrel.transform) }) Add<MeshRenderer>(mesh, ("sharedMaterial", Skin()));
        GameObject muzzle = Has(Node("SpawnPoint", barrel.transform, new Vector3(0f, 0f, 2f)), typeof(AudioSource));

        Add<TankAIController>(body, ("audioFX", Enumerable.Range(0, 4).Select(i => AudioClip.Create("tank" + i, 4410, 1, 44100, false)).ToArray()));
        Has(body, typeof(TankStateController), typeof(TankMovement));
        Add<TankIdle>(body, ("wayPoints", wayPoints));
        Add<TankDamaged>(body, ("health", 100f), ("damageDealt", 2));
        Add<AttackController>(body, ("fireRate", 2f), ("aiming", 2f), ("damage", 10), ("fireRange", 20f), ("attackRange", 60f),
            ("proyectile", Shell()), ("spawnPoint", muzzle.transform), ("barrel", barrel.transform), ("head", head),
            ("fireParticle", Node("Fire", muzzle.transform)), ("dustParticle", Node("Dust", hull.transform)), ("playerHeightOffset", 1f),
            ("inaccuracyXYDegree", 1f), ("GhostObject", Node("GhostObject", ghosts.transform).transform),
            ("GhostObject2", Node("GhostObject2", ghosts.transform).transform));
        return Activate(vehicles).transform.Find("Tank/TankBody").gameObject;
    }

    // A tank set up by the level's vehicles patrols its waypoints, comes for the player in range, fires shells at
    // the player in firing range, leaves a pause alone, searches where it lost the player, and dies of shots into cubes.
    [Fact]
    public void TankPatrolsAttacksFiresShellsSearchesAndDies()
    {
        Level();
        GameObject body = Tank();
        var state = body.GetComponent<TankStateController>();
        Assert.Same(player.gameObject, state.player);
        Assert.Same(player.GetComponent<Rigidbody>(), body.GetComponentInParent<GetVelocity>().player);
        Assert.Same(cubes, body.GetComponent<TankAIController>().CubeManager);

        PlayerAt(0f, -30f);
        Vector3 start = body.transform.position;
        Assert.Equal(new[] { AI._Initialized, AI._Idle }, Watch(() => state.myAIState, 5f));
        Assert.True(Vector3.Distance(start, body.transform.position) > 5f);
        PlayerAt(0f, 40f);
        Assert.Equal(AI._Attacking, Enumerable.Last(Watch(() => state.myAIState, 2f)));

        PlayerAt(body.transform.position.x, body.transform.position.z - 15f);
        Assert.True(Collide(8f, () => Health < 100f, player) > 0);
        Assert.Equal(AI._Firing, state.myAIState);
        Assert.Equal(90f, Health, 3);

        // The pause menu stops the game's time; the tank does not start it again.
        Time.timeScale = 0f;
        EngineHost.Step();
        Assert.Equal(0f, Time.timeScale);
        Time.timeScale = 1f;

        // Behind a wall the tank loses the player, and after isLostTime drives to where it last saw the player.
        Vector3 spotted = player.transform.position;
        Box(Activate(Node("Wall", null, (spotted + body.transform.position) * 0.5f)), new Vector3(6f, 4f, 1f));
        Assert.Equal(new[] { AI._Firing, AI._Searching }, Watch(() => state.myAIState, 12f, () => state.myAIState == AI._Searching));
        Assert.Equal(spotted, body.GetComponent<AttackController>().GhostObject2.position);
        float away = Vector3.Distance(body.transform.position, spotted);
        EngineHost.Run(0.5f);
        Assert.True(Vector3.Distance(body.transform.position, spotted) < away - 1f);
        // There the search ends; the player shows up beyond the tank, and it fires for as long as it sees the player.
        Assert.True(EngineHost.RunUntil(() => state.myAIState != AI._Searching, 9f));
        Vector3 beyond = body.transform.position + (spotted - body.transform.position).normalized * 15f;
        PlayerAt(beyond.x, beyond.z);
        EngineHost.Step();
        Assert.Equal(new[] { AI._Firing }, Watch(() => state.myAIState, 10f));

        // The player's shots (Weapon.ApplyDamage) take damageDealt times their points each.
        for (int i = 0; i < 5; i++) body.GetComponent<TankDamaged>().ApplyDamage(10);
        EngineHost.Run(0.5f);
        Assert.True(body == null);
        Assert.Equal(10, ActiveCubes);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The vehicles' bullets have a layer of their own, which the vehicles' sight lines leave out.
    const int Bullets = 12;
    static readonly LayerMask Sight = ~(1 << Bullets);

    static GameObject Bullet(bool bomb = false)
    {
        GameObject bullet = Has(Node("HelicopterBullet", null, default(Vector3), null, Bullets), typeof(Rigidbody));
        Box(bullet, new Vector3(0.2f, 0.2f, 0.5f));
        Add<HelicopterBullet>(bullet, ("damage", 4), ("speed", 50f), ("secondsForDestroy", 3f), ("isBomb", bomb), ("radiusForAreaDamage", bomb ? 25f : 1f), ("areaDamage", 10f));
        return EngineHost.Prefab(bullet);
    }

    /// <summary>What a flying vehicle shares: its pools, its sounds, and the aiming ghost in the level.</summary>
    static void Parts(GameObject vehicle)
    {
        Add<BulletPooling>(vehicle, ("helicopterBullet", Bullet()), ("bulletPoolNumber", 20), ("helicopterBomb", Bullet(true)), ("bombPoolNumber", 4),
            ("explosionPrefab", EngineHost.Prefab(Node("Explosion"))), ("explosionPoolNumber", 4));
        Add<HelicopterSoundManager>(vehicle, ("fxAudioSource", Add<AudioSource>(Node("Fx", vehicle.transform))));
        Activate(Node("GhostObject"));
    }

    /// <summary>HelicopterAuxObjects (its route first, the search points, the figure-eight points under
    /// AuxiliarParentObject) and NPCVehicles with the NPC-Helicopter and its parts.</summary>
    static HelicopterStatesController Helicopter(Vector3 at)
    {
        GameObject aux = Node("HelicopterAuxObjects");
        Transform route = Node("FlyingWaypoints", aux.transform).transform, search = Node("SearchingWaypointsParent", aux.transform).transform;
        for (int i = 0; i < 3; i++)
        {
            Node("Waypoint" + i, route, at + new Vector3(30f * (i - 1), 0f, 30f * (i % 2)));
            Node("SearchingWaypoint" + i, search, at + new Vector3(20f * (i - 1), 0f, -40f));
        }
        Transform eight = Node("AuxiliarParentObject", aux.transform).transform;
        for (int i = 0; i < 4; i++) Node("EightAttackPoint" + i, eight, new Vector3(i < 2 ? 15f : -15f, 0f, i % 2 == 0 ? 10f : -10f));
        Activate(aux);

        GameObject vehicles = Has(Node("NPCVehicles"), typeof(FindAllVehicles));
        GameObject heli = Has(Node("NPC-Helicopter", vehicles.transform, at, "Enemy", 13), typeof(NavMeshAgent), typeof(AudioSource));
        Box(heli, new Vector3(4f, 3f, 8f), new Vector3(0f, 1.5f, 0f));
        var skin = Add<SkinnedMeshRenderer>(Node("Helicopter_obj", heli.transform), ("sharedMaterials", new[] { Skin() }));
        var turret = Add<SkinnedMeshRenderer>(Node("Turret_gun", heli.transform), ("sharedMaterial", new Material((Shader)null)));
        Transform point = Node("TurretPoint", heli.transform, new Vector3(0f, -0.5f, 3f)).transform, gun = Node("TurretGun", point).transform;
        for (int i = 1; i <= 2; i++) Node("BombInstantiator" + i, heli.transform, new Vector3(3f - 2f * i, -0.5f, 0f)).transform.Rotate(90f, 0f, 0f);
        Has(heli, typeof(HelicopterStatesController), typeof(HelicopterMovement), typeof(HelicopterSecondaryAttack));
        Add<HelicopterChase>(heli, ("layerMask", Sight));
        Add<HelicopterAttack>(heli, ("layerMask", Sight), ("turretPointTransform", point), ("turretGunTransform", gun),
            ("bulletInstantiationTransform", Node("Muzzle", gun, new Vector3(0f, 0f, 0.5f)).transform));
        Add<HelicopterSearch>(heli, ("layerMask", Sight));
        Add<HelicopterAnimations>(heli, ("helicopterTransform", Node("Helicopter_anim", heli.transform).transform));
        Add<HelicopterDamage>(heli, ("helicopterSkinnedRenderer", skin), ("turretSkinnedRenderer", turret));
        Parts(heli);
        Activate(vehicles);
        return heli.GetComponent<HelicopterStatesController>();
    }

    // A helicopter set up by the level's vehicles takes off and flies its route, chases the player in range, comes
    // down and fires at the player, searches after losing sight of the player, and bursts into cubes when shot down.
    [Fact]
    public void HelicopterTakesOffChasesAttacksSearchesAndIsShotDown()
    {
        Level();
        HelicopterStatesController heli = Helicopter(new Vector3(0f, 0f, 100f));
        Assert.Equal(60f, heli.GetChasingDistance());
        Assert.Same(player.transform, heli.HelicopterChaseI.GetPlayerTransform());
        Assert.True(EngineHost.RunUntil(() => heli.GetComponent<NavMeshAgent>().baseOffset >= 24f, 3f));
        Assert.Equal(new[] { 0, 1, 2, 0 }, Watch(() => Get<int>(heli.HelicopterMovementI, "waypointsCounter"), 20f).Take(4));
        Assert.Equal("FLYING", Field(heli, "currentState"));

        PlayerAt(heli.transform.position.x, heli.transform.position.z - 50f);
        EngineHost.Step();
        Assert.Equal("CHASING", Field(heli, "currentState"));
        Assert.True(Collide(10f, () => Health < 100f, player) > 0);
        Assert.Equal("ATTACKING", Field(heli, "currentState"));
        Assert.Equal(96f, Health, 3);

        // In a hut the player is out of sight: after secondsToStartSearching the helicopter searches, then flies on.
        Hut();
        Assert.Equal(new[] { "ATTACKING", "SEARCHING", "FLYING" }, Watch(() => Field(heli, "currentState"), 25f));

        heli.HelicopterDamageI.ApplyDamage(600);
        Assert.Equal(0, ActiveCubes);
        heli.HelicopterDamageI.ApplyDamage(600);
        Assert.Equal(10, ActiveCubes);
        EngineHost.Step();
        Assert.True(heli == null);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The helicopter's second attack: after secondsToChangeAttackType the helicopter circles the player in a figure eight dropping
    // bombs, which hurt the player within their radius where they land; bullets and shells that strike a soldier kill it.
    [Fact]
    public void HelicopterBombsAroundThePlayerAndVehicleFireKillsSoldiers()
    {
        Level();
        HelicopterStatesController heli = Helicopter(new Vector3(0f, 0f, 40f));
        PlayerAt(0f, 20f);
        var attack = Get<HelicopterSecondaryAttack>(heli, "helicopterSecondaryAttack");
        Assert.True(EngineHost.RunUntil(() => Get<bool>(attack, "startSecondaryAttack"), 14f));
        Transform floor = GameObject.Find("Floor").transform;
        float health = Health;
        Assert.True(Collide(6f, () => Health < health, floor) > 0);
        Assert.Contains(health - Health, new[] { 10f, 20f });

        EnemyStateMachine soldier = Soldier(new Vector3(50f, 0f, 0f));
        Spawn(soldier.gameObject);
        EngineHost.Step();
        GameObject shell = Object.Instantiate(Shell(), new Vector3(50f, 1f, -5f), Quaternion.identity);
        shell.GetComponent<Rigidbody>().velocity = Vector3.forward * 20f;
        Assert.Equal(1, Collide(1f, () => soldier.enemy.Dead, soldier));
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal(Enemy.State.Dead, soldier.state);

        // A pooled bullet kills a soldier whose hit box (a trigger) it strikes; back from the pool, it strikes again.
        EnemyStateMachine second = Soldier(new Vector3(60f, 0f, 0f));
        second.GetComponent<BoxCollider>().isTrigger = true;
        Spawn(second.gameObject);
        EngineHost.Step();
        GameObject round = heli.GetComponent<BulletPooling>().GetBullet();
        void Fire(float height, Quaternion towards)
        {
            round.transform.position = new Vector3(60f, height, -5f);
            round.transform.rotation = towards;
            round.SetActive(true);
        }
        Fire(1f, Quaternion.identity);
        Assert.Equal(1, Collide(1f, () => second.enemy.Dead, second));
        Assert.True(EngineHost.RunUntil(() => !round.activeSelf, 4f));
        Fire(3f, Quaternion.Euler(90f, 0f, 0f));
        Collide(1f, () => !round.activeSelf, floor);
        Assert.False(round.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>A drone: its route, its search points (its children, and their parent for a search), and the drone (named
    /// as the helicopter, whose bullets it shares) with its parts.</summary>
    FlyingObjectStatesController Drone(Vector3 at, bool skinned = false)
    {
        GameObject route = Node("DroneRoute");
        var waypoints = Enumerable.Range(0, 3).Select(i => Node("Waypoint" + i, route.transform, at + new Vector3(40f * (i - 1), 15f, 40f * (i % 2)))).ToList();
        Activate(route);
        GameObject drone = Has(Node("NPC-Helicopter", null, at, "Enemy", 13), typeof(AudioSource));
        Box(drone, new Vector3(3f, 1f, 3f));
        Transform gun = Node("Turret", drone.transform, new Vector3(0f, -0.6f, 1f)).transform;
        Add<FlyingMovementController>(drone, ("takeOffSpeed", 6f), ("takeOffDistanceLimit", 15f), ("landingSpeed", 6f), ("movementSpeed", 10f),
            ("rotationSpeed", 5f), ("waypointsList", waypoints), ("searchingWaypointsParent", Activate(Node("SearchingWaypointsParent")).transform),
            ("searchingWaypointsList", Enumerable.Range(0, 2).Select(i => Node("SearchingWaypoint" + i, drone.transform, new Vector3(60f * i - 30f, 0f, 20f))).ToList()),
            ("pointToStartDetection", Node("Nose", drone.transform, new Vector3(0f, 0f, 1.6f)).transform), ("rangeToDetect", 10f),
            ("obstaclesLayerMask", (LayerMask)(1 << 15)), ("playerTransform", player.transform), ("followObject", Node("Follow", drone.transform).transform),
            ("minorXValueForShoot", 0.3f));
        Add<FlyingObjectAttack>(drone, ("listenerRange", 50f), ("attackRange", 30f), ("rangeToSearch", 5f), ("turrenGunTransform", gun),
            ("bulletInstantiationTransform", Node("Muzzle", gun, new Vector3(0f, 0f, 0.5f)).transform), ("layerMask", Sight),
            ("minmumTurretRotation", -90f), ("maximumTurretRotation", 90f), ("numberOfBulletsPerFire", 3f), ("fireRate", 1f), ("bulletRate", 0.2f),
            ("ghostObject", Node("Ghost", null).transform), ("numberOfBulletsPerFireForEight", 2f), ("fireRateForEight", 0.5f),
            ("bulletRateForEight", 0.1f), ("turretAngles", 30f));
        Add<FlyingObjectAnimations>(drone, ("helicopterTransform", Node("Body", drone.transform).transform), ("frontTiltDegrees", 10f),
            ("backTiltDegrees", 10f), ("sidesTiltDegrees", 10f));
        GameObject mesh = Node("Mesh", drone.transform);
        Add<FlyingObjectDamaged>(drone, ("health", 100f), ("damageValue", 2),
            ("vehicleSkinRenderers", skinned ? new List<SkinnedMeshRenderer> { Add<SkinnedMeshRenderer>(mesh, ("sharedMaterial", Skin())) } : new List<SkinnedMeshRenderer>()),
            ("vehicleRenderers", skinned ? new List<MeshRenderer>() : new List<MeshRenderer> { Add<MeshRenderer>(mesh, ("sharedMaterial", Skin())) }));
        Add<FlyingObjectStatesController>(drone, ("cubeManager", cubes), ("numberOfCubes", 1), ("secondsToWaitForChase", 2f),
            ("secondsToWaitForSearching", 2f), ("secondsToStopSearching", 5f), ("secondsToChangeAttack", 8f));
        Parts(drone);
        return Activate(drone).GetComponent<FlyingObjectStatesController>();
    }

    // A flying drone takes off and flies its route, chases the player it sees, attacks in range (facing the player,
    // then flying a figure eight around the player, firing on each swing out), searches for a player who hides, and
    // bursts into cubes when shot down. Drones climb over what is in their way in any state, and aim their turret.
    [Fact]
    public void DroneFliesChasesAttacksInTwoWaysSearchesAndIsShotDown()
    {
        Level();
        FlyingObjectStatesController drone = Drone(new Vector3(0f, 0f, 120f));
        Assert.True(EngineHost.RunUntil(() => drone.transform.position.y >= 15f, 4f));
        Assert.Equal(new[] { 0, 1, 2, 0 }, Watch(() => Get<int>(drone.GetComponent<FlyingMovementController>(), "waypointCounter"), 60f).Take(4));
        Assert.Equal("FLIGHT", Field(drone, "controllerStates"));

        PlayerAt(drone.transform.position.x, drone.transform.position.z - 40f);
        Assert.Equal(new[] { "CHASE", "ATTACK" }, Watch(() => Field(drone, "controllerStates"), 10f, () => Field(drone, "controllerStates") == "ATTACK").Skip(3));
        Assert.True(Collide(3f, () => Health < 100f, player) > 0);

        // With the player off to the side, the turret turned toward the player keeps that heading while it is pitched
        // down over the horizontal distance, and while it is tilted to turretAngles for the figure eight's shots.
        var attack = drone.GetComponent<FlyingObjectAttack>();
        Transform turret = drone.transform.Find("Turret");
        Vector3 stood = player.transform.position;
        PlayerAt(drone.transform.position.x + 12f, drone.transform.position.z);
        attack.IsInSight(player.transform.position);
        float heading = turret.localEulerAngles.y;
        Assert.True(attack.AimToPlayer(player.transform.position));
        float pitch = (float)(System.Math.Atan2(drone.transform.position.y - 1f, 12f) * 180 / System.Math.PI) - drone.GetComponent<FlyingObjectAnimations>().GetFrontTiltDegrees();
        float Off(float angle, float from) { return (angle - from + 540f) % 360f - 180f; }
        Assert.Equal(0f, Off(turret.localEulerAngles.x, pitch), 1);
        Assert.Equal(0f, Off(turret.localEulerAngles.y, heading), 1);
        attack.Shoot2();
        Assert.Equal(0f, Off(turret.localEulerAngles.x, 30f), 1);
        Assert.Equal(0f, Off(turret.localEulerAngles.y, heading), 1);
        PlayerAt(stood.x, stood.z);

        // A beam in front of the attacking drone: it climbs over it and holds its place, with no waypoint flight.
        Vector3 hover = drone.transform.position;
        BoxCollider beam = Box(Activate(Node("Beam", null, hover + new Vector3(0f, 0.1f, -6f), null, 15)), new Vector3(20f, 0.4f, 2f));
        Assert.Equal(new[] { "ATTACK" }, Watch(() => Field(drone, "controllerStates"), 1.5f));
        Assert.True(Vector3.Distance(hover, new Vector3(drone.transform.position.x, hover.y, drone.transform.position.z)) < 0.1f);
        Assert.True(drone.transform.position.y > beam.bounds.max.y);
        Object.Destroy(beam.gameObject);

        var bullets = Get<List<GameObject>>(drone.GetComponent<BulletPooling>(), "bulletList");
        Watch(() => Get<int>(drone, "attackType"), 10f, () => Get<int>(drone, "attackType") == 1);
        var flying = new HashSet<GameObject>(bullets.Where(b => b.activeSelf));
        int fired = 0;
        Watch(() =>
        {
            fired += bullets.Count(b => b.activeSelf && flying.Add(b));
            flying.RemoveWhere(b => !b.activeSelf);
            return Get<int>(drone, "attackType");
        }, 10f, () => Get<int>(drone, "attackType") == 0);
        Assert.Equal(6, fired);

        Hut();
        Assert.Equal("SEARCH", Enumerable.Last(Watch(() => Field(drone, "controllerStates"), 5f, () => Field(drone, "controllerStates") == "SEARCH")));

        drone.GetComponent<FlyingObjectDamaged>().ApplyDamage(30);
        Assert.Equal(0, ActiveCubes);
        drone.GetComponent<FlyingObjectDamaged>().ApplyDamage(30);
        Assert.Equal(10, ActiveCubes);
        EngineHost.Step();
        Assert.True(drone == null);

        // A skinned drone with one material flies its route over two walls on its way, the second one met while it comes
        // down from the first, and bursts into cubes when shot down.
        Vector3 far = player.transform.position + new Vector3(150f, -1f, 0f);
        foreach (var (x, top) in new[] { (14f, 25f), (35f, 30f) })
            Box(Activate(Node("Wall", null, far + new Vector3(-x, top / 2f, 0f), null, 15)), new Vector3(1f, top, 30f));
        drone = Drone(far, true);
        Assert.True(EngineHost.RunUntil(() => drone.transform.position.y > 30f, 15f));
        int cubesBefore = ActiveCubes;
        drone.GetComponent<FlyingObjectDamaged>().ApplyDamage(50);
        Assert.Equal(cubesBefore + 10, ActiveCubes);
        EngineHost.Step();

        // A drone chasing the player climbs over a crane's boom, which leaves the player in sight, with no waypoint flight on top of the chase; the player
        // then hides in a hut close by, and the searching drone turns to its search point before it flies on.
        Vector3 site = far + new Vector3(0f, 0f, 150f);
        drone = Drone(site);
        var moves = drone.GetComponent<FlyingMovementController>();
        Assert.True(EngineHost.RunUntil(() => Get<bool>(moves, "startMoving"), 10f));
        Vector3 ahead = Vector3.Scale(drone.transform.forward, new Vector3(1f, 0f, 1f)).normalized;
        BoxCollider boom = Box(Activate(Node("Boom", null, drone.transform.position + ahead * 10f + Vector3.up * 0.1f, null, 15)), new Vector3(2f, 0.4f, 20f));
        Vector3 target = drone.transform.position + ahead * 45f;
        PlayerAt(target.x, target.z);
        Vector3 was = drone.transform.position;
        float fastest = 0f, highest = 0f;
        var chase = Watch(() =>
        {
            highest = Mathf.Max(highest, drone.transform.position.y);
            Vector3 step = drone.transform.position - was;
            was = drone.transform.position;
            if (Field(drone, "controllerStates") == "CHASE") fastest = Mathf.Max(fastest, new Vector3(step.x, 0f, step.z).magnitude);
            return Field(drone, "controllerStates");
        }, 5f, () => Vector3.Distance(drone.transform.position, player.transform.position) < 35f);
        Assert.Equal("CHASE", chase[chase.Count - 1]);
        Assert.True(highest > boom.bounds.max.y);
        Assert.True(fastest < 10.1f * EngineHost.FrameTime, "chase step " + fastest);
        Vector3 hide = drone.transform.position + ahead * 20f;
        PlayerAt(hide.x, hide.z);
        Hut();
        Assert.Equal(new[] { "CHASE", "SEARCH" }, Watch(() => Field(drone, "controllerStates"), 3f, () => Field(drone, "controllerStates") == "SEARCH"));
        EngineHost.Step();
        Vector3 turning = drone.transform.position;
        EngineHost.Step();
        Assert.Equal(turning, drone.transform.position);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>A spider bot: an enemy with agent, animator, a charge that its health running out sets off (the scene's
    /// persistent listener), and its model as first child.</summary>
    static SpiderbotController Spider(Vector3 at)
    {
        GameObject spider = Has(Node("Spiderbot", null, at, "Enemy", 13), typeof(NavMeshAgent), typeof(Animator), typeof(AudioSource));
        Box(spider, new Vector3(1f, 0.6f, 1f), new Vector3(0f, 0.3f, 0f));
        Add<SkinnedMeshRenderer>(Node("Model", spider.transform), ("sharedMaterial", Skin()));
        var noHealth = new UnityEvent();
        noHealth.AddListener(Add<ExplosiveObject>(spider, ("damage", 40f), ("explosionEffect", EngineHost.Prefab(Node("Blast")))).Explode);
        Add<Stats>(spider, ("MaxHealth", 50f), ("events", new Stats.Events { onDamageTaken = new UnityEvent(), onNoMoreHealth = noHealth }));
        return Add<SpiderbotController>(spider, ("listenRange", 12f));
    }

    // A spider bot idles, chases the player who comes near and blows up by the player, hurting the player; one shot
    // dead blows up where it is; each leaves the enemy count and bursts into cubes. Once the level has ended none blows up.
    [Fact]
    public void SpiderbotChasesAndBlowsUpByThePlayerOrWhenShot()
    {
        Level();
        SpiderbotController spider = Spider(new Vector3(0f, 0f, 20f)), shot = Spider(new Vector3(40f, 0f, 20f)), late = Spider(new Vector3(-40f, 0f, 0f));
        foreach (var s in new[] { spider, shot, late }) Spawn(s.gameObject);
        EngineHost.Run(1f);
        Assert.Equal("Idle", Field(spider, "spiderState"));

        PlayerAt(0f, 10f);
        Assert.Equal(new[] { "Idle", "Chase", "Attack" }, Watch(() => Field(spider, "spiderState"), 6f, () => Field(spider, "spiderState") == "Attack"));
        Assert.True(spider.GetComponent<Animator>().GetBool("Jump"));
        Assert.True(EngineHost.RunUntil(() => enemies.Children == 2, 1f));
        Assert.InRange(Health, 60f, 99f);
        Assert.Equal(10, ActiveCubes);
        EngineHost.Run(1f);
        Assert.True(spider == null);

        int flying = ActiveCubes;
        shot.GetComponent<Stats>().Damage(50f, Vector3.forward, player.transform.position);
        Assert.Equal(1, enemies.Children);
        Assert.Equal(flying + 10, ActiveCubes);

        Locator.Get<PointSystemManager>().levelEndTriggered = true;
        PlayerAt(-40f, 3f);
        float health = Health;
        EngineHost.Run(3f);
        Assert.Equal("Attack", Field(late, "spiderState"));
        Assert.Equal(1, enemies.Children);
        Assert.Equal(health, Health);
        Assert.True(shot == null);
        Assert.Empty(EngineHost.Exceptions);
    }
}
