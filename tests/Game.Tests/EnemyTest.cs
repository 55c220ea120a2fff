using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// A small level as its scene holds it, for the enemies: the objects kept from the first scenes (launch controller,
/// root UI), a floor, the player's rig ("FPS Player" and its lean collider, both tagged Player), the point system, the
/// cube pool and the enemy manager. The tests add their enemies as the scene would and advance frames.
/// </summary>
public abstract class EnemyTest : EngineTest
{
    protected FPSPlayer player;
    protected EnemyManager enemies;
    protected CubePickupManager cubes;

    /// <summary>An object under parent at local position at; a root is made inactive so that its fields are set before
    /// Awake, as a scene load does (Activate brings it to life).</summary>
    protected static GameObject Node(string name, Transform parent = null, Vector3 at = default(Vector3), string tag = null, int layer = 0)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent, false);
        else go.SetActive(false);
        go.transform.localPosition = at;
        if (tag != null) go.tag = tag;
        go.layer = layer;
        return go;
    }

    protected static GameObject Has(GameObject go, params Type[] parts)
    {
        foreach (Type part in parts) go.AddComponent(part);
        return go;
    }

    /// <summary>Adds a T with its serialized fields (or the engine's properties) set as the scene saved them.</summary>
    protected static T Add<T>(GameObject go, params (string, object)[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        foreach (var (name, value) in fields)
        {
            var property = typeof(T).GetProperty(name);
            if (property != null) property.SetValue(c, value);
            else EngineHost.Serialize(c, name, value);
        }
        return c;
    }

    protected static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default(Vector3))
    {
        return Add<BoxCollider>(go, ("size", size), ("center", center));
    }

    /// <summary>A material with a readable texture, which the cubes take their colours from.</summary>
    protected static Material Skin()
    {
        var texture = new Texture2D(64, 64);
        for (int x = 0; x < 64; x++)
            for (int y = 0; y < 64; y++) texture.SetPixel(x, y, Color.green);
        return new Material((Shader)null) { mainTexture = texture };
    }

    protected static GameObject Activate(GameObject root, Transform parent = null)
    {
        if (parent) root.transform.SetParent(parent, true);
        root.SetActive(true);
        return root;
    }

    /// <summary>An enemy of the level's count: a child of the enemy manager.</summary>
    protected GameObject Spawn(GameObject enemy) { return Activate(enemy, enemies.transform); }

    protected int ActiveCubes { get { return cubes.pool.Count(c => c.gameObject.activeSelf); } }

    protected float Health { get { return player.hitPoints; } }

    /// <summary>Moves the player, as walking there would.</summary>
    protected void PlayerAt(float x, float z) { player.transform.position = new Vector3(x, 1f, z); }

    /// <summary>A hut around the player, which hides the player from the enemies.</summary>
    protected BoxCollider Hut() { return Box(Activate(Node("Hut", null, player.transform.position)), new Vector3(4f, 4f, 4f)); }

    protected static string Field(object o, string name) { return Get<object>(o, name).ToString(); }

    /// <summary>Runs frames for the time given (or until until holds) and returns each distinct value read after a frame.</summary>
    protected static List<T> Watch<T>(Func<T> read, float seconds, Func<bool> until = null)
    {
        var seen = new List<T> { read() };
        for (float t = 0f; t < seconds && (until == null || !until()); t += EngineHost.FrameTime)
        {
            EngineHost.Step();
            T value = read();
            if (!EqualityComparer<T>.Default.Equals(value, seen[seen.Count - 1])) seen.Add(value);
        }
        return seen;
    }

    /// <summary>Runs frames (for seconds, or until until holds) playing the engine's contacts: a moving body whose collider,
    /// swept over the frame, meets one of the targets' colliders is sent OnTriggerEnter (either is a trigger) or OnCollisionEnter,
    /// once. Returns the number of contacts.</summary>
    protected static int Collide(float seconds, Func<bool> until, params Component[] targets)
    {
        var met = new HashSet<(Collider, Collider)>();
        for (float t = 0f; t < seconds && (until == null || !until()); t += EngineHost.FrameTime)
        {
            var before = Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic && b.GetComponent<Collider>())
                .Select(b => (collider: b.GetComponent<Collider>(), bounds: b.GetComponent<Collider>().bounds)).ToList();
            EngineHost.Step();
            foreach (var (own, was) in before)
            {
                if (!own || !own.enabled) continue;
                Bounds swept = was;
                swept.Encapsulate(own.bounds.min);
                swept.Encapsulate(own.bounds.max);
                foreach (Collider other in targets.Where(c => c).Select(c => c.GetComponent<Collider>()))
                {
                    Bounds b = other.bounds;
                    if (swept.min.x > b.max.x || swept.max.x < b.min.x || swept.min.y > b.max.y || swept.max.y < b.min.y
                        || swept.min.z > b.max.z || swept.max.z < b.min.z || !met.Add((own, other))) continue;
                    if (own.isTrigger || other.isTrigger) own.SendMessage("OnTriggerEnter", other);
                    else own.SendMessage("OnCollisionEnter", new Collision(other));
                }
            }
        }
        return met.Count;
    }

    protected void Level()
    {
        UnityEngine.Random.InitState(7);
        new GameObject("Locator").AddComponent<Locator>();
        Program.Create<InternetPing>("InternetPing", c => c.m_PingAddress = Program.ServerUrl);
        Program.Create<LaunchController>("LaunchController", c => EngineHost.Serialize(c, "_levels", 6));
        RootUi.Build();
        LoadScene("Level1");

        GameObject level = Node("Level");
        Box(Node("Floor", level.transform), new Vector3(400f, 1f, 400f), new Vector3(0f, -0.5f, 0f));
        Has(Node("HelpText", level.transform), typeof(HelpText), typeof(PointSystemManager));
        Add<UIInformationManager>(Node("UIInformationManager", level.transform), ("m_HealthText", Add<Text>(Node("Health", level.transform))));

        GameObject body = Has(Node("FPS Player", level.transform, new Vector3(0f, 1f, 0f), "Player", 11),
            typeof(CapsuleCollider), typeof(AudioSource), typeof(InputControl), typeof(Ironsights), typeof(FPSRigidBodyWalker));
        // Kinematic: the walker moves the player, and the stand-in has no friction to stop a body that shots push.
        Add<Rigidbody>(body, ("isKinematic", true));
        Has(Node("LeanCollider", body.transform, default(Vector3), "Player", 20), typeof(CapsuleCollider), typeof(LeanColliderDamage));
        Add<Rigidbody>(body.transform.Find("LeanCollider").gameObject, ("isKinematic", true));
        Add<Camera>(Node("Main Camera", body.transform, new Vector3(0f, 0.6f, 0f), "MainCamera"));
        // The weapons are left out here: they stay holstered.
        GameObject weapons = Node("Weapons", body.transform);
        weapons.SetActive(false);
        Add<PlayerWeapons>(weapons, ("activeWeapon", Add<Weapon>(Node("Unarmed", weapons.transform))));
        GameObject pain = Has(Node("Pain", level.transform), typeof(Image), typeof(BloodController));
        pain.SetActive(false);
        player = Add<FPSPlayer>(body, ("weaponObj", weapons), ("painFadeObj", pain.GetComponent<Image>()),
            ("levelLoadFadeObj", EngineHost.Prefab(Has(Node("LevelLoadFade"), typeof(Image), typeof(LevelLoadFade)))));

        GameObject cube = Has(Node("Cube"), typeof(Rigidbody), typeof(BoxCollider), typeof(CubePickup));
        Add<MeshRenderer>(cube, ("sharedMaterial", new Material((Shader)null)));
        cubes = Add<CubePickupManager>(Has(Node("CubePickupManager", level.transform), typeof(AudioSource)),
            ("poolTransform", Node("Pool", level.transform).transform), ("CubePrefab", cube));
        enemies = Add<EnemyManager>(Node("Enemies", level.transform));
        Activate(level);
        EngineHost.Step();
    }
}
