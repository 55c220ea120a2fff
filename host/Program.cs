// The start: plays the engine's part for the first scene (Logo), then runs frames until the menu is loaded.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static readonly string[] Scenes =
    {
        "Logo", "Menu", "LevelSelect", "Level1", "Level2", "Level3", "Level4", "Level5", "Level6",
        "Tutorial", "WeaponUpgrade", "Credits", "UIPointSystem", "Cinematic"
    };

    /// <summary>The settings servers and the reachability check answer here (see README).</summary>
    public static string ServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8765/";

    public static int Main()
    {
        EngineHost.RealTime = true;
        Start();
        // The result of this wait becomes the exit code: 0 when Menu became the active scene
        // within ten seconds, otherwise 1.
        bool menu = EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 10f);
        // Three more seconds run whatever the outcome, so the logged scene is where the game
        // settled.
        EngineHost.Run(3f);
        Debug.Log("Active scene: " + SceneManager.GetActiveScene().name);
        return menu ? 0 : 1;
    }

    /// <summary>Creates the Logo scene's objects with their serialized fields and runs its first frames.</summary>
    public static LaunchController Start()
    {
        // Set first, before any component below is created, so the scene list is in place before
        // their Awake or Start runs.
        SceneManager.SetBuildScenes(Scenes);
        // One chained assignment points both the balance host and the cascade settings host at the
        // same server address.
        BalanceCentral.BalanceHost = LoadCascadeSettings.CascadeHost = ServerUrl;
        // Created before the other objects because components look each other up through Locator,
        // and some register with it in Awake.
        new GameObject("Locator").AddComponent<Locator>();

        // Each name is both a serialized field of LaunchController and the name of an inactive
        // child. The log below finds each child by that name and reports whether LaunchController
        // turned it on.
        string[] offers = { "freeLife", "freeLifeAmmo", "freeAll", "noInternetGameObject" };
        LaunchController launch = Create<LaunchController>("LaunchController", c =>
        {
            EngineHost.Serialize(c, "_levels", 6);
            foreach (string offer in offers) EngineHost.Serialize(c, offer, Child(c.gameObject, offer));
        });
        Create<InternetPing>("InternetPing", c => c.m_PingAddress = ServerUrl);

        var content = new LogoChangerScript.Content();
        // A 1×1 sprite gives the logo content something to assign, so the log below can check that
        // the renderer received a sprite.
        EngineHost.Serialize(content, "_sprite", Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero));
        EngineHost.Serialize(content, "_color", Color.black);
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        SpriteRenderer logo = new GameObject("Logo").AddComponent<SpriteRenderer>();
        Create<LogoChangerScript>("LogoChanger", c =>
        {
            EngineHost.Serialize(c, "camera", camera);
            EngineHost.Serialize(c, "spriteRenderer", logo);
            EngineHost.Serialize(c, "content", new[] { content });
        });

        // After one frame, the log reports the studio name, whether LogoChanger set the sprite,
        // and the camera colour it chose.
        EngineHost.Step();
        Debug.Log("Logo: studio " + StudioSettings.Instance.Name + ", sprite " + (logo.sprite != null) + ", colour " + camera.backgroundColor);
        Debug.Log("Prefs: UnityPro=" + PlayerPrefs.GetInt("UnityPro") + " MobileDevice=" + PlayerPrefs.GetInt("MobileDevice"));
        // Waits up to three seconds for LaunchController to have no pending "InternetAvailable"
        // Invoke, so the ping result and offers logged next are settled.
        EngineHost.RunUntil(() => !launch.IsInvoking("InternetAvailable"), 3f);
        Debug.Log("Internet: " + InternetPing.Instance.m_InternetAvailable + "; offers shown: " + string.Join(", ",
            Array.ConvertAll(offers, n => n + "=" + launch.transform.Find(n).gameObject.activeSelf)));
        return launch;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.SetActive(false);
        return go;
    }

    /// <summary>Adds a component to a new object whose fields are set before Awake, as a scene load does.</summary>
    public static T Create<T>(string name, Action<T> serialize) where T : Component
    {
        var go = new GameObject(name);
        // Because the object is inactive, AddComponent holds back Awake and OnEnable.
        // SetActive(true) later runs them with the fields already filled in by serialize.
        go.SetActive(false);
        T component = go.AddComponent<T>();
        serialize(component);
        go.SetActive(true);
        return component;
    }
}
