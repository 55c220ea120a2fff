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
        Stats stats = machine.GetComponent<Stats>();
        Transform eye = Camera.main.transform;
        for (int i = 0; i < 2; i++)
        {
            eye.LookAt(machine.transform.position + Vector3.up);
            var shot = Object.Instantiate(bolt, eye.position, eye.rotation).GetComponent<ArrowController>();
            shot.mainCamTransform = eye;
            shot.GetComponent<Rigidbody>().velocity = eye.forward * 40f;
            Assert.Equal(1, Collide(1f, () => machine.enemy.Dead || stats.Health < 100f - 60f * i, machine));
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

    static readonly AudioClip[] TankSounds = Enumerable.Range(0, 4).Select(i => AudioClip.Create("tank" + i, 4410, 1, 44100, false)).ToArray();

    /// <summary>The level's vehicles as its scene holds them: NPCVehicles (FindAllVehicles) with a Tank (references,
    /// velocity; its body the second child, with hull, turret head, cannon, barrel and muzzle) and its WayPoints.</summary>
    static GameObject Vehicles(out GameObject tank)
    {
        GameObject vehicles = Node("NPCVehicles");
        Add<FindAllVehicles>(vehicles);
        Transform points = Node("WayPoints", vehicles.transform).transform;
        Transform[] wayPoints = { Node("Point1", points, new Vector3(30f, 0f, 80f)).transform, Node("Point2", points, new Vector3(-30f, 0f, 80f)).transform };

        tank = Node("Tank", vehicles.transform, new Vector3(0f, 0f, 80f));
        Add<GetTankReferences>(tank);
        Add<GetVelocity>(tank);
        GameObject ghosts = Node("Ghosts", tank.transform);
        GameObject body = Node("TankBody", tank.transform, default(Vector3), "Enemy", 13);
        Box(body, new Vector3(3f, 2f, 5f), new Vector3(0f, 1f, 0f));
        Add<NavMeshAgent>(body);
        Add<AudioSource>(body);
        GameObject hull = Node("Hull", body.transform, new Vector3(0f, 0.5f, 0f));
        Add<MeshRenderer>(hull).sharedMaterial = Skin();
        Add<Animator>(hull);
        GameObject head = Node("Head", hull.transform, new Vector3(0f, 0.5f, 0f));
        Add<AudioSource>(head);
        GameObject cannon = Node("Cannon", head.transform);
        Add<MeshRenderer>(cannon).sharedMaterial = new Material((Shader)null);
        GameObject barrel = Node("Barrel", cannon.transform, new Vector3(0f, 0f, 1f));
        Add<Animator>(barrel);
        Add<MeshRenderer>(Node("BarrelMesh", barrel.transform)).sharedMaterial = new Material((Shader)null);
        GameObject muzzle = Node("SpawnPoint", barrel.transform, new Vector3(0f, 0f, 2f));
        Add<AudioSource>(muzzle);

        GameObject shell = Node("Shell");
        Add<Rigidbody>(shell);
        Box(shell, new Vector3(0.3f, 0.3f, 0.6f));
        Add<AudioSource>(shell);
        Add<proyectileController>(shell, p => EngineHost.Serialize(p, "explosionPrefab", EngineHost.Prefab(Node("Explosion"))));

        Add<TankAIController>(body, c => c.audioFX = TankSounds);
        Add<TankStateController>(body);
        Add<TankIdle>(body, c => EngineHost.Serialize(c, "wayPoints", wayPoints));
        Add<TankMovement>(body);
        Add<TankDamaged>(body, c => { EngineHost.Serialize(c, "health", 100f); EngineHost.Serialize(c, "damageDealt", 2); });
        Add<AttackController>(body, c =>
        {
            var fields = new (string, object)[] { ("fireRate", 2f), ("aiming", 2f), ("damage", 10), ("fireRange", 20f), ("attackRange", 60f),
                ("proyectile", EngineHost.Prefab(shell)), ("spawnPoint", muzzle.transform), ("barrel", barrel.transform),
                ("fireParticle", Node("Fire", muzzle.transform)), ("dustParticle", Node("Dust", hull.transform)), ("playerHeightOffset", 1f),
                ("inaccuracyXYDegree", 1f) };
            foreach (var (name, value) in fields) EngineHost.Serialize(c, name, value);
            c.head = head;
            c.GhostObject = Node("GhostObject", ghosts.transform).transform;
            c.GhostObject2 = Node("GhostObject2", ghosts.transform).transform;
        });
        return vehicles;
    }

    // J39: a tank set up by the level's vehicles patrols its waypoints, comes for the player in range, fires shells
    // at the player in firing range, searches where it lost the player, and dies of the player's shots into cubes.
    [Fact]
    public void TankPatrolsAttacksFiresShellsSearchesAndDies()
    {
        Level();
        Activate(Vehicles(out GameObject tank));
        GameObject body = tank.transform.GetChild(1).gameObject;
        var state = body.GetComponent<TankStateController>();
        Assert.Same(player.transform, state.player.transform.parent);
        Assert.Same(cubes, body.GetComponent<TankAIController>().CubeManager);

        PlayerAt(0f, -30f);
        Vector3 start = body.transform.position;
        Assert.Equal(new[] { TankStateController.AIStates._Initialized, TankStateController.AIStates._Idle }, Watch(() => state.myAIState, 5f));
        Assert.True(Vector3.Distance(start, body.transform.position) > 5f);

        PlayerAt(0f, 40f);
        Assert.Equal(TankStateController.AIStates._Attacking, Enumerable.Last(Watch(() => state.myAIState, 2f)));

        PlayerAt(body.transform.position.x, body.transform.position.z - 15f);
        Assert.True(Collide(8f, () => Health < 100f, player) > 0);
        Assert.Equal(TankStateController.AIStates._Firing, state.myAIState);
        Assert.Equal(90f, Health, 3);

        // The pause menu stops the game's time; the tank does not start it again.
        Time.timeScale = 0f;
        EngineHost.Step();
        Assert.Equal(0f, Time.timeScale);
        Time.timeScale = 1f;

        // Behind a wall the tank loses the player, and after isLostTime searches where it last saw the player.
        Vector3 spotted = player.transform.position;
        Box(Activate(Node("Wall", null, (spotted + body.transform.position) * 0.5f)), new Vector3(6f, 4f, 1f));
        Assert.Equal(new[] { TankStateController.AIStates._Firing, TankStateController.AIStates._Searching },
            Watch(() => state.myAIState, 12f, () => state.myAIState == TankStateController.AIStates._Searching));
        Assert.Equal(spotted, body.GetComponent<AttackController>().GhostObject2.position);
        float away = Vector3.Distance(body.transform.position, spotted);
        EngineHost.Run(0.5f);
        Assert.True(Vector3.Distance(body.transform.position, spotted) < away - 1f);

        // The player's shots (Weapon.ApplyDamage) take damageDealt times their points each.
        for (int i = 0; i < 5; i++) body.GetComponent<TankDamaged>().ApplyDamage(10);
        Watch(() => state.myAIState, 0.5f);
        Assert.True(body == null);
        Assert.Equal(10, ActiveCubes);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The vehicles' bullets have a layer of their own, which the vehicles' sight lines leave out.
    const int Bullets = 12;
    static readonly LayerMask Sight = ~(1 << Bullets);

    static GameObject Bullet()
    {
        GameObject bullet = Node("HelicopterBullet", layer: Bullets);
        Add<Rigidbody>(bullet);
        Box(bullet, new Vector3(0.2f, 0.2f, 0.5f));
        Add<HelicopterBullet>(bullet, b => { EngineHost.Serialize(b, "damage", 4); EngineHost.Serialize(b, "speed", 3000f); EngineHost.Serialize(b, "secondsForDestroy", 3f); });
        return EngineHost.Prefab(bullet);
    }

    static void Pools(GameObject vehicle, GameObject bullet, GameObject bomb)
    {
        Add<BulletPooling>(vehicle, c =>
        {
            var fields = new (string, object)[] { ("helicopterBullet", bullet), ("bulletPoolNumber", 20), ("helicopterBomb", bomb), ("bombPoolNumber", 4),
                ("explosionPrefab", EngineHost.Prefab(Node("Explosion"))), ("explosionPoolNumber", 4) };
            foreach (var (name, value) in fields) EngineHost.Serialize(c, name, value);
        });
    }

    static void Serialize(object target, params (string, object)[] fields)
    {
        foreach (var (name, value) in fields) EngineHost.Serialize(target, name, value);
    }

    /// <summary>The helicopter's flight points as the level holds them (HelicopterAuxObjects: the route first, the search
    /// points, the figure-eight points under AuxiliarParentObject), the aiming ghost, and NPCVehicles with the
    /// NPC-Helicopter and its parts, pools of bullets and bombs, renderers and sounds.</summary>
    static HelicopterStatesController Helicopter(Vector3 at)
    {
        GameObject aux = Node("HelicopterAuxObjects");
        GameObject route = Node("FlyingWaypoints", aux.transform);
        GameObject search = Node("SearchingWaypointsParent", aux.transform);
        GameObject eight = Node("AuxiliarParentObject", aux.transform);
        for (int i = 0; i < 3; i++)
        {
            Node("Waypoint" + i, route.transform, at + new Vector3(30f * (i - 1), 0f, 30f * (i % 2)));
            Node("SearchingWaypoint" + i, search.transform, at + new Vector3(20f * (i - 1), 0f, -40f));
        }
        for (int i = 0; i < 4; i++) Node("EightAttackPoint" + i, eight.transform, new Vector3(i < 2 ? 15f : -15f, 0f, i % 2 == 0 ? 10f : -10f));
        Activate(aux);
        Activate(Node("GhostObject"));

        GameObject bullet = Bullet(), bomb = Bullet();
        EngineHost.Serialize(bomb.GetComponent<HelicopterBullet>(), "isBomb", true);

        GameObject vehicles = Node("NPCVehicles");
        Add<FindAllVehicles>(vehicles);
        GameObject heli = Node("NPC-Helicopter", vehicles.transform, at, "Enemy", 13);
        Box(heli, new Vector3(4f, 3f, 8f), new Vector3(0f, 1.5f, 0f));
        Add<NavMeshAgent>(heli);
        Add<AudioSource>(heli);
        var skin = Add<SkinnedMeshRenderer>(Node("Helicopter_obj", heli.transform));
        skin.sharedMaterials = new[] { Skin() };
        var turret = Add<SkinnedMeshRenderer>(Node("Turret_gun", heli.transform));
        turret.sharedMaterial = new Material((Shader)null);
        Transform point = Node("TurretPoint", heli.transform, new Vector3(0f, -0.5f, 3f)).transform;
        Transform gun = Node("TurretGun", point).transform;
        Node("BombInstantiator1", heli.transform, new Vector3(1f, -0.5f, 0f)).transform.Rotate(90f, 0f, 0f);
        Node("BombInstantiator2", heli.transform, new Vector3(-1f, -0.5f, 0f)).transform.Rotate(90f, 0f, 0f);
        Add<HelicopterStatesController>(heli);
        Add<HelicopterMovement>(heli);
        Add<HelicopterChase>(heli, c => EngineHost.Serialize(c, "layerMask", Sight));
        Add<HelicopterAttack>(heli, c =>
        {
            EngineHost.Serialize(c, "layerMask", Sight);
            EngineHost.Serialize(c, "turretPointTransform", point);
            EngineHost.Serialize(c, "turretGunTransform", gun);
            EngineHost.Serialize(c, "bulletInstantiationTransform", Node("Muzzle", gun, new Vector3(0f, 0f, 0.5f)).transform);
        });
        Add<HelicopterSecondaryAttack>(heli);
        Add<HelicopterSearch>(heli, c => EngineHost.Serialize(c, "layerMask", Sight));
        Add<HelicopterAnimations>(heli, c => EngineHost.Serialize(c, "helicopterTransform", Node("Helicopter_anim", heli.transform).transform));
        Add<HelicopterDamage>(heli, c => { EngineHost.Serialize(c, "helicopterSkinnedRenderer", skin); EngineHost.Serialize(c, "turretSkinnedRenderer", turret); });
        Add<HelicopterSoundManager>(heli, c => EngineHost.Serialize(c, "fxAudioSource", Add<AudioSource>(Node("Fx", heli.transform))));
        Pools(heli, bullet, bomb);
        Activate(vehicles);
        return heli.GetComponent<HelicopterStatesController>();
    }

    // J40: a helicopter set up by the level's vehicles takes off and flies its route, chases the player in range, comes
    // down and fires bursts at the player, searches after losing sight of the player, and bursts into cubes when shot down.
    [Fact]
    public void HelicopterTakesOffChasesAttacksSearchesAndIsShotDown()
    {
        Level();
        HelicopterStatesController heli = Helicopter(new Vector3(0f, 0f, 100f));
        NavMeshAgent agent = heli.GetComponent<NavMeshAgent>();
        Assert.Equal(60f, heli.GetChasingDistance());
        Assert.Same(player.transform, heli.HelicopterChaseI.GetPlayerTransform());

        Assert.True(EngineHost.RunUntil(() => agent.baseOffset >= 24f, 3f));
        Assert.Equal(new[] { 0, 1, 2, 0 }, Watch(() => Get<int>(heli.HelicopterMovementI, "waypointsCounter"), 20f).Take(4));
        Assert.Equal("FLYING", Get<object>(heli, "currentState").ToString());

        PlayerAt(heli.transform.position.x, heli.transform.position.z - 50f);
        EngineHost.Step();
        Assert.Equal("CHASING", Get<object>(heli, "currentState").ToString());
        Assert.True(Collide(10f, () => Health < 100f, player) > 0);
        Assert.Equal("ATTACKING", Get<object>(heli, "currentState").ToString());
        Assert.Equal(96f, Health, 3);

        // In a hut the player is out of sight: after secondsToStartSearching the helicopter searches, then flies on.
        Box(Activate(Node("Hut", null, player.transform.position)), new Vector3(4f, 4f, 4f));
        var states = Watch(() => Get<object>(heli, "currentState").ToString(), 25f);
        Assert.Equal(new[] { "ATTACKING", "SEARCHING", "FLYING" }, states);

        heli.HelicopterDamageI.ApplyDamage(600);
        Assert.Equal(0, ActiveCubes);
        heli.HelicopterDamageI.ApplyDamage(600);
        Assert.Equal(10, ActiveCubes);
        EngineHost.Step();
        Assert.True(heli == null);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>A flying drone as the level holds it: its route, its search points (its children, with their parent for a
    /// search), the aiming ghost, and the drone (named as the helicopter, whose bullets it shares) with its parts.</summary>
    FlyingObjectStatesController Drone(Vector3 at)
    {
        GameObject route = Node("DroneRoute");
        var waypoints = Enumerable.Range(0, 3).Select(i => Node("Waypoint" + i, route.transform, at + new Vector3(40f * (i - 1), 15f, 40f * (i % 2)))).ToList();
        Activate(route);
        Transform searchParent = Activate(Node("SearchingWaypointsParent")).transform;
        Transform ghost = Activate(Node("GhostObject")).transform;

        GameObject drone = Node("NPC-Helicopter", null, at, "Enemy", 13);
        Box(drone, new Vector3(3f, 1f, 3f));
        Add<AudioSource>(drone);
        var searching = Enumerable.Range(0, 2).Select(i => Node("SearchingWaypoint" + i, drone.transform, new Vector3(30f * (i * 2 - 1), 0f, 20f))).ToList();
        Transform gun = Node("Turret", drone.transform, new Vector3(0f, -0.6f, 1f)).transform;
        Add<FlyingMovementController>(drone, c => Serialize(c, ("takeOffSpeed", 6f), ("takeOffDistanceLimit", 15f), ("landingSpeed", 6f),
            ("movementSpeed", 10f), ("rotationSpeed", 5f), ("waypointsList", waypoints), ("searchingWaypointsList", searching),
            ("searchingWaypointsParent", searchParent), ("pointToStartDetection", Node("Nose", drone.transform, new Vector3(0f, 0f, 1.6f)).transform),
            ("rangeToDetect", 10f), ("obstaclesLayerMask", (LayerMask)(1 << 15)), ("playerTransform", player.transform),
            ("followObject", Node("Follow", drone.transform).transform), ("minorXValueForShoot", 0.3f)));
        Add<FlyingObjectAttack>(drone, c => Serialize(c, ("listenerRange", 50f), ("attackRange", 30f), ("rangeToSearch", 5f),
            ("turrenGunTransform", gun), ("bulletInstantiationTransform", Node("Muzzle", gun, new Vector3(0f, 0f, 0.5f)).transform),
            ("layerMask", Sight), ("minmumTurretRotation", -90f), ("maximumTurretRotation", 90f), ("numberOfBulletsPerFire", 3f),
            ("fireRate", 1f), ("bulletRate", 0.2f), ("ghostObject", ghost), ("numberOfBulletsPerFireForEight", 2f), ("fireRateForEight", 0.5f),
            ("bulletRateForEight", 0.1f), ("turretAngles", 30f)));
        Add<FlyingObjectAnimations>(drone, c => Serialize(c, ("helicopterTransform", Node("Body", drone.transform).transform),
            ("frontTiltDegrees", 10f), ("backTiltDegrees", 10f), ("sidesTiltDegrees", 10f)));
        Add<FlyingObjectDamaged>(drone, c => Serialize(c, ("health", 100f), ("damageValue", 2),
            ("vehicleRenderers", new List<MeshRenderer> { Add<MeshRenderer>(Node("Mesh", drone.transform), r => r.sharedMaterial = Skin()) }),
            ("vehicleSkinRenderers", new List<SkinnedMeshRenderer>())));
        Add<FlyingObjectStatesController>(drone, c => Serialize(c, ("cubeManager", cubes), ("numberOfCubes", 1), ("secondsToWaitForChase", 2f),
            ("secondsToWaitForSearching", 2f), ("secondsToStopSearching", 5f), ("secondsToChangeAttack", 8f)));
        Add<HelicopterSoundManager>(drone, c => EngineHost.Serialize(c, "fxAudioSource", Add<AudioSource>(Node("Fx", drone.transform))));
        Pools(drone, Bullet(), Bullet());
        Activate(drone);
        return drone.GetComponent<FlyingObjectStatesController>();
    }

    static string State(FlyingObjectStatesController drone) { return Get<object>(drone, "controllerStates").ToString(); }

    // J41: a flying drone takes off and flies its route, chases the player it sees, attacks in range (facing the player,
    // then flying a figure eight around the player), searches for a player who hides, and bursts into cubes when shot down.
    [Fact]
    public void DroneFliesChasesAttacksInTwoWaysSearchesAndIsShotDown()
    {
        Level();
        FlyingObjectStatesController drone = Drone(new Vector3(0f, 0f, 120f));
        Assert.True(EngineHost.RunUntil(() => drone.transform.position.y >= 15f, 4f));
        Assert.Equal(new[] { 0, 1, 2, 0 }, Watch(() => Get<int>(drone.GetComponent<FlyingMovementController>(), "waypointCounter"), 60f).Take(4));
        Assert.Equal("FLIGHT", State(drone));

        PlayerAt(drone.transform.position.x, drone.transform.position.z - 40f);
        Assert.Equal(new[] { "CHASE", "ATTACK" }, Watch(() => State(drone), 10f, () => State(drone) == "ATTACK").Skip(3));
        Assert.True(Collide(3f, () => Health < 100f, player) > 0);

        // The second attack: a figure eight around the player, firing a burst each time it swings out.
        var bullets = Get<List<GameObject>>(drone.GetComponent<BulletPooling>(), "bulletList");
        int fired = 0;
        Watch(() => Get<int>(drone, "attackType"), 10f, () => Get<int>(drone, "attackType") == 1);
        var flying = new HashSet<GameObject>(bullets.Where(b => b.activeSelf));
        Watch(() =>
        {
            fired += bullets.Count(b => b.activeSelf && flying.Add(b));
            flying.RemoveWhere(b => !b.activeSelf);
            return Get<int>(drone, "attackType");
        }, 10f, () => Get<int>(drone, "attackType") == 0);
        Assert.Equal(6, fired);

        // The player hides in a hut: the drone cannot aim and searches.
        Box(Activate(Node("Hut", null, player.transform.position)), new Vector3(4f, 4f, 4f));
        Assert.Equal("SEARCH", Enumerable.Last(Watch(() => State(drone), 5f, () => State(drone) == "SEARCH")));

        drone.GetComponent<FlyingObjectDamaged>().ApplyDamage(30);
        Assert.Equal(0, ActiveCubes);
        drone.GetComponent<FlyingObjectDamaged>().ApplyDamage(30);
        Assert.Equal(10, ActiveCubes);
        EngineHost.Step();
        Assert.True(drone == null);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>A spider bot as the level holds it: an enemy with agent, animator, health whose running out sets off its
    /// charge (the scene's persistent listener), the charge, and its model as first child.</summary>
    static SpiderbotController Spider(Vector3 at)
    {
        GameObject spider = Node("Spiderbot", null, at, "Enemy", 13);
        Box(spider, new Vector3(1f, 0.6f, 1f), new Vector3(0f, 0.3f, 0f));
        Add<SkinnedMeshRenderer>(Node("Model", spider.transform)).sharedMaterial = Skin();
        Add<NavMeshAgent>(spider);
        Add<Animator>(spider);
        Add<AudioSource>(spider);
        ExplosiveObject charge = Add<ExplosiveObject>(spider, e => { e.damage = 40f; e.explosionEffect = EngineHost.Prefab(Node("Blast")); });
        var noHealth = new UnityEngine.Events.UnityEvent();
        noHealth.AddListener(charge.Explode);
        Add<Stats>(spider, s => { s.MaxHealth = 50f; EngineHost.Serialize(s, "events", new Stats.Events { onDamageTaken = new UnityEngine.Events.UnityEvent(), onNoMoreHealth = noHealth }); });
        return Add<SpiderbotController>(spider, c => EngineHost.Serialize(c, "listenRange", 12f));
    }

    // J42: a spider bot idles, chases the player who comes near and blows up by the player, hurting the player; another,
    // shot dead, blows up where it is. Each leaves the enemy count and bursts into cubes.
    [Fact]
    public void SpiderbotChasesAndBlowsUpByThePlayerOrWhenShot()
    {
        Level();
        SpiderbotController spider = Spider(new Vector3(0f, 0f, 20f)), shot = Spider(new Vector3(40f, 0f, 20f));
        Spawn(spider.gameObject);
        Spawn(shot.gameObject);
        EngineHost.Run(1f);
        Assert.Equal("Idle", Get<object>(spider, "spiderState").ToString());
        Assert.Equal(2, enemies.Children);

        PlayerAt(0f, 10f);
        Assert.Equal(new[] { "Idle", "Chase", "Attack" }, Watch(() => Get<object>(spider, "spiderState").ToString(), 6f, () => Get<object>(spider, "spiderState").ToString() == "Attack"));
        Assert.True(spider.GetComponent<Animator>().GetBool("Jump"));
        Assert.True(EngineHost.RunUntil(() => enemies.Children == 1, 1f));
        Assert.InRange(Health, 60f, 99f);
        Assert.Equal(10, ActiveCubes);
        EngineHost.Run(1f);
        Assert.True(spider == null);

        int flying = ActiveCubes;
        shot.GetComponent<Stats>().Damage(50f, Vector3.forward, player.transform.position);
        Assert.Equal(0, enemies.Children);
        Assert.Equal(flying + 10, ActiveCubes);
        EngineHost.Run(1f);
        Assert.True(shot == null);
        Assert.Empty(EngineHost.Exceptions);
    }
}
