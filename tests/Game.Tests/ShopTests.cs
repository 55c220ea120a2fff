/*
 * Drives the weapon shop end to end. Each test starts the program, waits for the menu and loads
 * the scene ShopScene builds, then uses taps, swipes and carousel moves. It checks labels, the
 * cube balance, saved unlocks and the device log. Restart begins a new run so saved purchases can
 * be checked, and PayingStore swaps LaunchController's Java object for a store that reports each
 * order paid, where the device stub logs orders as failed.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The weapon shop scene, reached from the started game.
public class ShopTests : EngineTest
{
    /// <summary>
    /// The scene of the current run; Restart replaces it.
    /// </summary>
    ShopScene shop;

    /// <summary>Starts the game, reaches the menu (which holds the rewarded-video service) and opens the shop scene.</summary>
    void Open()
    {
        Program.Start();
        // Waits at most 3 s of engine time for the menu to become active.
        EngineHost.RunUntil(() => ActiveScene == "Menu", 3f);
        // The service's settings download is left out: only its video (Awake, ShowAd) is used here.
        if (LoadCascadeSettings.instance == null) Create<LoadCascadeSettings>("LoadCascadeSettings", c => c.enabled = false);
        // Register has to come before the load, or loading would build no shop objects.
        ShopScene.Register();
        LoadScene("WeaponUpgrade");
        // One step after the load lets the new objects run their start-up before the test reads
        // them.
        EngineHost.Step();
        shop = ShopScene.Current;
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>A new run of the program on the same saved data.</summary>
    void Restart()
    {
        EngineHost.Reset();
        AndroidDevice.Device.Reset();
        Open();
    }

    /// <summary>Test code only: a store that answers each order paid, in place of the device's billing.</summary>
    sealed class PaidStore
    {
        /// <summary>
        /// Alerts still go to a default device player, so only the billing answers change.
        /// </summary>
        readonly AndroidDevice.UnityPlayer device = new AndroidDevice.UnityPlayer();

        public void BuyProduct(int fen, string product, AndroidJavaProxy result)
        {
            Debug.Log("Paid store: " + product + " (" + fen + ") -> success");
            // Answers success at once, with no arguments, whatever the product or price.
            result.Invoke("success", new object[0]);
        }

        public void ShowAlert(string message, AndroidJavaProxy result) { device.ShowAlert(message, result); }
    }

    static void PayingStore()
    {
        // The AndroidJavaObject constructor used here is non-public, so it is reached through
        // reflection, wrapping the PaidStore.
        object activity = Activator.CreateInstance(typeof(AndroidJavaObject), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new PaidStore() }, null);
        // Overwrites LaunchController's jo field, so later orders in this run reach PaidStore.
        EngineHost.Serialize(Locator.Get<LaunchController>(), "jo", activity);
    }

    void Swipe(float from, float to)
    {
        // A drag from x = from to x = to at a fixed height, followed by half a second for the
        // carousel to settle.
        shop.Swipe.OnPointerDown(new PointerEventData(null) { position = new Vector2(from, 300) });
        shop.Swipe.OnPointerUp(new PointerEventData(null) { position = new Vector2(to, 300) });
        EngineHost.Run(0.5f);
    }

    void OpenPacks() { shop.Screen.transform.Find("BgPanel/BuyArea/WatchAdButton").GetComponent<Button>().OnPointerClick(null); }

    /// <summary>
    /// The text is escaped so it matches literally, which lets a count of 1 show one order per tap.
    /// </summary>
    static int Count(string log, string text) { return Regex.Matches(log, Regex.Escape(text)).Count; }

    [Fact]
    public void BrowseWeapons_SwipesAndButtonsMoveTheCarouselBothWays()
    {
        Open();

        Assert.Equal(0, shop.Page.SelectedWeaponIndex);
        Assert.Equal("汤姆逊冲锋枪", shop.Name.text);
        Assert.Equal("¥ 6", shop.Cost.text);
        Assert.Equal(new[] { 10f, 0.5f, 40f }, Array.ConvertAll(shop.Sliders, s => s.value));
        // At index 0 the next weapon's entry is active and the one after it is not.
        Assert.True(shop.Weapons[0].locked.gameObject.activeSelf);
        Assert.True(shop.Weapons[1].gameObject.activeSelf);
        Assert.False(shop.Weapons[2].gameObject.activeSelf);

        // Dragging from 800 to 500 on the first weapon leaves it there; dragging from 500 to 800
        // moves forward.
        Swipe(800, 500);
        Assert.Equal(0, shop.Page.SelectedWeaponIndex);
        Swipe(500, 800);
        Assert.Equal(1, shop.Page.SelectedWeaponIndex);
        Assert.Equal("特警步枪", shop.Name.text);
        // The selected entry sits at the carousel's origin.
        Assert.Equal(Vector3.zero, shop.Weapons[1].localPosition);
        Swipe(800, 500);
        Assert.Equal(0, shop.Page.SelectedWeaponIndex);
        Assert.Equal("汤姆逊冲锋枪", shop.Name.text);

        shop.Page.MoveRight();
        shop.Page.MoveRight();
        Assert.Equal("弩", shop.Name.text);
        Assert.Equal("50", shop.Cost.text);
        // The Crossbow is index 2, so its damage reads 10 + 2 = 12.
        Assert.Equal(new[] { 12f, 0.5f, 40f }, Array.ConvertAll(shop.Sliders, s => s.value));
        shop.Page.MoveLeft();
        Assert.Equal("特警步枪", shop.Name.text);
        // Six moves right from index 1 stop at the last weapon, index 5, without wrapping.
        for (int i = 0; i < 6; i++) shop.Page.MoveRight();
        Assert.Equal("陆军狙击步枪", shop.Name.text);
        Swipe(500, 800);
        Assert.Equal(5, shop.Page.SelectedWeaponIndex);
        // At the end, the entry before the selected one is still active.
        Assert.True(shop.Weapons[4].gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BuyWeaponWithCubes_TakesItsCostOnceAndIsStillBoughtAfterRestart()
    {
        BlockCurrency.Balance = 100;
        Open();
        for (int i = 0; i < 3; i++) shop.Page.MoveRight();
        // Three moves right select the Glock at index 3, priced at 40 cubes.
        Assert.Equal("40", shop.Cost.text);
        shop.Screen.gameObject.SetActive(false);
        shop.Screen.gameObject.SetActive(true);

        ShopScene.Tap(shop.Buy);

        // 100 - 40 = 60, taken once.
        Assert.Equal(60, BlockCurrency.Balance);
        Assert.Equal("60", shop.Currency.text);
        Assert.True(shop.Weapons[3].Unlocked);
        Assert.False(shop.Weapons[3].locked.gameObject.activeSelf);
        Assert.False(shop.Buy.gameObject.activeSelf);
        Assert.True(shop.BuyAnimator.GetBool("Play"));
        // Buying also saves the Glock as the last weapon.
        Assert.Equal((int)WeaponID.Glock, PlayerPrefs.GetInt("LastWeapon"));

        Restart();
        Assert.True(shop.Weapons[3].Unlocked);
        Assert.False(shop.Weapons[2].Unlocked);
        Assert.Equal("60", shop.Currency.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TooFewCubes_OpenThePopup_WhoseVideoGivesCubes()
    {
        Open();
        // The Crossbow is selected with no cubes, so Buy can't be paid.
        shop.Page.MoveRight();
        shop.Page.MoveRight();

        ShopScene.Tap(shop.Buy);
        Assert.True(shop.Popup.gameObject.activeSelf);
        Assert.True(shop.Popup.cantBuyPanel.activeSelf);
        Assert.False(shop.Weapons[2].Unlocked);
        EngineHost.Step();

        ShopScene.Tap(shop.WatchVideo);
        Assert.Contains("Device: rewarded video played", Log);
        // The video takes the balance from 0 to 25.
        Assert.Equal(ShopScene.RewardedCubes, BlockCurrency.Balance);
        Assert.Equal("25", shop.Currency.text);
        Assert.False(shop.Popup.gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MoneyWeapon_OneOrderPerTap_UnpaidStaysLocked_PaidUnlocks()
    {
        Open();
        shop.Screen.gameObject.SetActive(false);
        shop.Screen.gameObject.SetActive(true);

        ShopScene.Tap(shop.Buy);
        // The TommyGun is priced in money, and a count of exactly 1 shows that a single tap placed
        // a single failed order.
        Assert.Equal(1, Count(Log, "Device: BuyProduct 解锁汤姆逊冲锋枪 (600) -> failed"));
        Assert.False(shop.Weapons[0].Unlocked);
        Assert.False(Data.WeaponUnlocked(WeaponID.TommyGun));
        Assert.True(shop.Buy.gameObject.activeSelf);

        PayingStore();
        ShopScene.Tap(shop.Buy);
        Assert.True(Data.WeaponUnlocked(WeaponID.TommyGun));
        Assert.False(shop.Weapons[0].locked.gameObject.activeSelf);
        Assert.False(shop.Buy.gameObject.activeSelf);
        // Paying money leaves the cube balance at 0.
        Assert.Equal(0, BlockCurrency.Balance);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Attachments_BoughtWithCubes_ToggleAreSavedAndShownOnTheWeapon()
    {
        // The Glock is unlocked beforehand so its upgrades can be bought.
        Data.WeaponUnlocked(WeaponID.Glock, true);
        BlockCurrency.Balance = 100;
        Open();
        for (int i = 0; i < 3; i++) shop.Page.MoveRight();
        UIUpgradeSlot scope = shop.Slots[1];
        Text state = Get<Text>(scope, "infoLabel");
        WeaponAttachment part = shop.Weapons[3].AttachmentManager.GetFirst(WeaponUpgrade.ID.Upgrade2);
        Assert.Equal("倍镜", scope.TitleLabel);
        Assert.Equal("30", scope.CostLabel);
        // The BuyUpgrade label names the first upgrade not yet owned; after a restart with
        // Upgrade1 and Upgrade2 owned, it names the third.
        Assert.Equal("购买 枪管", shop.BuyUpgradeText.text);

        // The first release on the unowned scope buys it (100 - 30 = 70) and switches it on.
        scope.OnPointerUp(null);
        Assert.Equal(70, BlockCurrency.Balance);
        Assert.True(part.unlocked && part.on && part.gameObject.activeSelf);
        Assert.Equal("装备中", state.text);
        // With the scope on, the range slider reads 40 + 20 = 60.
        Assert.Equal(60f, shop.Sliders[2].value);
        WeaponStats glock = shop.Weapons[3].stats;
        Assert.Equal(30f, glock.GetValues(glock.weapon.values, shop.Weapons[3].AttachmentManager).fov);

        // A second release on an owned slot only switches it off, at no cost.
        scope.OnPointerUp(null);
        Assert.Equal(70, BlockCurrency.Balance);
        Assert.False(part.on || part.gameObject.activeSelf);
        Assert.Equal("未装备", state.text);
        Assert.Equal(40f, shop.Sliders[2].value);

        // BuyUpgrade buys Upgrade1: 70 - 30 = 40 cubes, and Glock damage 13 + 5 = 18.
        ShopScene.Tap(shop.BuyUpgrade);
        Assert.Equal(40, BlockCurrency.Balance);
        Assert.Equal(18f, shop.Sliders[0].value);

        Restart();
        for (int i = 0; i < 3; i++) shop.Page.MoveRight();
        part = shop.Weapons[3].AttachmentManager.GetFirst(WeaponUpgrade.ID.Upgrade2);
        Assert.True(part.unlocked);
        Assert.False(part.on);
        // Upgrade1, bought through the button, is still shown after the restart, while the scope
        // stays off.
        Assert.True(shop.Weapons[3].AttachmentManager.GetFirst(WeaponUpgrade.ID.Upgrade1).gameObject.activeSelf);
        Assert.Equal("未装备", Get<Text>(shop.Slots[1], "infoLabel").text);
        Assert.Equal("购买 枪口", shop.BuyUpgradeText.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PacksShop_PricesOwnedPacksAndUnpaidBilling()
    {
        // Set before Open, so the pack shop reads pack 1 as already owned.
        PlayerPrefs.SetInt("oppo_abi_1", 1);
        Open();
        GameObject packs = shop.Screen.transform.Find("IAP_SHOPS(Clone)").gameObject;
        Assert.False(packs.activeSelf);

        OpenPacks();
        Assert.True(packs.activeSelf);
        Assert.True(packs.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("RemoveAds"));
        Assert.False(shop.Page.gameObject.activeSelf);
        // offer11 shows as owned because of the key set above; the other offers show their prices.
        Assert.Equal(new[] { "￥ 18", "已解锁", "￥ 16", "￥ 18" },
            Array.ConvertAll(new[] { 0, 1, 2, 3 }, i => shop.Shop<Text>("offers/offer1" + i + "/price_tag/price_text").text));
        Button bundle = shop.Shop<Button>("save_me_button");
        Assert.Equal("26元5折解锁完整游戏礼包", bundle.GetComponentInChildren<Text>().text);

        shop.Shop<Button>("offers/offer10").OnPointerClick(null);
        bundle.OnPointerClick(null);
        Assert.Contains("Device: BuyProduct 血量翻倍礼包 (1800) -> failed", Log);
        Assert.Contains("Device: BuyProduct 完整游戏功能大礼包 (2600) -> failed", Log);
        // Unpaid orders leave pack 0 unowned, the weapon locked and the price unchanged.
        Assert.False(Locator.Get<LaunchController>().GetABI(0));
        Assert.False(shop.Weapons[0].Unlocked);
        Assert.Equal("￥ 18", shop.Shop<Text>("offers/offer10/price_tag/price_text").text);

        // The second save_me_button closes the pack shop and shows the carousel again.
        shop.Shop<Button>("save_me_button (1)").OnPointerClick(null);
        Assert.False(packs.activeSelf);
        Assert.True(shop.Page.gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PaidHalfPriceBundle_OwnsEveryPackAndWeapon_AndTheShopReloads()
    {
        Open();
        PayingStore();
        OpenPacks();
        Button bundle = shop.Shop<Button>("save_me_button");

        bundle.OnPointerClick(null);
        // The bundle's price follows what is owned: 3500 here with no pack owned, 2600 in the test
        // above with pack 1 set as owned.
        Assert.Contains("Paid store: 完整游戏功能大礼包 (3500) -> success", Log);
        LaunchController launch = Locator.Get<LaunchController>();
        Assert.All(new[] { 0, 1, 2, 3 }, i => Assert.True(launch.GetABI(i)));
        Assert.All(ShopScene.Ids, id => Assert.True(Data.WeaponUnlocked(id)));
        Assert.Equal("已解锁", shop.Shop<Text>("offers/offer12/price_tag/price_text").text);
        Assert.Equal("您已解锁全部功能", bundle.GetComponentInChildren<Text>().text);
        // A second tap on the owned bundle shows an alert instead of placing an order.
        bundle.OnPointerClick(null);
        Assert.Contains("Device alert: 您已解锁全部游戏功能 -> confirmed", Log);

        ShopScene old = shop;
        // Closing after the purchase reloads the scene, and the load builds a new ShopScene.
        shop.Shop<Button>("save_me_button (1)").OnPointerClick(null);
        EngineHost.Step();
        Assert.NotSame(old, ShopScene.Current);
        Assert.Equal("WeaponUpgrade", ActiveScene);
        Assert.True(ShopScene.Current.Weapons[5].Unlocked);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FreeCubes_VideoGivesTheReward_MagicButtonAddsHundred()
    {
        Open();

        ShopScene.Tap(shop.FreeCubes);
        Assert.Contains("Device: rewarded video played", Log);
        Assert.Equal(ShopScene.RewardedCubes, BlockCurrency.Balance);
        Assert.Equal("25", shop.Currency.text);
        Assert.True(shop.CurrencyAnimator.GetBool("Play"));

        // Magic adds 100 cubes: 25 + 100 = 125.
        ShopScene.Tap(shop.Magic);
        Assert.Equal(125, BlockCurrency.Balance);
        Assert.Equal("125", shop.Currency.text);
        Assert.Empty(EngineHost.Exceptions);
    }
}
