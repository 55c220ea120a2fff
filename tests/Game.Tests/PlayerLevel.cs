using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level with the player in it, as the game's scenes hold it: the kept objects of the first scene (Locator,
/// LaunchController with difficulty, times to beat and analytics, InternetPing, BalanceCentral), the root UI
/// (<see cref="RootUi"/>) with the HUD parts the player drives (texts, on-screen buttons, blood, save-me, remove-ads,
/// free ammo, power-up offer, pause screen), then, in the loaded level, the player rig: FPSPlayer with its walker,
/// input and sights, the camera, PlayerWeapons with weapons from a PlayerWeaponSettings.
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

    public static readonly AudioClip Clip = AudioClip.Create("clip", 4410, 1, 44100, false);
    static readonly Sprite Icon = RootUi.Sprite("icon");

    /// <summary>A weapon prefab; its own and its model's Animation hold the clips PlayerWeapons plays.</summary>
    public static Weapon Gun(WeaponID id, bool started = false, int clip = 12, int ammo = 24)
    {
        var go = new GameObject(id.ToString());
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
        w.droppable = !w.unarmed;
        w.bulletsPerClip = w.bulletsToReload = w.bulletsLeft = clip;
        w.ammo = ammo;
        w.weaponMesh = mesh;
        w.mySprite = Icon;
        w.values.damage = 40f;
        w.values.range = 50f;
        w.values.fireRate = 0.1f;
        return w;
    }

    public static Weapon[] Guns()
    {
        return new[] { Gun(WeaponID.Unarmed, true), Gun(WeaponID.M1911, true), Gun(WeaponID.MP5), Gun(WeaponID.AK47, clip: 30, ammo: 60) };
    }

    /// <summary>Starts the game's kept objects and root UI, loads the level, creates the player in it and runs its first frames.</summary>
    public static PlayerLevel Start(string scene = "Level1", Weapon[] weapons = null)
    {
        PlayerLevel level = Game(weapons);
        LoadScene(scene);
        return level;
    }

    /// <summary>The kept objects of the first scene and the root UI, as the game has them when it leaves the menu.</summary>
    public static PlayerLevel Game(Weapon[] weapons = null)
    {
        var level = new PlayerLevel();
        new GameObject("Locator").AddComponent<Locator>();
        level.Launch = Program.Create<LaunchController>("LaunchController", c =>
        {
            EngineHost.Serialize(c, "_levels", 6);
            c.gameObject.AddComponent<DynamicDifficultyManager>().m_TimesToDieToLower = 3;
            TimeManager time = c.gameObject.AddComponent<TimeManager>();
            time.m_MinutesToBeat = new[] { 1, 2, 2, 3, 3, 4 };
            time.m_SecondsToBeat = new[] { 5, 0, 30, 0, 30, 0 };
            c.gameObject.AddComponent<AnalyticsManager>();
        });
        // The reachability check reads a file here, which answers as a reachable server does.
        InternetPing ping = Program.Create<InternetPing>("InternetPing", c => c.m_PingAddress = new Uri(typeof(PlayerLevel).Assembly.Location).AbsoluteUri);
        Program.Create<BalanceCentral>("BalanceCentral", c =>
        {
            EngineHost.Serialize(c, "others_invulnerabilityDuration", 3);
            EngineHost.Serialize(c, "level1_numberOfClips", 200f);
        });
        level.settings = ScriptableObject.CreateInstance<PlayerWeaponSettings>();
        EngineHost.Serialize(level.settings, "weapons", weapons ?? Guns());
        EngineHost.Serialize(level.settings, "unlockables", new[] { WeaponID.Shotgun, WeaponID.MP5, WeaponID.AK47, WeaponID.M4, WeaponID.Sniper, WeaponID.Bow });
        level.Ui = RootUi.Build(ui => level.Hud(ui, level.settings));
        // The power-ups held, loaded at the level select as its power-up offer does.
        PowerUp.Load();
        EngineHost.RunUntil(() => ping.m_InternetAvailable, 2f);
        EngineHost.SceneContent = name => { if (SceneManagement.IsLevel) level.Rig(); };
        return level;
    }

    PlayerWeaponSettings settings;

    public static void LoadScene(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        EngineHost.Step();
        EngineHost.Step();
    }

    /// <summary>The player rig a level's scene holds, created when the level loads.</summary>
    void Rig()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.SetActive(false);
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<AudioSource>();
        player.AddComponent<InputControl>();
        player.AddComponent<FPSRigidBodyWalker>();
        player.AddComponent<Ironsights>();
        player.AddComponent<WorldRecenter>();
        GameObject look = RootUi.Node(player, "CameraRoot");
        look.transform.localPosition = Vector3.up * 0.8f;
        look.AddComponent<SmoothMouseLook>();
        GameObject cam = RootUi.Node(look, "Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<Animation>().AddClip(new AnimationClip(0.35f), "CameraSwitch");
        cam.AddComponent<CameraKick>();

        GameObject weaponObj = RootUi.Node(player, "Weapons", false);
        weaponObj.AddComponent<AudioSource>();
        weaponObj.AddComponent<AudioSource>();
        weaponObj.AddComponent<WeaponEffects>();
        Weapons = weaponObj.AddComponent<PlayerWeapons>();
        Weapons.playerObj = player;
        Weapons.changesnd = Clip;
        EngineHost.Serialize(Weapons, "settings", settings);

        var fade = new GameObject("LevelLoadFade");
        fade.AddComponent<LevelLoadFade>();
        RootUi.Add<Image>(fade, "Overlay");

        FPSPlayer fps = Player = player.AddComponent<FPSPlayer>();
        fps.weaponObj = weaponObj;
        fps.levelLoadFadeObj = fade;
        fps.painFadeObj = Ui.Get<Image>("gameplay/blood");
        fps.children = new[] { weaponObj };
        fps.die = fps.painBig = fps.painLittle = Clip;
        player.SetActive(true);
        weaponObj.SetActive(true);
    }

    /// <summary>A tap with the finger held for a frame, as on the device: the on-screen button is down while the game reads it.</summary>
    public static void Tap(GameObject target)
    {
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
        EngineHost.Run(0.1f);
    }

    void Hud(RootUi ui, PlayerWeaponSettings settings)
    {
        GameObject play = ui.GamePlayCanvas;
        UIInformationManager info = play.AddComponent<UIInformationManager>();
        info.m_TimerText = RootUi.Add<Text>(play, "LevelTimer/timer_txt");
        info.m_EnemyText = RootUi.Add<Text>(play, "Enemies/enemies_txt");
        info.m_HealthText = RootUi.Add<Text>(play, "gameplay_bars/health_bar/health_txt");
        info.m_AmmoText = RootUi.Add<Text>(play, "gameplay_bars/ammo_bar/ammo_txt");
        info.m_LevelText = ui.Get<Text>("gameplay/LevelNumber/level_txt");
        info.SkipTutorialButton = RootUi.Node(play, "skip_tutorial_button", false);

        RootUi.Add<Image>(play, "blood", false).gameObject.AddComponent<BloodController>().FadeRate = 2f;

        GameObject controls = RootUi.Node(play, "controls");
        RootUi.Add<Text>(controls, "gameplay_tap_text");
        Buttons = controls.AddComponent<UIInputManager>();
        foreach (string b in new[] { "m_RightSwapButton", "m_LeftSwapButton", "m_FireButton", "m_ReloadButton", "m_ZoomButton", "m_JumpButton",
            "m_RunButton", "m_CrouchButton", "m_PauseButton", "m_PickUpButton" })
            typeof(UIInputManager).GetField(b).SetValue(Buttons, RootUi.Add<UIButton>(controls, b));
        // The pause button also opens the pause screen, as its click listener in the scene does.
        RootUi.Wire(controls, "m_PauseButton", () => ui.Pause.SetActive(true));

        const string panel = "save_me_popup/save_me_panel/";
        GameObject popup = RootUi.Node(play, "save_me_popup", false);
        SaveLifeScript saveLife = popup.AddComponent<SaveLifeScript>();
        EngineHost.Serialize(saveLife, "saveText", ui.Get<Text>("gameplay/" + panel + "save_me_button/save_me_text"));
        SaveMe = popup.AddComponent<UISaveMe>();
        EngineHost.Serialize(SaveMe, "saveButtonGameObject", ui["gameplay/" + panel + "save_me_button"]);
        EngineHost.Serialize(SaveMe, "noInternetGameObject", ui["gameplay/" + panel + "save_me_no_internet_text"]);
        EngineHost.Serialize(SaveMe, "selfDestructLabel", ui.Get<Text>("gameplay/" + panel + "save_me_timer_text"));
        RootUi.Wire(play, panel + "save_me_button", saveLife.SaveLife);
        RootUi.Wire(play, panel + "save_me_close_button", saveLife.DontSave);

        GameObject offers = RootUi.Node(play, "remove_ads_popup", false);
        RemoveAds = offers.AddComponent<UIRemoveAdsGameplay>();
        foreach (string name in new[] { "freeLife", "freeLifeAmmo", "freeAll", "noInternetGameObject" })
            EngineHost.Serialize(RemoveAds, name, RootUi.Node(offers, name));
        EngineHost.Serialize(RemoveAds, "watchVideo", RootUi.Add<UIButton>(offers, "watch_video_button"));
        EngineHost.Serialize(RemoveAds, "saveLife", saveLife);

        GameObject ammo = ui["gameplay/earn_ammo_popup"];
        EarnAmmo = ammo.AddComponent<EarnAmmoScript>();
        RootUi.Wire(ammo, "free_ammo", EarnAmmo.RewardAmmo);
        ui.Manager.saveMe = SaveMe;
        ui.Manager.m_SaveLifeButton = saveLife;
        ui.Manager.removeAds = RemoveAds;
        ui.Manager.m_EarnAmmoButton = EarnAmmo;

        const string earn = "power_up_earn_panel/";
        GameObject offer = ui["powerup/powerup_panel"];
        PowerUps = offer.AddComponent<PowerUpManager>();
        EngineHost.Serialize(PowerUps, "title", RootUi.Add<Text>(offer, "powerup_title"));
        EngineHost.Serialize(PowerUps, "image", RootUi.Add<Image>(offer, earn + "powerup_image"));
        foreach (string sprite in new[] { "spriteSprint", "spriteSpecialBullet", "spriteDoubleDamage", "spriteBodyArmor" })
            EngineHost.Serialize(PowerUps, sprite, RootUi.Sprite(sprite));
        EngineHost.Serialize(PowerUps, "panelCongratulations", RootUi.Node(offer, "powerup_congratulations_panel"));
        EngineHost.Serialize(PowerUps, "closeButton", RootUi.Node(offer, "close_button"));
        EngineHost.Serialize(PowerUps, "watchVideoTextObject", RootUi.Node(offer, earn + "powerup_earn_button/EarnTxt"));
        object earnPanel = Activator.CreateInstance(typeof(PowerUpManager).GetNestedType("PanelEarn", System.Reflection.BindingFlags.NonPublic));
        EngineHost.Serialize(earnPanel, "main", RootUi.Node(offer, "power_up_earn_panel"));
        EngineHost.Serialize(earnPanel, "buttonGameObject", RootUi.Node(offer, earn + "powerup_earn_button"));
        EngineHost.Serialize(earnPanel, "noThanksGameObject", RootUi.Node(offer, earn + "powerup_close_button"));
        EngineHost.Serialize(earnPanel, "noInternetGameObject", RootUi.Node(offer, earn + "no_internet_text"));
        EngineHost.Serialize(PowerUps, "panelEarn", earnPanel);
        RootUi.Wire(offer, earn + "powerup_earn_button", PowerUps.EarnPowerUp);
        RootUi.Wire(offer, earn + "powerup_close_button", PowerUps.NoThanks);
        foreach (PowerUp.Type type in new[] { PowerUp.Type.bullet, PowerUp.Type.bulletRIP, PowerUp.Type.armor, PowerUp.Type.speed })
        {
            PowerUpSwapScript icon = RootUi.Add<PowerUpSwapScript>(ui.PowerUpCanvas, "held/" + type);
            icon.gameObject.AddComponent<Image>();
            icon.m_Type = type;
            icon.m_Colour = RootUi.Sprite("colour");
            icon.m_Grey = RootUi.Sprite("grey");
        }

        GameObject pause = ui.Pause;
        RootUi.Add<Text>(pause, "pause_panel/pause_buttons/pause_resume_button/pause_resume_button_text");
        Pause = pause.AddComponent<PauseManager>();
        RootUi.Wire(pause, "pause_panel/pause_buttons/pause_resume_button", Pause.ClosePauseCanvas);
        Pause.m_TimeText = RootUi.Add<Text>(pause, "pause_panel/time_text");
        Pause.m_EnemyText = RootUi.Add<Text>(pause, "pause_panel/enemy_text");
        Pause.m_MissionText = RootUi.Add<Text>(pause, "pause_panel/mission_text");
        Pause.m_WeaponName = RootUi.Add<Text>(pause, "pause_panel/weapon_name");
        Pause.m_MissionRewardImage = RootUi.Add<Image>(pause, "pause_panel/reward_image");
        Pause.m_OtherGameNameField = RootUi.Add<Text>(pause, "pause_panel/other_game/name");
        Pause.m_OtherGameSpriteField = RootUi.Add<Image>(pause, "pause_panel/other_game/image");
        Pause.m_OtherGames = new[] { new OtherGamesButtonObj { GameName = "Other", GameLink = "https://store.example/other", GameImage = Icon } };
        foreach (string slot in new[] { "LeftWeapon", "MidWeapon", "RightWeapon" })
            typeof(PauseManager).GetField(slot).SetValue(Pause, new WeaponSelectionObj
            {
                WeaponImg = RootUi.Add<Image>(pause, "pause_panel/weapons/" + slot),
                WeaponAmmo = RootUi.Add<Text>(pause, "pause_panel/weapons/" + slot + "/ammo"),
            });
        object reward = new UIWeaponReward();
        EngineHost.Serialize(reward, "settings", settings);
        EngineHost.Serialize(reward, "element", new[] { new UIWeaponReward.Element { id = WeaponID.Shotgun, sprUnlock = RootUi.Sprite("won"), sprLock = RootUi.Sprite("locked") } });
        EngineHost.Serialize(Pause, "weaponReward", reward);
    }
}
