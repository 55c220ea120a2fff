/*
 * Builds the menu scene's root UI object by object for tests and gives them lookups and taps on
 * it. StartGame wraps EngineHost.SceneContent so that when "Menu" loads, Build runs and its result
 * becomes Current. It then starts the program and steps until Menu is active. Build makes the root
 * inactive, adds each canvas and child through Node, Add and Wire, sets private fields with
 * EngineHost.Serialize, runs the caller's before hook and only then activates the root. The
 * components therefore wake with every reference in place. The indexer, Get and Tap resolve slash
 * paths under Root.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The game's root UI as the Menu scene holds it: UIManager with PurchaseManager on its object, its canvases (menu,
/// gameplay HUD with bars, joystick and shield panel, power-up, loader, settings, rate us, privacy policy), the child
/// names UIManager.Awake looks up, serialized fields set before activation and the buttons' calls wired as the
/// scene's. Shared by the tests; a test may add or change objects in <c>before</c>, which runs before activation.
/// </summary>
public sealed class RootUi
{
    /// <summary>
    /// The main objects kept for tests to check or change.
    /// </summary>
    public GameObject Root, MenuCanvas, GamePlayCanvas, PowerUpCanvas, Pause, LevelComplete, Invulnerability;
    public UIManager Manager;
    public PurchaseManager Purchases;
    public UIMenu Menu;
    public UIGamePlay GamePlay;
    public Joystick Joystick;
    public UILoading Loader;
    public SettingsManager Settings;
    public RateUsManager RateUs;
    public UIPrivacyPolicy Policy;
    public Slider Health, Ammo, Stamina, CameraSlider, MovementSlider;

    /// <summary>The root UI built at the last load of "Menu" by <see cref="StartGame"/>.</summary>
    public static RootUi Current;

    /// <summary>
    /// Looks up the path with Transform.Find relative to Root. A missing object throws an error
    /// naming the path, instead of failing later on a null.
    /// </summary>
    public GameObject this[string path]
    {
        get
        {
            Transform t = Root.transform.Find(path);
            if (t == null) throw new ArgumentException("no " + path + " under the root UI");
            return t.gameObject;
        }
    }

    /// <summary>
    /// Gives null when the object exists but has no component of type T.
    /// </summary>
    public T Get<T>(string path) { return this[path].GetComponent<T>(); }

    /// <summary>Starts the program (Logo scene), whose load of "Menu" creates the menu scene's objects, and runs until the menu is up.</summary>
    public static RootUi StartGame(Action<RootUi> before = null)
    {
        // The previous hook is kept and called first, so each StartGame wraps whatever content
        // hook was set before it.
        Action<string> previous = EngineHost.SceneContent;
        EngineHost.SceneContent = scene =>
        {
            previous?.Invoke(scene);
            if (scene != "Menu") return;
            RootUi built = Build(before);
            // Current is replaced only when the built Manager is a live object.
            if (built.Manager) Current = built;
        };
        Program.Start();
        EngineHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu", 2f);
        // After Menu is active, one more step lets the newly activated objects run their start-up
        // before the test uses them.
        EngineHost.Step();
        return Current;
    }

    /// <summary>Creates the root UI inactive, lets <paramref name="before"/> change it, then activates it as a scene load does.</summary>
    public static RootUi Build(Action<RootUi> before = null)
    {
        // A Locator is made only when none exists, so a test that created one keeps it.
        if (!Locator.Exists) new GameObject("Locator").AddComponent<Locator>();
        // The ad cascade's download is tested in AdTests; the component stays disabled so that no request goes out.
        if (!LoadCascadeSettings.instance) Program.Create<LoadCascadeSettings>("LoadCascadeSettings", c => c.enabled = false);

        // The root has a RectTransform like a UI object. It is deactivated at once so no component
        // added below wakes until every field is set.
        var ui = new RootUi { Root = new GameObject("UIManager", typeof(RectTransform)) };
        GameObject root = ui.Root;
        root.SetActive(false);
        ui.Manager = root.AddComponent<UIManager>();
        ui.Purchases = root.AddComponent<PurchaseManager>();
        // Both ad components go onto the same "ads" child, because Node finds the existing child
        // instead of making a second one.
        Add<IronSourceAdNetwork>(root, "ads");
        Add<IronSourceAdManager>(root, "ads");

        // Menu canvas.
        GameObject menu = ui.MenuCanvas = Node(root, "menu");
        Node(menu, "leaderboard_button");
        Add<Text>(menu, "main_button_panel/play_button/play_button_text").text = "Play";
        GameObject removeAds = Node(menu, "remove_ads_button");
        ui.Menu = menu.AddComponent<UIMenu>();
        EngineHost.Serialize(ui.Menu, "playButton", Add<UIButton>(menu, "main_button_panel/play_button"));
        EngineHost.Serialize(ui.Menu, "weaponButton", Add<UIButton>(menu, "main_button_panel/weapon_button"));
        EngineHost.Serialize(ui.Menu, "tutorialButton", Add<UIButton>(menu, "main_button_panel/tutorial_button"));
        EngineHost.Serialize(ui.Menu, "removeAdsButton", removeAds);
        EngineHost.Serialize(ui.Menu, "trailerButton", Node(menu, "trailer_button"));
        // Each Wire adds a Button to the named child and registers the menu method as its click
        // listener.
        Wire(menu, "trailer_button", ui.Menu.TrailerButton);
        Wire(menu, "more_games_button", ui.Menu.MoreGamesButton);
        Wire(menu, "credits_button", ui.Menu.CreditButton);
        // A remove-ads purchase hides the menu's remove-ads button.
        ui.Purchases.ToDisappear = new[] { removeAds };

        // Gameplay canvas (HUD).
        GameObject play = ui.GamePlayCanvas = Node(root, "gameplay");
        ui.Health = Add<Slider>(play, "gameplay_bars/health_bar");
        Add<Text>(play, "gameplay_bars/health_bar/healht_bar_text");
        ui.Ammo = Add<Slider>(play, "gameplay_bars/ammo_bar");
        ui.Stamina = Add<Slider>(play, "gameplay_bars/stamina_bar");
        Add<Text>(play, "LevelNumber/level_txt");
        foreach (string text in new[] { "free_ammo_txt", "earn_ammo_popup" }) Add<Text>(play, "earn_ammo_popup/free_ammo/" + text);
        Node(play, "earn_ammo_popup/free_ammo/AdIcon");
        const string saveMe = "save_me_popup/save_me_panel/";
        foreach (string text in new[] { "save_me_title/save_me_title", "save_me_button/save_me_text", "save_me_button/save_me_button_text",
            "save_me_close_button/save_me_close_text", "save_me_death_text", "save_me_timer_text", "save_me_no_internet_text" })
            Add<Text>(play, saveMe + text);
        Node(play, saveMe + "save_me_button/save_me_playicon_Bg");
        ui.Invulnerability = Node(play, "invulnerability_panel");
        ui.Invulnerability.AddComponent<Animator>();
        Add<Text>(play, "invulnerability_panel/shield_count_text");
        GameObject cubes = Node(root, "cubes_panel");
        Add<Text>(cubes, "cubes_text");
        ui.Joystick = Add<Joystick>(play, "joystick");
        ui.Joystick.enabled = false;
        ui.GamePlay = play.AddComponent<UIGamePlay>();
        EngineHost.Serialize(ui.GamePlay, "prevButton", Add<UIButton>(play, "weapon_buttons/prev_button"));
        EngineHost.Serialize(ui.GamePlay, "nextButton", Add<UIButton>(play, "weapon_buttons/next_button"));
        // The tap icon and tap label are created inactive, and the three sprites are named so
        // tests can compare sprite names.
        EngineHost.Serialize(ui.GamePlay, "_normal", new UIGamePlay.Normal
        {
            cubePanel = cubes,
            crosshairs = Add<Image>(play, "crosshairs"),
            tapIcon = Add<Image>(play, "tap_icon", false),
            tapLabel = Add<Text>(play, "tap_label", false),
            tapSprite = Sprite("tap"), swapSprite = Sprite("swap"), noPickupSprite = Sprite("no_pickup"),
        });
        EngineHost.Serialize(ui.GamePlay, "_controls", new UIGamePlay.Controls
        {
            firePanel = Node(play, "fire_panel"),
            fireButtonImage = Add<Image>(play, "fire_panel/fire_button"),
            joystick = ui.Joystick,
            pauseButtonGameObject = Node(play, "pause_button"),
        });
        UIMovementTouch cameraTouch = Add<UIMovementTouch>(play, "camera_touch");

        // Power-up canvas: its first child is the panel that OpenPowerUpScreen shows.
        GameObject powerUp = ui.PowerUpCanvas = Node(root, "powerup", false);
        Node(powerUp, "powerup_panel", false);
        foreach (string text in new[] { "power_up_earn_panel/powerup_earn_button/EarnTxt", "power_up_earn_panel/powerup_close_button",
            "powerup_congratulations_panel/powerup_title (1)", "powerup_congratulations_panel/PowerUp_Message_Txt", "powerup_congratulations_panel/powerup_hint_text" })
            Add<Text>(powerUp, "powerup_panel/" + text);
        Node(powerUp, "powerup_panel/power_up_earn_panel/powerup_earn_button/PlayImage");

        ui.Pause = Node(root, "pause", false);
        ui.LevelComplete = Node(root, "level_complete", false);
        Add<Text>(root, "LeaderboardPanel/LdrBrdLevel/LdrBrdLvLTtl/LdrBrdNavBtns/LdrBrdWeekBtn/LdrBrdNavBtnTxt");
        Node(root, "LeaderboardPanel").SetActive(false);

        // Loader: one tip of the 14 is shown while loading.
        GameObject loading = Node(root, "loading", false);
        Add<Text>(loading, "tip_main_panel/TitleBg/tips_loading_text");
        var tips = new GameObject[14];
        // Every tip starts inactive; the array is given to the loader as its elements.
        for (int i = 0; i < tips.Length; i++) tips[i] = Add<Text>(loading, "tip_main_panel/tip (" + i + ")", false).gameObject;
        ui.Loader = loading.AddComponent<UILoading>();
        Slider loadingBar = Add<Slider>(loading, "loading_bar");
        loadingBar.maxValue = 100;
        EngineHost.Serialize(ui.Loader, "loadingBar", loadingBar);
        EngineHost.Serialize(ui.Loader, "loadingLabel", Add<Text>(loading, "loading_text"));
        EngineHost.Serialize(ui.Loader, "element", tips);

        // Settings popup, opened from the menu and the pause screen.
        GameObject settings = Node(root, "settings", false);
        // Shared path prefixes for the settings rows and the FPS toggle's panel.
        const string line1 = "settings_panel/settings_line (1)/", line2 = "settings_panel/settings_line (2)/", fps = line2 + "settings_toggle_fps_button/toggle_fps_panel/";
        Add<Text>(settings, "settings_panel/settings_header/settings_title_text");
        ui.CameraSlider = Sensitivity(settings, line1 + "camera_slider");
        ui.MovementSlider = Sensitivity(settings, line1 + "movement_slider");
        Add<Text>(settings, fps + "toggle_fps_left/toggle_fps_on_text");
        Add<Text>(settings, fps + "toggle_fps_right/toggle_fps_off_text");
        ui.Settings = settings.AddComponent<SettingsManager>();
        ui.Settings.m_CameraMoveTouch = cameraTouch.gameObject;
        ui.Settings.MyPauseCanvas = ui.Pause;
        ui.Settings.rateUsButton = Node(settings, line2 + "settings_rate_us_button");
        ui.Settings.privacyPolicyButton = Node(settings, line2 + "settings_policy_button");
        // The toggle is held as object so that Serialize writes its private fields on the same
        // instance that is then stored into toggleButton.
        object toggle = new SettingsManager.ToggleButton();
        EngineHost.Serialize(toggle, "left", Add<Image>(settings, fps + "toggle_fps_left"));
        EngineHost.Serialize(toggle, "right", Add<Image>(settings, fps + "toggle_fps_right"));
        EngineHost.Serialize(toggle, "onSprite", Sprite("on"));
        EngineHost.Serialize(toggle, "offSprite", Sprite("off"));
        EngineHost.Serialize(ui.Settings, "toggleButton", toggle);
        // The menu's settings button only activates the settings object.
        Wire(menu, "settings_button", () => settings.SetActive(true));
        Wire(settings, "settings_panel/settings_close_button", ui.Settings.CloseButtonClicked);
        Wire(settings, line2 + "settings_toggle_fps_button", ui.Settings.ToggleFPS);
        Wire(settings, line1 + "restore_defaults_button", ui.Manager.RestoreDefaults);

        // Rate us: five stars, then the face and message with OK.
        GameObject rate = Node(root, "rate_us", false);
        ui.RateUs = rate.AddComponent<RateUsManager>();
        var stars = new GameObject[5];
        for (int i = 0; i < stars.Length; i++)
        {
            // The loop index is copied because each lambda captures the variable itself; without
            // the copy, every star would call SetStars with the final value 5.
            int star = i;
            stars[i] = Add<Image>(rate, "panel_a/stars/star (" + i + ")").gameObject;
            Wire(rate, "panel_a/stars/star (" + i + ")", () => ui.RateUs.SetStars(star));
        }
        Wire(rate, "panel_a/dont_ask_button", ui.RateUs.DontAskAgain);
        Wire(rate, "panel_a/close_button", ui.RateUs.Close);
        Wire(rate, "panel_b/ok_button", ui.RateUs.ConfirmEmail);
        EngineHost.Serialize(ui.RateUs, "panelA", Node(rate, "panel_a"));
        // The field is set by its name exactly as spelled, "panleB", and panel B starts inactive.
        EngineHost.Serialize(ui.RateUs, "panleB", Node(rate, "panel_b", false));
        EngineHost.Serialize(ui.RateUs, "settingsGameObject", settings);
        EngineHost.Serialize(ui.RateUs, "message", Add<Text>(rate, "panel_b/message"));
        EngineHost.Serialize(ui.RateUs, "m_Face", Add<Image>(rate, "panel_b/face"));
        EngineHost.Serialize(ui.RateUs, "m_GreyStar", Sprite("grey_star"));
        EngineHost.Serialize(ui.RateUs, "m_GoldStar", Sprite("gold_star"));
        // The face order matters: the tests expect index 0 ("sad") for three stars and index 1
        // ("happy") for four.
        EngineHost.Serialize(ui.RateUs, "m_Faces", new[] { Sprite("sad"), Sprite("happy"), Sprite("angry") });
        EngineHost.Serialize(ui.RateUs, "m_Stars", stars);
        EngineHost.Serialize(ui.RateUs, "messageText", new[] { "Sorry to hear that. Tell us what went wrong.", "Thanks! Tell us what we can do better.",
            "Glad you like it!", "Wow, thank you!", "Please rate us on the store." });
        // Prompted runs before activation, so a saved "don't ask" setting does not close the
        // prompt opened from settings.
        Wire(settings, line2 + "settings_rate_us_button", () => { ui.Settings.RateUsClicked(); ui.RateUs.Prompted(); rate.SetActive(true); });

        // Privacy policy.
        GameObject policy = Node(root, "privacy_policy", false);
        ui.Policy = policy.AddComponent<UIPrivacyPolicy>();
        EngineHost.Serialize(ui.Policy, "label", Add<Text>(policy, "scroll/policy_text"));
        Wire(policy, "close_button", () => policy.SetActive(false));
        Wire(settings, line2 + "settings_policy_button", () => policy.SetActive(true));

        // The manager's canvases, bars and sliders are set while the root is inactive, so its
        // Awake finds all of them.
        ui.Manager.m_MenuCanvas = menu;
        ui.Manager.m_GamePlayCanvas = play;
        ui.Manager.m_PowerUpCanvas = powerUp;
        ui.Manager.m_LevelCompleteCanvas = ui.LevelComplete;
        ui.Manager.rateUsGameObject = rate;
        ui.Manager.m_HealthBar = ui.Health;
        ui.Manager.m_AmmoBar = ui.Ammo;
        ui.Manager.m_StaminaBar = ui.Stamina;
        ui.Manager.m_GamePlayButtons = Node(play, "weapon_buttons");
        ui.Manager.m_CameraMovement = cameraTouch;
        ui.Manager.m_CameraSlider = ui.CameraSlider;
        ui.Manager.m_MovementSlider = ui.MovementSlider;
        ui.Manager.invulnerabilityPanel = ui.Invulnerability;
        EngineHost.Serialize(ui.Manager, "gameplay", ui.GamePlay);
        EngineHost.Serialize(ui.Manager, "loader", ui.Loader);
        EngineHost.Serialize(ui.Manager, "rateUs", ui.RateUs);

        // The hook sees the complete tree and can change it before any component wakes.
        before?.Invoke(ui);
        // Activating the root is what wakes the components of the whole hierarchy, as a scene load
        // would.
        root.SetActive(true);
        return ui;
    }

    /// <summary>A tap as the event system delivers it: a Button or Toggle is clicked, a UIButton pressed and released.</summary>
    public static void Tap(GameObject target)
    {
        // The pointer data has no event system, so handlers get only a bare event.
        var data = new PointerEventData(null);
        // Button and Toggle handle the click through IPointerClickHandler; UIButton instead gets a
        // press and then a release.
        foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
        foreach (UIButton b in target.GetComponents<UIButton>())
        {
            b.OnPointerDown(data);
            b.OnPointerUp(data);
        }
    }

    public void Tap(string path) { Tap(this[path]); }

    /// <summary>The child at <paramref name="path"/> under <paramref name="parent"/>, made (a UI object) where missing.</summary>
    public static GameObject Node(GameObject parent, string path, bool active = true)
    {
        // Walks the path one name at a time and reuses existing children, so repeated paths share
        // objects. A missing child is created with a RectTransform and parented with
        // worldPositionStays false.
        Transform t = parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform next = t.Find(name);
            if (next == null)
            {
                var go = new GameObject(name, typeof(RectTransform));
                go.transform.SetParent(t, false);
                next = go.transform;
            }
            t = next;
        }
        // Only the last object of the path is deactivated, even if it already existed, and its
        // parents keep their state.
        if (!active) t.gameObject.SetActive(false);
        return t.gameObject;
    }

    public static T Add<T>(GameObject parent, string path, bool active = true) where T : Component
    {
        return Node(parent, path, active).AddComponent<T>();
    }

    /// <summary>A button whose onClick calls <paramref name="call"/>, as the scene's persistent listener does.</summary>
    public static Button Wire(GameObject parent, string path, UnityEngine.Events.UnityAction call)
    {
        GameObject go = Node(parent, path);
        // An existing Button is reused, so wiring the same path twice adds a second listener to
        // the same button.
        Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        button.onClick.AddListener(call);
        return button;
    }

    static Slider Sensitivity(GameObject settings, string path)
    {
        Slider slider = Add<Slider>(settings, path);
        // Each sensitivity slider runs from 0 to 20, and a SensitivityPercentage with its own Text
        // on a "percentage" child shows its value.
        slider.maxValue = 20;
        SensitivityPercentage percentage = Add<SensitivityPercentage>(settings, path + "/percentage");
        percentage.gameObject.AddComponent<Text>();
        percentage.m_Slider = slider;
        return slider;
    }

    public static Sprite Sprite(string name)
    {
        // Each sprite is a 1-by-1 texture, named so tests can tell sprites apart by name.
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }
}
