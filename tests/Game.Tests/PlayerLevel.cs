/*
 * Builds the game state that a level expects, for the player tests. Game creates the first scene's
 * kept objects (Locator, LaunchController with its difficulty, time and analytics parts,
 * InternetPing, BalanceCentral) and a PlayerWeaponSettings with four weapon prefabs. It builds the
 * root UI with the HUD parts that Hud adds, then installs a SceneContent hook. From then on, every
 * load that SceneManagement reports as a level gets a fresh rig from Rig, which reads the shared
 * settings and the root UI. Start is Game plus one scene load, and Tap and Hold press on-screen
 * buttons as a finger would.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static RootUi;

/// <summary>
/// The game as a level finds it: the first scene's kept objects, the root UI (<see cref="RootUi"/>) with the HUD parts
/// the player drives, and, created on each level load as the level's scene holds it, the player rig (FPSPlayer,
/// walker, input, sights, camera, PlayerWeapons with weapons from a PlayerWeaponSettings).
/// </summary>
class PlayerLevel
{
    public LaunchController Launch;
    public RootUi Ui;
    public FPSPlayer Player;
    public PlayerWeapons Weapons;
    public UISaveMe SaveMe;
    public UIRemoveAdsGameplay RemoveAds;
    public EarnAmmoScript EarnAmmo;
    public PowerUpManager PowerUps;
    public PauseManager Pause;
    public UIInputManager Buttons;

    /// <summary>
    /// A 0.1-second mono clip (4410 samples at 44100 Hz), shared by every sound slot of the rig.
    /// </summary>
    public static readonly AudioClip Clip = AudioClip.Create("clip", 4410, 1, 44100, false);
    /// <summary>
    /// One sprite shared by all weapons and the pause screen's other-game entry.
    /// </summary>
    static readonly Sprite Icon = Sprite("icon");

    /// <summary>A web server on this machine that answers every request: the network as the reachability check finds it.</summary>
    static readonly string Reachable = Serve();

    /// <summary>
    /// Serves SettingsServer.Down with an HttpListener; a background thread closes every incoming
    /// response unwritten, which answers with the default 200 status, so any request succeeds.
    /// Being a background thread, the endless loop does not keep the process alive.
    /// </summary>
    static string Serve()
    {
        // The URL must be a valid HttpListener prefix (scheme, host, port and trailing slash), or
        // Prefixes.Add throws.
        string url = SettingsServer.Down;
        var listener = new System.Net.HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        new System.Threading.Thread(() => { while (true) listener.GetContext().Response.Close(); }) { IsBackground = true }.Start();
        return url;
    }

    /// <summary>
    /// Writes a field by name through EngineHost.Serialize; used throughout for fields set by name
    /// rather than through a typed member.
    /// </summary>
    static void Set(object target, string field, object value) { EngineHost.Serialize(target, field, value); }

    /// <summary>A weapon prefab; its own and its model's Animation hold the clips PlayerWeapons plays.</summary>
    static Weapon Gun(WeaponID id, bool started = false, int clip = 12, int ammo = 24)
    {
        var go = new GameObject(id.ToString());
        // The prefab stays inactive, so its components' Awake and OnEnable do not run on it while
        // it is being set up.
        go.SetActive(false);
        // An asset, which no scene load takes away.
        UnityEngine.Object.DontDestroyOnLoad(go);
        go.AddComponent<Animation>().AddClip(new AnimationClip(0.5f), "RifleSprinting");
        var mesh = new GameObject("Mesh");
        mesh.transform.SetParent(go.transform);
        mesh.AddComponent<Animation>().AddClip(new AnimationClip(0.5f), "Neutral");
        Weapon w = go.AddComponent<Weapon>();
        w.id = id;
        w.startedWeapon = started;
        w.unarmed = id == WeaponID.Unarmed;
        // Unarmed is never droppable; every other gun is.
        w.droppable = !w.unarmed;
        // The clip size, the reload amount and the bullets in the clip all equal clip, so a gun
        // starts full; ammo is the reserve, for example 30 and 60 for the AK47 below.
        w.bulletsPerClip = w.bulletsToReload = w.bulletsLeft = clip;
        w.ammo = ammo;
        w.weaponMesh = mesh;
        w.mySprite = Icon;
        // A damage of 40 is the base that the power-up test multiplies by 1.75.
        w.values = new Weapon.Values { damage = 40f, range = 50f, fireRate = 0.1f };
        return w;
    }

    public static PlayerLevel Start(string scene = "Level1")
    {
        // The rig for the loaded scene is made by the SceneContent hook that Game installs, during
        // LoadScene.
        PlayerLevel level = Game();
        LoadScene(scene);
        return level;
    }

    /// <summary>The kept objects of the first scene and the root UI, as the game has them when it leaves the menu.</summary>
    public static PlayerLevel Game()
    {
        var level = new PlayerLevel();
        // Locator is created before the components that tests later fetch through Locator.Get.
        new GameObject("Locator").AddComponent<Locator>();
        level.Launch = Program.Create<LaunchController>("LaunchController", c =>
        {
            // Six levels, matched by six entries in each time array; Level1's target is 1 minute 5
            // seconds, that is 65 seconds, which the clock and pause tests read.
            Set(c, "_levels", 6);
            c.gameObject.AddComponent<DynamicDifficultyManager>().m_TimesToDieToLower = 3;
            TimeManager time = c.gameObject.AddComponent<TimeManager>();
            time.m_MinutesToBeat = new[] { 1, 2, 2, 3, 3, 4 };
            time.m_SecondsToBeat = new[] { 5, 0, 30, 0, 30, 0 };
            c.gameObject.AddComponent<AnalyticsManager>();
        });
        // The ping points at the local server, so the reachability check finds the network up.
        InternetPing ping = Program.Create<InternetPing>("InternetPing", c => c.m_PingAddress = Reachable);
        Program.Create<BalanceCentral>("BalanceCentral", c =>
        {
            Set(c, "others_invulnerabilityDuration", 3);
            Set(c, "level1_numberOfClips", 200f);
        });
        level.settings = ScriptableObject.CreateInstance<PlayerWeaponSettings>();
        // Unarmed and M1911 are carried from the start; MP5 and AK47 only through an unlock or a
        // pickup; the AK47 holds 30 with 60 in reserve.
        Set(level.settings, "weapons", new[] { Gun(WeaponID.Unarmed, true), Gun(WeaponID.M1911, true), Gun(WeaponID.MP5), Gun(WeaponID.AK47, clip: 30, ammo: 60) });
        Set(level.settings, "unlockables", new[] { WeaponID.Shotgun, WeaponID.MP5, WeaponID.AK47, WeaponID.M4, WeaponID.Sniper, WeaponID.Bow });
        // level.settings is assigned above first, because Hud hands it on to the pause screen's
        // weapon reward.
        level.Ui = RootUi.Build(ui => level.Hud(ui, level.settings));
        // The power-ups held, loaded at the level select as its power-up offer does.
        PowerUp.Load();
        EngineHost.Step();
        // The check's answer comes in real time.
        for (int i = 0; i < 500 && !ping.m_InternetAvailable; i++) System.Threading.Thread.Sleep(10);
        // Installed last, so only later loads get a rig; the scene name is ignored and
        // SceneManagement.IsLevel decides.
        EngineHost.SceneContent = name => { if (SceneManagement.IsLevel) level.Rig(); };
        return level;
    }

    /// <summary>
    /// Shared by Hud and every Rig call; Game sets it before either runs.
    /// </summary>
    PlayerWeaponSettings settings;

    public static void LoadScene(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        // Two steps follow the load request, so callers can read ActiveScene and the new rig as
        // soon as this returns.
        EngineHost.Step();
        EngineHost.Step();
    }

    /// <summary>The player rig a level's scene holds, created when the level loads.</summary>
    void Rig()
    {
        var player = new GameObject("Player") { tag = "Player" };
        // The player stays inactive while its parts are added and set, so their Awake runs only at
        // SetActive(true) below, with the fields already filled.
        player.SetActive(false);
        foreach (Type part in new[] { typeof(CapsuleCollider), typeof(AudioSource), typeof(InputControl), typeof(FPSRigidBodyWalker), typeof(Ironsights), typeof(WorldRecenter) })
            player.AddComponent(part);
        GameObject look = Node(player, "CameraRoot");
        look.transform.localPosition = Vector3.up * 0.8f;
        look.AddComponent<SmoothMouseLook>();
        GameObject cam = Node(look, "Main Camera");
        // The MainCamera tag is what lets Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<Animation>().AddClip(new AnimationClip(0.35f), "CameraSwitch");
        cam.AddComponent<CameraKick>();

        GameObject weaponObj = Node(player, "Weapons", false);
        // Two AudioSources and a WeaponEffects on the weapons node.
        foreach (Type part in new[] { typeof(AudioSource), typeof(AudioSource), typeof(WeaponEffects) }) weaponObj.AddComponent(part);
        Weapons = weaponObj.AddComponent<PlayerWeapons>();
        Weapons.playerObj = player;
        Weapons.changesnd = Clip;
        // Each new PlayerWeapons gets the same settings, so every level spawns the same prefabs.
        Set(Weapons, "settings", settings);

        var fade = new GameObject("LevelLoadFade");
        fade.AddComponent<LevelLoadFade>();
        Add<Image>(fade, "Overlay");

        FPSPlayer fps = Player = player.AddComponent<FPSPlayer>();
        fps.weaponObj = weaponObj;
        fps.levelLoadFadeObj = fade;
        // The pain fade is the HUD's blood image, so Rig depends on Ui having been built.
        fps.painFadeObj = Ui.Get<Image>("gameplay/blood");
        fps.children = new[] { weaponObj };
        fps.die = fps.painBig = fps.painLittle = Clip;
        // The player is activated before its weapons node, so the player's parts wake before
        // PlayerWeapons does.
        player.SetActive(true);
        weaponObj.SetActive(true);
    }

    /// <summary>A tap with the finger down for a frame, as on the device, so that the game reads an on-screen button.</summary>
    public static void Tap(GameObject target)
    {
        // Pointer down on each UIButton, one step for the game to read the held state, then
        // RootUi.Tap for the click itself.
        foreach (UIButton b in target.GetComponents<UIButton>()) b.OnPointerDown(null);
        EngineHost.Step();
        RootUi.Tap(target);
    }

    /// <summary>Holds an on-screen button for the given time, then lets go.</summary>
    public static void Hold(UIButton button, float seconds)
    {
        button.OnPointerDown(null);
        EngineHost.Run(seconds);
        button.OnPointerUp(null);
        // Another 0.1 seconds after letting go, so the game also reads the release.
        EngineHost.Run(0.1f);
    }

    /// <summary>
    /// Adds to the root UI the gameplay, save-me, offer, power-up and pause components, each with
    /// the child nodes and fields it reads, and returns the main ones through this object's public
    /// fields.
    /// </summary>
    void Hud(RootUi ui, PlayerWeaponSettings settings)
    {
        GameObject play = ui.GamePlayCanvas, pause = ui.Pause, offer = ui["powerup/powerup_panel"];
        UIInformationManager info = play.AddComponent<UIInformationManager>();
        foreach (string text in new[] { "m_TimerText", "m_EnemyText", "m_HealthText", "m_AmmoText", "m_LevelText" })
            typeof(UIInformationManager).GetField(text).SetValue(info, Add<Text>(play, "info/" + text));
        info.SkipTutorialButton = Node(play, "skip_tutorial_button", false);
        Add<Image>(play, "blood", false).gameObject.AddComponent<BloodController>().FadeRate = 2f;

        GameObject controls = Node(play, "controls");
        Add<Text>(controls, "gameplay_tap_text");
        Buttons = controls.AddComponent<UIInputManager>();
        foreach (string b in new[] { "m_RightSwapButton", "m_LeftSwapButton", "m_FireButton", "m_ReloadButton", "m_ZoomButton", "m_JumpButton",
            "m_RunButton", "m_CrouchButton", "m_PauseButton", "m_PickUpButton" })
            typeof(UIInputManager).GetField(b).SetValue(Buttons, Add<UIButton>(controls, b));
        // The pause button also opens the pause screen, as its click listener in the scene does.
        Wire(controls, "m_PauseButton", () => pause.SetActive(true));

        // The path is relative to the gameplay canvas: Wire and Node take it from play, and ui.Get
        // needs the "gameplay/" prefix.
        const string panel = "save_me_popup/save_me_panel/";
        GameObject popup = Node(play, "save_me_popup", false);
        // The one SaveLifeScript goes both to the manager and to the save-me and remove-ads popups
        // below.
        SaveLifeScript saveLife = ui.Manager.m_SaveLifeButton = popup.AddComponent<SaveLifeScript>();
        Set(saveLife, "saveText", ui.Get<Text>("gameplay/" + panel + "save_me_button/save_me_text"));
        SaveMe = ui.Manager.saveMe = popup.AddComponent<UISaveMe>();
        Set(SaveMe, "saveButtonGameObject", ui["gameplay/" + panel + "save_me_button"]);
        Set(SaveMe, "noInternetGameObject", ui["gameplay/" + panel + "save_me_no_internet_text"]);
        Set(SaveMe, "selfDestructLabel", ui.Get<Text>("gameplay/" + panel + "save_me_timer_text"));
        Wire(play, panel + "save_me_button", saveLife.SaveLife);
        Wire(play, panel + "save_me_close_button", saveLife.DontSave);

        GameObject offers = Node(play, "remove_ads_popup", false);
        RemoveAds = ui.Manager.removeAds = offers.AddComponent<UIRemoveAdsGameplay>();
        // Each node is named after the field it fills, so the tests can look nodes up by those
        // names.
        foreach (string name in new[] { "freeLife", "freeLifeAmmo", "freeAll", "noInternetGameObject" }) Set(RemoveAds, name, Node(offers, name));
        Set(RemoveAds, "watchVideo", Add<UIButton>(offers, "watch_video_button"));
        Set(RemoveAds, "saveLife", saveLife);

        EarnAmmo = ui.Manager.m_EarnAmmoButton = ui["gameplay/earn_ammo_popup"].AddComponent<EarnAmmoScript>();
        Wire(EarnAmmo.gameObject, "free_ammo", EarnAmmo.RewardAmmo);

        const string earn = "power_up_earn_panel/";
        PowerUps = offer.AddComponent<PowerUpManager>();
        Set(PowerUps, "title", Add<Text>(offer, "powerup_title"));
        Set(PowerUps, "image", Add<Image>(offer, earn + "powerup_image"));
        foreach (string sprite in new[] { "spriteSprint", "spriteSpecialBullet", "spriteDoubleDamage", "spriteBodyArmor" }) Set(PowerUps, sprite, Sprite(sprite));
        Set(PowerUps, "panelCongratulations", Node(offer, "powerup_congratulations_panel"));
        Set(PowerUps, "closeButton", Node(offer, "close_button"));
        Set(PowerUps, "watchVideoTextObject", Node(offer, earn + "powerup_earn_button/EarnTxt"));
        // PanelEarn is a non-public nested type, so it is created by reflection and filled field
        // by field before being assigned to panelEarn.
        object earnPanel = Activator.CreateInstance(typeof(PowerUpManager).GetNestedType("PanelEarn", System.Reflection.BindingFlags.NonPublic));
        Set(earnPanel, "main", Node(offer, "power_up_earn_panel"));
        Set(earnPanel, "buttonGameObject", Wire(offer, earn + "powerup_earn_button", PowerUps.EarnPowerUp).gameObject);
        Set(earnPanel, "noThanksGameObject", Wire(offer, earn + "powerup_close_button", PowerUps.NoThanks).gameObject);
        Set(earnPanel, "noInternetGameObject", Node(offer, earn + "no_internet_text"));
        Set(PowerUps, "panelEarn", earnPanel);
        // One held icon per power-up type, each switching between the colour and grey sprites; the
        // tests check the sprite's name.
        foreach (PowerUp.Type type in new[] { PowerUp.Type.bullet, PowerUp.Type.bulletRIP, PowerUp.Type.armor, PowerUp.Type.speed })
        {
            PowerUpSwapScript icon = Add<Image>(ui.PowerUpCanvas, "held/" + type).gameObject.AddComponent<PowerUpSwapScript>();
            icon.m_Type = type;
            icon.m_Colour = Sprite("colour");
            icon.m_Grey = Sprite("grey");
        }

        Add<Text>(pause, "pause_panel/pause_buttons/pause_resume_button/pause_resume_button_text");
        Pause = pause.AddComponent<PauseManager>();
        Wire(pause, "pause_panel/pause_buttons/pause_resume_button", Pause.ClosePauseCanvas);
        foreach (string text in new[] { "m_TimeText", "m_EnemyText", "m_MissionText", "m_WeaponName", "m_OtherGameNameField" })
            typeof(PauseManager).GetField(text).SetValue(Pause, Add<Text>(pause, "pause_panel/" + text));
        Pause.m_MissionRewardImage = Add<Image>(pause, "pause_panel/reward_image");
        Pause.m_OtherGameSpriteField = Add<Image>(pause, "pause_panel/other_game_image");
        Pause.m_OtherGames = new[] { new OtherGamesButtonObj { GameName = "Other", GameLink = "https://store.example/other", GameImage = Icon } };
        // Three weapon slots, each an image with an ammo text as its child.
        foreach (string slot in new[] { "LeftWeapon", "MidWeapon", "RightWeapon" })
            typeof(PauseManager).GetField(slot).SetValue(Pause, new WeaponSelectionObj
            {
                WeaponImg = Add<Image>(pause, "pause_panel/" + slot),
                WeaponAmmo = Add<Text>(pause, "pause_panel/" + slot + "/ammo"),
            });
        object reward = new UIWeaponReward();
        Set(reward, "settings", settings);
        // The reward is the Shotgun; the pause test sees its locked sprite while the goal is not
        // yet met.
        Set(reward, "element", new[] { new UIWeaponReward.Element { id = WeaponID.Shotgun, sprUnlock = Sprite("won"), sprLock = Sprite("locked") } });
        Set(Pause, "weaponReward", reward);
    }
}
