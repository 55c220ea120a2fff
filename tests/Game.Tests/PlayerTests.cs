using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player in a level.
public class PlayerTests : EngineTest
{
    const string Panel = "gameplay/save_me_popup/save_me_panel/", Offer = "powerup/powerup_panel/power_up_earn_panel/";

    static GameObject Usable<T>(Vector3 at, Action<T> set) where T : Component
    {
        var go = new GameObject(typeof(T).Name) { tag = "Usable" };
        go.transform.position = at;
        go.AddComponent<BoxCollider>();
        set(go.AddComponent<T>());
        return go;
    }

    // The weapons carried from the start, switched by the arrows or number keys (skipping ones not carried), fired,
    // reloaded and dropped; weapons, ammo and health picked up by looking at them and pressing use; a finger looks round.
    [Fact]
    public void WeaponsStartSwitchFireAndArePickedUp()
    {
        Data.WeaponUnlocked(WeaponID.AK47, true);
        PlayerLevel level = PlayerLevel.Start();
        PlayerWeapons weapons = level.Weapons;
        UIInputManager buttons = level.Buttons;
        EngineHost.Run(2.5f);
        Assert.Equal(new[] { WeaponID.Unarmed, WeaponID.M1911, WeaponID.AK47 }, weapons.Weapons.ConvertAll(w => w.id));
        Assert.Equal(WeaponID.Unarmed, weapons.currentWeaponID);

        GameObject next = level.Ui["gameplay/weapon_buttons/next_button"], previous = level.Ui["gameplay/weapon_buttons/prev_button"];
        Action<GameObject> press = b => { PlayerLevel.Tap(b); EngineHost.Run(1f); };
        press(next);
        Assert.Equal(WeaponID.M1911, weapons.currentWeaponID);
        press(previous);
        press(previous);
        Assert.Equal(WeaponID.AK47, weapons.currentWeaponID);

        PlayerLevel.Hold(buttons.m_FireButton, 0.25f);
        Weapon ak = weapons.activeWeapon;
        Assert.InRange(ak.bulletsLeft, 25, 28);
        int fired = 30 - ak.bulletsLeft;
        Assert.Equal(ak.bulletsLeft + "/60", UIInformationManager.Instance.m_AmmoText.text);
        PlayerLevel.Tap(buttons.m_ReloadButton.gameObject);
        EngineHost.Run(2f);
        Assert.Equal("30/" + (60 - fired), UIInformationManager.Instance.m_AmmoText.text);

        Vector3 ahead = Camera.main.transform.position + level.Player.transform.forward * 1.5f;
        GameObject gun = Usable<WeaponPickupC17>(ahead, p => p.weaponID = WeaponID.MP5);
        PlayerLevel.Hold(buttons.m_PickUpButton, 0.1f);
        EngineHost.Run(1f);
        Assert.True(gun == null);
        Assert.Equal(WeaponID.MP5, weapons.currentWeaponID);

        Usable<AmmoPickupC17>(ahead, p => p.ammoToAdd = 30);
        PlayerLevel.Hold(buttons.m_PickUpButton, 0.1f);
        Assert.Equal(54, weapons.activeWeapon.ammo);

        weapons.DropWeapon(WeaponID.M1911);
        InputControl input = level.Player.InputComponent;
        input.selectWeap1Press = true;
        EngineHost.Run(1f);
        Assert.Equal(WeaponID.MP5, weapons.currentWeaponID);
        press(next);
        press(next);
        Assert.Equal(WeaponID.AK47, weapons.currentWeaponID);

        // A knife spawned from its prefab is carried; dropping the held gun takes up the next one, dropping the last
        // gun the knife.
        Weapon prefab = UnityEngine.Object.Instantiate(weapons.Settings[WeaponID.M1911]);
        prefab.id = WeaponID.Machete;
        prefab.droppable = prefab.addsToTotalWeaps = false;
        Weapon knife = weapons.SpawnWeapon(prefab);
        Assert.True(knife != prefab && weapons[WeaponID.Machete] == knife && knife.transform.parent == weapons.transform);
        input.dropPress = true;
        EngineHost.Run(1f);
        Assert.Equal(WeaponID.MP5, weapons.currentWeaponID);
        input.dropPress = true;
        EngineHost.Run(1f);
        Assert.Equal(WeaponID.Machete, weapons.currentWeaponID);

        level.Player.ApplyDamage(50);
        Usable<HealthPickup>(ahead, p => p.healthToAdd = 25);
        PlayerLevel.Hold(buttons.m_PickUpButton, 0.1f);
        Assert.Equal(75f, level.Player.hitPoints);

        // A finger dragged across the look area (wired as in the scene) turns the player.
        UIMovementTouch look = buttons.m_MoveCamera = level.Ui.Manager.m_CameraMovement;
        float yaw = level.Player.transform.eulerAngles.y;
        Input.SetTouches(new Touch { position = new Vector2(100, 100) });
        look.OnPointerDown(null);
        for (int x = 120; x <= 300; x += 20, EngineHost.Step()) Input.SetTouches(new Touch { position = new Vector2(x, 100) });
        look.OnPointerUp(null);
        Input.SetTouches();
        EngineHost.Run(0.5f);
        Assert.NotEqual(yaw, level.Player.transform.eulerAngles.y, 1);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>Test code only: in place of the device's billing, a store that answers an order paid when told to.</summary>
    sealed class PaidStore
    {
        readonly AndroidDevice.UnityPlayer device = new AndroidDevice.UnityPlayer();
        AndroidJavaProxy order;

        public void BuyProduct(int fen, string product, AndroidJavaProxy result) { order = result; }

        public void ShowAlert(string message, AndroidJavaProxy result) { device.ShowAlert(message, result); }

        public void Pay() { order.Invoke("success", new object[0]); }

        public static PaidStore Install(LaunchController launch)
        {
            var store = new PaidStore();
            object activity = Activator.CreateInstance(typeof(AndroidJavaObject), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { store }, null);
            EngineHost.Serialize(launch, "jo", activity);
            return store;
        }
    }

    // Hits lowered by the armour's share, heals up to the maximum, bar, text, blood, shield, the level's clock and
    // the starved player's prompt.
    [Fact]
    public void HealthTakesArmouredHitsHealsToItsMaximumWithShieldAndClock()
    {
        PlayerPrefs.SetInt("armorBonus", 1);
        PlayerLevel level = PlayerLevel.Start();
        FPSPlayer player = level.Player;
        Text health = UIInformationManager.Instance.m_HealthText;
        Assert.Equal(1f, level.Ui.Health.value);

        player.ApplyDamage(30);
        Assert.Equal(79.9f, player.hitPoints, 3);
        Assert.Equal("血量: 80", health.text);
        Assert.Equal(0.8f, level.Ui.Health.value, 3);
        Assert.True(level.Ui["gameplay/blood"].activeSelf);
        player.HealPlayer(50f);
        Assert.Equal(100f, player.hitPoints);

        player.setInvencibilityTimer(3);
        player.ApplyDamage(50);
        EngineHost.Run(1.05f);
        Assert.Equal(100f, player.hitPoints);
        Assert.Equal("2", level.Ui.Get<Text>("gameplay/invulnerability_panel/shield_count_text").text);
        EngineHost.Run(2f);
        Assert.True(level.Ui.Invulnerability.GetComponent<Animator>().GetBool("CloseShieldTrigger"));
        player.ApplyDamage(50);
        Assert.Equal(66.5f, player.hitPoints, 3);

        int left = 65 - player.GetSeconds();
        Assert.Equal(left / 60 + ":" + (left % 60).ToString("00"), UIInformationManager.Instance.m_TimerText.text);

        // Starved to death, the prompt offers health for a video (yes), then, starved again, no starts the level again.
        player.usePlayerHunger = true;
        player.hungerInterval = 1000f;
        player.hungerPoints = 100f;
        Action<float> starveAndAnswer = x =>
        {
            player.hitPoints = 5f;
            EngineHost.RunUntil(() => player.hitPoints < 1f, 4f);
            Assert.Equal(0f, player.hitPoints);
            GUI.pendingClick = new Vector2(Screen.width * x, Screen.height * 0.7f);
            player.SendMessage("OnGUI");
            GUI.pendingClick = null;
        };
        starveAndAnswer(0.25f);
        Assert.Equal(100f, player.hitPoints);
        Assert.Contains("Ironsource ad placement", Log);
        starveAndAnswer(0.6f);
        EngineHost.RunUntil(() => player == null, 5f);
        Assert.Equal("Level1", ActiveScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The double-HP pack, bought at the prompt (a paid store, test code only), doubles health and revives;
    // owned from the start, it doubles health and revives once for free.
    [Fact]
    public void DoubleHpPackPaidOrOwnedDoublesHealthAndRevives()
    {
        PlayerLevel level = PlayerLevel.Start();
        PaidStore store = PaidStore.Install(level.Launch);
        level.Player.ApplyDamage(150);
        EngineHost.Run(1.5f);
        store.Pay();
        EngineHost.Run(0.5f);
        Assert.True(level.Launch.GetABI(AdBlockItem.double_hp));
        Assert.Equal(200f, level.Player.hitPoints);
        Assert.False(level.SaveMe.gameObject.activeSelf);

        EngineHost.Reset();
        AndroidDevice.Device.Reset();
        level = PlayerLevel.Start();
        Assert.Equal(200f, level.Player.hitPoints);
        level.Player.ApplyDamage(250);
        Assert.Equal(200f, level.Player.hitPoints);
        Assert.Contains("Device toast: 自动复活", Log);
        Assert.False(level.SaveMe.gameObject.activeSelf);
        level.Player.ApplyDamage(250);
        Assert.True(level.SaveMe.gameObject.activeSelf);
    }

    // A lethal hit stops time, opens save-me, which counts down, and offers the double-HP pack (billing
    // leaves it unbought); the video revives with full health and the shield.
    [Fact]
    public void LethalHitOpensSaveMeAndTheVideoRevives()
    {
        PlayerLevel level = PlayerLevel.Start();
        level.Player.ApplyDamage(150);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Device: BuyProduct 血量翻倍礼包 (1800) -> failed", Log);
        Assert.False(level.Launch.GetABI(AdBlockItem.double_hp));
        Text label = level.Ui.Get<Text>(Panel + "save_me_timer_text");
        Assert.Equal("这段消息将在 15 秒内消失", label.text);
        EngineHost.Run(1.1f);
        Assert.Equal("这段消息将在 14 秒内消失", label.text);

        level.Ui.Tap(Panel + "save_me_button");
        Assert.Contains("Device: rewarded video played", Log);
        Assert.Equal(100f, level.Player.hitPoints);
        Assert.False(level.SaveMe.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(level.Player.invencibilityActive);
        Assert.Equal(1, PlayerPrefs.GetInt("Deaths"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // Declined or timed out, the level is lost: to the level select, or, with power-ups (then lost), a retry.
    [Theory]
    [InlineData(false, "LevelSelect")]
    [InlineData(true, "Level2")]
    public void SaveMeDeclinedLosesTheLevel(bool powerUp, string next)
    {
        PlayerPrefs.SetInt("speedBonus", powerUp ? 1 : 0);
        PlayerLevel level = PlayerLevel.Start("Level2");
        FPSPlayer player = level.Player;
        player.ApplyDamage(150);
        EngineHost.Run(1.1f);
        if (powerUp) EngineHost.Run(16f);
        else level.Ui.Tap(Panel + "save_me_close_button");
        EngineHost.Step();

        Assert.Equal(next, ActiveScene);
        Assert.True(player == null);
        Assert.Contains("Device: OnLevelFailed", Log);
        Assert.Equal(0, PlayerPrefs.GetInt("speedBonus"));
        Assert.Equal(1f, Time.timeScale);
    }

    // Offline, the no-internet text replaces the save button; the offers hide owned packs; an owned life pack
    // revives for free.
    [Fact]
    public void SaveMeOffersFollowInternetAndOwnedPacks()
    {
        PlayerLevel level = PlayerLevel.Start();
        InternetPing.Instance.m_InternetAvailable = false;
        level.Player.ApplyDamage(150);
        Assert.False(level.Ui[Panel + "save_me_button"].activeSelf);
        Assert.True(level.Ui[Panel + "save_me_no_internet_text"].activeSelf);

        InternetPing.Instance.m_InternetAvailable = true;
        level.Launch.IAPLife = true;
        level.RemoveAds.gameObject.SetActive(true);
        Assert.Equal(new[] { false, true, true, false }, Array.ConvertAll(new[] { "freeLife", "freeLifeAmmo", "freeAll", "noInternetGameObject" },
            n => level.Ui["gameplay/remove_ads_popup/" + n].activeSelf));
        EngineHost.Run(1.1f);
        PlayerLevel.Tap(level.Ui["gameplay/remove_ads_popup/watch_video_button"]);
        Assert.DoesNotContain("rewarded video", Log);
        Assert.Equal(100f, level.Player.hitPoints);
        Assert.False(level.RemoveAds.gameObject.activeSelf || level.SaveMe.gameObject.activeSelf);
    }

    // Free ammo offers the unlimited-ammo pack (left unbought), then the video refills the selected weapon by
    // the balance's clip share; owned, the pack refills at once.
    [Fact]
    public void FreeAmmoOffersThePackThenTheVideoRefills()
    {
        PlayerLevel level = PlayerLevel.Start();
        EngineHost.Run(2f);
        level.Weapons.SelectWeapon(WeaponID.M1911);
        EngineHost.Run(0.5f);
        level.Ui.Tap("gameplay/earn_ammo_popup/free_ammo");
        Assert.Contains("Device: BuyProduct 无限弹药礼包 (1800) -> failed", Log);
        Assert.Contains("Device: rewarded video played", Log);
        Assert.Equal(12 + 24, level.Weapons.activeWeapon.ammo);

        level.Weapons.activeWeapon.ammo = 0;
        level.Launch.SaveABI((int)LaunchController.OPPO_ABILITY.AMO_UNLIMITED, true);
        level.Ui.Tap("gameplay/earn_ammo_popup/free_ammo");
        Assert.Contains("Device toast: 无限子弹", Log);
        Assert.Equal(36, level.Weapons.activeWeapon.ammo);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The level select offers the day's power-up, the video grants it; in the level speed quickens the walk and
    // the bullet ones raise the damage dealt; held ones show in colour.
    [Fact]
    public void PowerUpVideoGrantsTheOfferAndItsEffectsApply()
    {
        foreach (string held in new[] { "bulletBonus", "bulletRIPBonus", "armorBonus" }) PlayerPrefs.SetInt(held, 1);
        PlayerLevel level = PlayerLevel.Game();
        LoadScene("LevelSelect");
        Assert.Equal("spriteSprint", Get<Image>(level.PowerUps, "image").sprite.name);
        level.Ui.Tap(Offer + "powerup_earn_button");
        Assert.Equal(1, PlayerPrefs.GetInt("speedBonus"));
        Assert.True(level.Ui["powerup/powerup_panel/powerup_congratulations_panel"].activeSelf);
        EngineHost.Run(10.1f);
        Assert.False(level.PowerUps.gameObject.activeSelf);

        LoadScene("Level1");
        EngineHost.Run(2f);
        level.Ui.Joystick.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(0, 100) });
        float start = level.Player.transform.position.z;
        EngineHost.Run(1f);
        Assert.Equal(4f * 1.25f, level.Player.transform.position.z - start, 1);

        level.Weapons.SelectWeapon(WeaponID.M1911);
        var target = new GameObject("Soldier");
        target.transform.position = Camera.main.transform.position + Vector3.forward * 8;
        target.AddComponent<BoxCollider>();
        Stats stats = target.AddComponent<Stats>();
        stats.MaxHealth = 1000f;
        EngineHost.Run(1f);
        float before = stats.Health;
        PlayerLevel.Tap(level.Buttons.m_FireButton.gameObject);
        Assert.Equal(40f * 1.75f, before - stats.Health, 3);

        LoadScene("LevelSelect");
        Assert.False(level.PowerUps.gameObject.activeSelf);
        Assert.All(level.Ui.PowerUpCanvas.GetComponentsInChildren<PowerUpSwapScript>(), p => Assert.Equal("colour", p.GetComponent<Image>().sprite.name));
        Assert.Empty(EngineHost.Exceptions);
    }

    // Declined, the power-up offer comes back once as the last chance, then not again that day.
    [Fact]
    public void PowerUpOfferDeclinedTwiceEndsTheDaysOffers()
    {
        PlayerLevel level = PlayerLevel.Game();
        LoadScene("LevelSelect");
        level.Ui.Tap(Offer + "powerup_close_button");
        Assert.False(level.PowerUps.gameObject.activeSelf);
        LoadScene("LevelSelect");
        Assert.Equal("last chance", Get<Text>(level.PowerUps, "title").text);
        level.Ui.Tap(Offer + "powerup_close_button");
        LoadScene("LevelSelect");
        Assert.False(level.PowerUps.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("bulletBonus") + PlayerPrefs.GetInt("bulletRIPBonus") + PlayerPrefs.GetInt("armorBonus") + PlayerPrefs.GetInt("speedBonus"));
    }

    // Pause stops game time and shows the clock, the level's goal and the weapons carried; resuming restores
    // time and equips the weapon picked with the arrows.
    [Fact]
    public void PauseStopsGameTimeAndResumeRestoresItWithTheWeaponPicked()
    {
        Data.WeaponUnlocked(WeaponID.AK47, true);
        PlayerLevel level = PlayerLevel.Start();
        EngineHost.Run(2f);
        level.Weapons.SelectWeapon(WeaponID.M1911);
        EngineHost.Run(0.5f);
        PauseManager pause = level.Pause;
        PlayerLevel.Tap(level.Buttons.m_PauseButton.gameObject);
        int seconds = level.Player.GetSeconds();
        EngineHost.Run(2f);

        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(seconds, level.Player.GetSeconds());
        Assert.Contains("Device: OnGamePause", Log);
        Assert.Equal(UIInformationManager.Instance.m_TimerText.text, pause.m_TimeText.text);
        Assert.Equal(" 1:05 内完成关卡赢得 ", pause.m_MissionText.text);
        Assert.Equal("locked", pause.m_MissionRewardImage.sprite.name);
        Assert.Equal("M1911手枪", pause.m_WeaponName.text);
        Assert.Equal("12/24", pause.MidWeapon.WeaponAmmo.text);
        Assert.Equal("30/60", pause.RightWeapon.WeaponAmmo.text);
        pause.RightWeaponButton();
        Assert.Equal("Ak47自动步枪", pause.m_WeaponName.text);

        level.Ui.Tap("pause/pause_panel/pause_buttons/pause_resume_button");
        EngineHost.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(WeaponID.AK47, level.Weapons.currentWeaponID);
        Assert.Empty(EngineHost.Exceptions);
    }

    // Restart reloads the level through the loader, menu loads the menu, the other game's link opens.
    [Fact]
    public void PauseRestartsTheLevelOrGoesToTheMenu()
    {
        PlayerLevel level = PlayerLevel.Start("Level3");
        FPSPlayer first = level.Player;
        PlayerLevel.Tap(level.Buttons.m_PauseButton.gameObject);
        level.Pause.OpenOtherGameLink();
        Assert.Contains("Application.OpenURL: https://store.example/other", Log);
        level.Pause.RestartLevel();
        EngineHost.RunUntil(() => first == null && level.Player.GetSeconds() > 0, 5f);
        Assert.Equal("Level3", ActiveScene);
        Assert.Equal(1f, Time.timeScale);

        PlayerLevel.Tap(level.Buttons.m_PauseButton.gameObject);
        level.Pause.ReturnToMenu();
        EngineHost.Step();
        Assert.Equal("Menu", ActiveScene);
        Assert.Equal(1f, Time.timeScale);
    }
}
