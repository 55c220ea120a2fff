/*
 * Exercises the root UI's popups through the same taps a player makes: the settings panel, the
 * rate-us prompt, the privacy policy and the daily login gift. Each test builds the menu with
 * RootUi.StartGame and drives it with Tap, key releases and EngineHost steps or timed runs.
 * Results are read back from the objects' active flags, sprite names, Text contents, PlayerPrefs,
 * BlockCurrency.Balance, Time.timeScale and the engine Log. The gift tests also switch the
 * device's LoginGift and Black flags to cover the no-gift and no-ads cases.
 */
using System.Linq;
using AndroidDevice;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The settings, rate-us, privacy policy and daily gift popups of the root UI.
public class PopupTests : EngineTest
{
    /// <summary>
    /// Path of the FPS toggle button under the root UI; the settings test appends the left image's
    /// path to it to read the on/off sprite.
    /// </summary>
    const string Fps = "settings/settings_panel/settings_line (2)/settings_toggle_fps_button";
    /// <summary>
    /// Log line written when the store page opens; the four-star test expects it and the three-star
    /// test expects it to be absent.
    /// </summary>
    const string StorePage = "Application.OpenURL: https://play.google.com/store/apps/details?id=com.studio.shooter";

    /// <summary>
    /// The device's player object, cast so the gift tests can set its LoginGift and Black flags.
    /// </summary>
    static UnityPlayer Phone { get { return (UnityPlayer)Device.Instance("com.unity3d.player.UnityPlayer"); } }

    static void PressBack()
    {
        // One engine step follows the release so the code that reacts to Escape runs before the
        // test checks anything.
        Input.ReleaseKey(KeyCode.Escape);
        EngineHost.Step();
    }

    // Settings from the menu.
    [Fact]
    public void SettingsOpenShowSensitivityToggleFpsAndClose()
    {
        RootUi ui = RootUi.StartGame();
        // The FPS display starts disabled, so each tap on the toggle shows up as a flip of its
        // enabled flag.
        FPSDisplay display = Locator.Get<LaunchController>().gameObject.AddComponent<FPSDisplay>();
        display.enabled = false;
        // Opening settings hides the camera touch object and closing it shows the object again;
        // the test checks both.
        GameObject cameraTouch = ui.Manager.m_CameraMovement.gameObject;

        ui.Tap("menu/settings_button");
        EngineHost.Step();
        Assert.True(ui.Settings.gameObject.activeSelf);
        Assert.False(cameraTouch.activeSelf);
        // With no step in between, the movement label must follow the slider at once: setting the
        // value to 5 already reads "50%".
        Assert.Equal("100%", ui.Get<Text>("settings/settings_panel/settings_line (1)/camera_slider/percentage").text);
        ui.MovementSlider.value = 5;
        Assert.Equal("50%", ui.Get<Text>("settings/settings_panel/settings_line (1)/movement_slider/percentage").text);

        Image left = ui.Get<Image>(Fps + "/toggle_fps_panel/toggle_fps_left");
        // The left half of the toggle shows the "off" sprite at first and changes to "on" after
        // one tap.
        Assert.Equal("off", left.sprite.name);
        ui.Tap(Fps);
        Assert.True(display.enabled);
        Assert.Equal("on", left.sprite.name);
        ui.Tap(Fps);
        Assert.False(display.enabled);

        // A zero time scale before closing from the menu shows that closing sets it back to 1 and
        // does not open the pause screen.
        Time.timeScale = 0;
        ui.Tap("settings/settings_panel/settings_close_button");
        Assert.False(ui.Settings.gameObject.activeSelf);
        Assert.False(ui.Pause.activeSelf);
        Assert.True(cameraTouch.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void InALevelBackClosesSettingsToThePauseScreenAndStaysPaused()
    {
        RootUi ui = RootUi.StartGame();
        // Unlike the menu case above, closing settings in a level keeps the time scale at 0 and
        // leaves the Pause object shown.
        LoadScene("Level2");
        Time.timeScale = 0;
        ui.Settings.gameObject.SetActive(true);

        PressBack();

        Assert.False(ui.Settings.gameObject.activeSelf);
        Assert.True(ui.Pause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Level2", ActiveScene);
    }

    // Rate us.
    [Fact]
    public void FourStarsOpenTheStorePage()
    {
        RootUi ui = RootUi.StartGame();
        GameObject rate = ui.Manager.rateUsGameObject;

        // Showing the prompt turns off the HUD crosshairs and the joystick.
        rate.SetActive(true);
        Assert.False(ui.GamePlay.crosshairs.enabled);
        Assert.False(ui.Joystick.enabled);
        // Star index 3 means four stars: Star0 to Star3 are saved as 1 and Star4 as 0. The message
        // joins messageText entries 2 and 4 with a blank line, and the face is m_Faces[1],
        // "happy".
        ui.Tap("rate_us/panel_a/stars/star (3)");

        Assert.Equal(new[] { 1, 1, 1, 1, 0 }, new[] { 0, 1, 2, 3, 4 }.Select(i => PlayerPrefs.GetInt("Star" + i)));
        Assert.Equal("gold_star", ui.Get<Image>("rate_us/panel_a/stars/star (3)").sprite.name);
        Assert.Equal("grey_star", ui.Get<Image>("rate_us/panel_a/stars/star (4)").sprite.name);
        Assert.Equal("Glad you like it!\n\nPlease rate us on the store.", ui.Get<Text>("rate_us/panel_b/message").text);
        Assert.Equal("happy", ui.Get<Image>("rate_us/panel_b/face").sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("DontAsk"));

        // OK after a high rating opens the store page, not a mail, closes the prompt, and within 3
        // seconds the LevelSelect scene is active.
        ui.Tap("rate_us/panel_b/ok_button");

        Assert.Contains(StorePage, Log);
        Assert.DoesNotContain("mailto:", Log);
        Assert.False(rate.activeSelf);
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "LevelSelect", 3f));
    }

    [Fact]
    public void ThreeStarsWriteTheFeedbackMailAfterTheWait()
    {
        RootUi ui = RootUi.StartGame();
        GameObject rate = ui.Manager.rateUsGameObject;
        rate.SetActive(true);

        // Star index 2 means three stars, which selects the "sad" face and the feedback path
        // instead of the store.
        ui.Tap("rate_us/panel_a/stars/star (2)");
        Assert.Equal("sad", ui.Get<Image>("rate_us/panel_b/face").sprite.name);
        // The mail does not open at 6.9 seconds but has opened by 7.1 seconds, so the delay falls
        // between the two.
        EngineHost.Run(6.9f);
        Assert.DoesNotContain("mailto:", Log);
        EngineHost.Run(0.2f);

        // The mail's subject and body are URL-encoded; the body also carries the bundle line that
        // is checked next.
        Assert.Contains("Application.OpenURL: mailto:" + StudioSettings.Instance.Email + "?subject=Customer%20Feedback&body=Tell%20us%20what", Log);
        Assert.Contains("BundleID%20com.studio.shooter%201.0", Log);
        Assert.DoesNotContain(StorePage, Log);
        Assert.False(rate.activeSelf);
    }

    [Fact]
    public void DontAskAgainClosesLaterPromptsButNotTheOneFromSettings()
    {
        RootUi ui = RootUi.StartGame();
        GameObject rate = ui.Manager.rateUsGameObject;
        rate.SetActive(true);

        // "Don't ask" closes the prompt and saves DontAsk = 1; after that, any plain activation
        // closes the prompt again at once.
        ui.Tap("rate_us/panel_a/dont_ask_button");
        Assert.False(rate.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("DontAsk"));
        rate.SetActive(true);
        Assert.False(rate.activeSelf);

        // The settings button's path calls Prompted before activating, and the prompt then stays
        // open and shows the saved rating: with Star0 = 1, star 0 is gold and star 1 is grey.
        PlayerPrefs.SetInt("Star0", 1);
        ui.RateUs.Prompted();
        rate.SetActive(true);
        Assert.True(rate.activeSelf);
        Assert.Equal("gold_star", ui.Get<Image>("rate_us/panel_a/stars/star (0)").sprite.name);
        Assert.Equal("grey_star", ui.Get<Image>("rate_us/panel_a/stars/star (1)").sprite.name);
    }

    // Privacy policy.
    [Fact]
    public void PrivacyPolicyNamesTheStudioAndItsEmail()
    {
        RootUi ui = RootUi.StartGame();

        ui.Policy.gameObject.SetActive(true);
        // One step after activation lets the policy component fill its label.
        EngineHost.Step();

        string text = ui.Get<Text>("privacy_policy/scroll/policy_text").text;
        // The text must contain the studio's name and its contact email in these exact phrasings.
        Assert.Contains("(1) Garreza Canada Studio (“Company” or “We”)", text);
        Assert.Contains("contact us at: Garreza Canada Studio feedback@studio.example", text);
        ui.Tap("privacy_policy/close_button");
        Assert.False(ui.Policy.gameObject.activeSelf);
    }

    // The daily login gift that the root UI shows at start.
    static Transform Gift(RootUi ui) { return ui.Root.transform.Find("Gift(Clone)/Con"); }

    [Fact]
    public void GiftOkPlaysTheVideoAndAdds100Cubes()
    {
        // Starting from a balance of 20, the reward adds 100, giving the 120 checked below.
        BlockCurrency.Balance = 20;
        RootUi ui = RootUi.StartGame();
        Transform gift = Gift(ui);
        Assert.NotNull(gift);
        // On a device with ads, the close button is hidden at first, the ad icon is shown and the
        // check toggle is on.
        Assert.False(gift.Find("btnClose").gameObject.activeSelf);
        Assert.True(gift.Find("icon").gameObject.activeSelf);
        Assert.True(gift.Find("Check").GetComponent<Toggle>().isOn);

        RootUi.Tap(gift.Find("OK").gameObject);
        // The step lets the gift's destruction take effect before Gift(ui) is expected to return
        // null.
        EngineHost.Step();

        Assert.Contains("Device: rewarded video played", Log);
        Assert.Equal(120, BlockCurrency.Balance);
        Assert.Null(Gift(ui));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void UncheckingShowsCloseAndClosingAddsNothing()
    {
        RootUi ui = RootUi.StartGame();
        Transform gift = Gift(ui);

        // Unchecking the toggle shows the close button; closing then pays nothing and plays no
        // video, so the balance stays at its starting 0.
        RootUi.Tap(gift.Find("Check").gameObject);
        Assert.True(gift.Find("btnClose").gameObject.activeSelf);
        RootUi.Tap(gift.Find("btnClose").gameObject);
        EngineHost.Step();

        Assert.Null(Gift(ui));
        Assert.Equal(0, BlockCurrency.Balance);
        Assert.DoesNotContain("rewarded video", Log);
    }

    [Fact]
    public void OneGiftAtATimeAndOnlyWhenTheDeviceOffersIt()
    {
        RootUi ui = RootUi.StartGame();
        Transform shown = Gift(ui);
        // While one gift is on screen, ShowGift returns null instead of adding a second one.
        Assert.Null(LoadCascadeSettings.ShowGift(ui.Root.transform, null, null));
        RootUi.Tap(shown.Find("Check").gameObject);
        RootUi.Tap(shown.Find("btnClose").gameObject);
        EngineHost.Step();

        // With LoginGift false no gift is made. With it true, OK on a new gift calls the paid
        // callback once, never the failed one, and adds 100.
        Phone.LoginGift = false;
        Assert.Null(LoadCascadeSettings.ShowGift(ui.Root.transform, null, null));
        Phone.LoginGift = true;
        int paid = 0, failed = 0;
        GameObject again = LoadCascadeSettings.ShowGift(ui.Root.transform, () => paid++, () => failed++);
        RootUi.Tap(again.transform.Find("OK").gameObject);

        Assert.Equal((1, 0), (paid, failed));
        Assert.Equal(100, BlockCurrency.Balance);
    }

    [Fact]
    public void OnANoAdsDeviceTheGiftClosesLaterAndUncheckingPays()
    {
        // A device with Black set gets no ads. The earn button's text changes, the play and ad
        // icons are hidden, and the close button appears only after 5 seconds.
        Phone.Black = true;
        RootUi ui = RootUi.StartGame();
        Transform gift = Gift(ui);

        Assert.Equal("领取", ui.Get<Text>("powerup/powerup_panel/power_up_earn_panel/powerup_earn_button/EarnTxt").text);
        Assert.False(ui["powerup/powerup_panel/power_up_earn_panel/powerup_earn_button/PlayImage"].activeSelf);
        Assert.False(ui["gameplay/earn_ammo_popup/free_ammo/AdIcon"].activeSelf);
        Assert.False(gift.Find("icon").gameObject.activeSelf);
        Assert.False(gift.Find("btnClose").gameObject.activeSelf);
        EngineHost.Run(5f);
        Assert.True(gift.Find("btnClose").gameObject.activeSelf);

        // On this device, unchecking the toggle by itself pays the 100 and closes the gift.
        RootUi.Tap(gift.Find("Check").gameObject);
        EngineHost.Step();

        Assert.Equal(100, BlockCurrency.Balance);
        Assert.Null(Gift(ui));
    }
}
