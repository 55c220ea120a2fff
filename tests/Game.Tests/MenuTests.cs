/*
 * Drives the menu scene's root UI with taps and engine steps, then checks which scene is active,
 * which canvases show, what PlayerPrefs hold and what the log recorded. Every test but the last
 * starts from RootUi.StartGame. Each then acts through ui.Tap or UIManager.LoadScene and advances
 * the engine with EngineHost.Step or RunUntil before asserting. State carries between steps
 * through PlayerPrefs, the Locator registry and EngineHost.Exceptions, which most tests require to
 * be empty at the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu, the root UI and the loading screen, played from the start program's load of "Menu".
public class MenuTests : EngineTest
{
    /// <summary>
    /// Reflection handle on a private static field of PowerUp, read with GetValue(null) because the
    /// field is static; if GetField finds no such field it returns null and the Play test throws
    /// when it reads it.
    /// </summary>
    static readonly FieldInfo waitedForPlay = typeof(PowerUp).GetField("m_WaitedForPlay", BindingFlags.Static | BindingFlags.NonPublic);

    // Play.
    [Fact]
    public void PlayOpensLevelSelectWithThePowerUpScreen()
    {
        RootUi ui = RootUi.StartGame();
        // Set to 1 before the tap so that the assert below can see Play reset it to 0.
        PlayerPrefs.SetInt("ComesFromMenu", 1);

        ui.Tap("menu/main_button_panel/play_button");
        // One engine step lets the load requested by the tap finish before ActiveScene is read.
        EngineHost.Step();

        Assert.Equal("LevelSelect", ActiveScene);
        Assert.Equal(0, PlayerPrefs.GetInt("ComesFromMenu"));
        Assert.True((bool)waitedForPlay.GetValue(null));
        Assert.False(ui.MenuCanvas.activeSelf);
        // Both the canvas and its first child must be active, so the offer panel itself is showing
        // and not only an empty canvas.
        Assert.True(ui.PowerUpCanvas.activeSelf && ui.PowerUpCanvas.transform.GetChild(0).gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TutorialLoadsThroughTheLoaderWithTheHud()
    {
        RootUi ui = RootUi.StartGame();

        ui.Tap("menu/main_button_panel/tutorial_button");

        // Checked right after the tap with no step: the loader, the hidden menu and the shown HUD
        // are all switched by the tap itself, before the scene has finished loading.
        Assert.True(ui.Loader.gameObject.activeSelf);
        Assert.False(ui.MenuCanvas.activeSelf);
        Assert.True(ui.GamePlayCanvas.activeSelf);
        // The wait is bounded at 5 seconds; if the loader has not closed by then the assert fails
        // instead of the test hanging.
        Assert.True(EngineHost.RunUntil(() => !ui.Loader.gameObject.activeSelf, 5f));
        Assert.Equal("Tutorial", ActiveScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WeaponUpgradeHidesTheRootUiOnceLoaded()
    {
        RootUi ui = RootUi.StartGame();

        ui.Tap("menu/main_button_panel/weapon_button");
        // Right after the tap the root UI is still up; it goes away only once WeaponUpgrade has
        // loaded, which the wait below observes.
        Assert.True(ui.Root.activeSelf);

        Assert.True(EngineHost.RunUntil(() => !ui.Root.activeSelf, 5f));
        Assert.Equal("WeaponUpgrade", ActiveScene);
        Assert.False(ui.MenuCanvas.activeSelf);
    }

    [Fact]
    public void CreditsButtonLoadsCredits()
    {
        RootUi ui = RootUi.StartGame();

        ui.Tap("menu/credits_button");
        EngineHost.Step();

        Assert.Equal("Credits", ActiveScene);
    }

    // More-games and trailer each show an interstitial, again after coming back to the menu.
    [Fact]
    public void AdButtonsShowAnInterstitialEachTime()
    {
        RootUi ui = RootUi.StartGame();

        ui.Tap("menu/more_games_button");
        ui.Tap("menu/trailer_button");
        // Leaving through Play and reloading Menu checks that the ad buttons still work on a
        // second visit to the menu.
        ui.Tap("menu/main_button_panel/play_button");
        EngineHost.Step();
        LoadScene("Menu");
        ui.Tap("menu/more_games_button");

        // Counts log lines exactly equal to the watched message: two taps on the first visit plus
        // one after returning gives 3, so a missed or an extra interstitial both fail.
        Assert.Equal(3, Log.Split('\n').Count(l => l == "IronSource: interstitial DefaultInterstitial watched"));
        Assert.DoesNotContain("Ironsource Ad Fail", Log);
        Assert.Equal("Menu", ActiveScene);
    }

    // The root UI's Awake.
    [Fact]
    public void RootUiLocalisesItsTextsHidesOffersAndWritesFirstRunPrefs()
    {
        RootUi ui = RootUi.StartGame();

        Assert.Equal("开始", ui.Get<Text>("menu/main_button_panel/play_button/play_button_text").text);
        Assert.Equal("血量:", ui.Get<Text>("gameplay/gameplay_bars/health_bar/healht_bar_text").text);
        Assert.Equal("设置", ui.Get<Text>("settings/settings_panel/settings_header/settings_title_text").text);
        Assert.Equal("观看", ui.Get<Text>("powerup/powerup_panel/power_up_earn_panel/powerup_earn_button/EarnTxt").text);
        // Tips 0 to 13 each have to carry the same localised prefix.
        Assert.All(Enumerable.Range(0, 14), i => Assert.StartsWith("小贴士", ui.Get<Text>("loading/tip_main_panel/tip (" + i + ")").text));
        Assert.False(ui["menu/leaderboard_button"].activeSelf);
        Assert.False(ui["settings/settings_panel/settings_line (2)/settings_rate_us_button"].activeSelf);
        Assert.False(ui["settings/settings_panel/settings_line (2)/settings_policy_button"].activeSelf);
        Assert.True(ui["menu/remove_ads_button"].activeSelf);
        // A first run writes FirstTime = 1 and both sensitivities as 10; the camera slider shows
        // that 10.
        Assert.Equal(new[] { 1, 10, 10 }, new[] { "FirstTime", "Movement", "Camera" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(10f, ui.CameraSlider.value);
        // Awake registers the manager and HUD in Locator; Assert.Same requires the very instances
        // on this root UI.
        Assert.Same(ui.Manager, Locator.Get<UIManager>());
        Assert.Same(ui.GamePlay, Locator.Get<UIGamePlay>());
        Assert.False(ui.Invulnerability.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SensitivityPrefsAreWrittenOnTheFirstRunOnly()
    {
        // FirstTime already at 1 marks a later run, so Awake must keep Camera at 4 and must not
        // create Movement.
        PlayerPrefs.SetInt("FirstTime", 1);
        PlayerPrefs.SetInt("Camera", 4);

        RootUi.StartGame();

        Assert.Equal(4, PlayerPrefs.GetInt("Camera"));
        Assert.False(PlayerPrefs.HasKey("Movement"));
    }

    [Fact]
    public void AStoredNoAdsPurchaseHidesTheOffersThroughThePurchaseManagerOnTheRootUi()
    {
        ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", SystemInfo.deviceUniqueIdentifier);
        // The purchase is stored through ZPlayerPrefs rather than PlayerPrefs; the step after
        // StartGame gives LaunchController time to read it and hide the remove-ads button.
        ZPlayerPrefs.SetInt("No_Ads", 1);

        RootUi ui = RootUi.StartGame();
        EngineHost.Step();

        Assert.True(Locator.Get<LaunchController>().NoAds);
        Assert.False(ui["menu/remove_ads_button"].activeSelf);
    }

    [Fact]
    public void CanvasesFollowTheLoadedScene()
    {
        RootUi ui = RootUi.StartGame();
        Assert.True(ui.MenuCanvas.activeSelf);
        Assert.False(ui.GamePlayCanvas.activeSelf);
        Assert.False(ui.PowerUpCanvas.activeSelf);

        // The static load goes through the root UI's loader: the scene switches while the loader
        // is still up with the power-up screen hidden, and that screen appears only once the
        // loader closes.
        UIManager.LoadScene("LevelSelect");
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "LevelSelect", 3f));
        Assert.True(ui.Loader.gameObject.activeSelf);
        Assert.False(ui.PowerUpCanvas.activeSelf);
        Assert.False(ui.MenuCanvas.activeSelf);
        Assert.True(EngineHost.RunUntil(() => !ui.Loader.gameObject.activeSelf, 3f));
        Assert.True(ui.PowerUpCanvas.activeSelf && ui.PowerUpCanvas.transform.GetChild(0).gameObject.activeSelf);

        // Turned on by hand so that loading Level2 can be seen switching it off.
        ui.GamePlay.tapIcon.gameObject.SetActive(true);
        LoadScene("Level2");
        Assert.True(ui.GamePlayCanvas.activeSelf);
        Assert.True(ui.Joystick.enabled);
        Assert.False(ui.PowerUpCanvas.activeSelf);
        Assert.False(ui.GamePlay.tapIcon.gameObject.activeSelf);
        Assert.True(ui.GamePlay.crosshairs.gameObject.activeSelf);

        LoadScene("Menu");
        Assert.True(ui.MenuCanvas.activeSelf);
        Assert.False(ui.GamePlayCanvas.activeSelf);
        Assert.Same(ui.Manager, Locator.Get<UIManager>());
        // Back at the menu exactly one UIManager exists, and it is still the one Locator returned
        // at start.
        Assert.Single(Object.FindObjectsOfType<UIManager>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void HudBarsShieldPanelAndSensitivityDefaults()
    {
        RootUi ui = RootUi.StartGame();
        LoadScene("Level2");
        UIManager m = ui.Manager;

        // Health above the maximum is clamped: 150 of 100 gives a bar value of 1.
        m.SetHealth(150, 100);
        Assert.Equal(1f, ui.Health.value);
        m.SetHealth(25, 100);
        m.SetAmmo(6, 30);
        m.SetStamina(3, 4);
        // Each bar is current over maximum: 25/100 = 0.25, 6/30 = 0.2, 3/4 = 0.75.
        Assert.Equal(new[] { 0.25f, 0.2f, 0.75f }, new[] { ui.Health.value, ui.Ammo.value, ui.Stamina.value });

        m.SetInvulnerabilityPanelStatus(true);
        m.UpdateInvulnerabilityShieldText("7");
        Assert.True(ui.Invulnerability.activeSelf);
        Assert.Equal("7", ui.Get<Text>("gameplay/invulnerability_panel/shield_count_text").text);
        // Turning the shield off does not hide the panel at once; it sets the animator's
        // CloseShieldTrigger, and the panel is hidden only when DisableInvulnerabilityPanelEvent
        // runs, called directly here.
        m.SetInvulnerabilityPanelStatus(false);
        Assert.True(ui.Invulnerability.GetComponent<Animator>().GetBool("CloseShieldTrigger"));
        m.DisableInvulnerabilityPanelEvent();
        Assert.False(ui.Invulnerability.activeSelf);

        ui.CameraSlider.value = 4;
        ui.MovementSlider.value = 15;
        // A movement slider at 15 reads back as 1.5, and the default of 10 as 1, so sensitivity is
        // the slider value divided by 10.
        Assert.Equal(1.5f, m.GetMovementSensitivity(), 4);
        ui.Settings.gameObject.SetActive(true);
        ui.Tap("settings/settings_panel/settings_line (1)/restore_defaults_button");
        Assert.Equal(1f, m.GetCameraSensitivity(), 4);
        Assert.Equal(1f, m.GetMovementSensitivity(), 4);
    }

    // The loading screen.
    [Fact]
    public void LoaderShowsProgressAndATipThenCallsBack()
    {
        RootUi ui = RootUi.StartGame();
        GameObject[] tips = Enumerable.Range(0, 14).Select(i => ui["loading/tip_main_panel/tip (" + i + ")"]).ToArray();
        Text label = ui.Get<Text>("loading/loading_text");
        int loaded = 0, closed = 0;

        // loaded counts the LoadScene callback and closed the loader's close listener; each must
        // fire exactly once.
        UIManager.LoadScene("Level2", () => loaded++);
        ui.Loader.AddOnClose(() => closed++);
        // Exactly one of the 14 tips is visible during the load.
        Assert.Single(tips, t => t.activeSelf);
        var shown = new List<int>();
        // Steps until the loader closes, capped at 300 steps so a stuck loader still ends the
        // loop; each step parses "Loading N%" into N.
        while (ui.Loader.gameObject.activeSelf && shown.Count < 300)
        {
            EngineHost.Step();
            shown.Add(int.Parse(label.text.Replace("Loading ", "").TrimEnd('%')));
        }

        Assert.Equal(100, shown[shown.Count - 1]);
        Assert.Contains(shown, p => p > 0 && p < 100);
        // The percentages must never go down, must reach 100 and must pass through at least one
        // value strictly between 0 and 100.
        Assert.Equal(shown.OrderBy(p => p), shown);
        Assert.Equal("Level2", ActiveScene);
        Assert.Equal((1, 1), (loaded, closed));
        Assert.DoesNotContain(tips, t => t.activeSelf);
        Assert.Same(label, ui.Manager.m_LoadingText);
        Assert.Same(ui.Get<Slider>("loading/loading_bar"), ui.Manager.m_TipSlider);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WithoutTheRootUiLoadSceneLoadsDirectly()
    {
        // No root UI was started, so the load goes straight to the scene with no loader.
        UIManager.LoadScene("Credits");

        Assert.True(EngineHost.RunUntil(() => ActiveScene == "Credits", 3f));
    }
}
