using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Tests how PurchaseManager and LaunchController apply store results. Each "restart" is
/// EngineHost.Reset followed by StartMenu, so the flags checked afterwards must come from saved
/// state.
/// </summary>
public class PurchaseTests : EngineTest
{
    /// <summary>
    /// The ad object given to the manager as ToDisappear; its active flag shows whether ads are
    /// hidden.
    /// </summary>
    GameObject banner;

    /// <summary>The menu as it holds the purchase manager: the ads to hide and the closed remove-ads popup.</summary>
    PurchaseManager StartMenu()
    {
        // The build scene list must be set before "Menu" can be loaded by name.
        UnityEngine.SceneManagement.SceneManager.SetBuildScenes(Program.Scenes);
        LoadScene("Menu");
        // The Locator comes first so that Locator.Get can find the LaunchController created next.
        new GameObject("Locator").AddComponent<Locator>();
        Create<LaunchController>("LaunchController");
        banner = new GameObject("AdBanner");
        var panel = new GameObject("RemoveAdsPanel");
        panel.SetActive(false);
        // The remove-ads panel starts inactive and is marked as the menu's panel through its
        // private isMenuPanel field.
        UIRemoveAdsGameplay menuPanel = panel.AddComponent<UIRemoveAdsGameplay>();
        EngineHost.Serialize(menuPanel, "isMenuPanel", true);
        PurchaseManager manager = Create<PurchaseManager>("UIManager", c =>
        {
            c.ToDisappear = new[] { banner };
            c.removeAdsPanelMenu = menuPanel;
        });
        // One step lets the new components start before any purchase is sent to the manager.
        EngineHost.Step();
        return manager;
    }

    /// <summary>What a store that answers paid delivers (only a test may play one).</summary>
    static Product Paid(string id) { return new Product(new ProductDefinition(id, ProductType.NonConsumable)); }

    // A paid product applies its flags, hides the ads and unlocks weapons; all survive a restart.
    [Fact]
    public void PaidProductsApplyAndSurviveARestart()
    {
        PurchaseManager manager = StartMenu();
        // iap_life_ammo sets both IAPLife and IAPAmmo. An unknown id only logs a message and
        // changes nothing.
        manager.onMarketPurchase(Paid("iap_life_ammo"));
        manager.onMarketPurchase(Paid("iap_unknown"));
        Assert.Contains("Unrecognized productId \"iap_unknown\"", Log);
        EngineHost.Reset();
        manager = StartMenu();
        LaunchController launch = Locator.Get<LaunchController>();
        // The banner is still shown because no-ads has not been bought yet.
        Assert.True(launch.IAPLife && launch.IAPAmmo && banner.activeSelf);
        Assert.False(launch.NoAds || launch.IAPWeapons || Data.WeaponUnlocked(WeaponID.TommyGun));

        // iap_no_ads hides the ToDisappear objects and logs an analytics event; iap_all also sets
        // IAPWeapons and unlocks the weapons.
        manager.onMarketPurchase(Paid("iap_no_ads"));
        manager.onMarketPurchase(Paid("iap_all"));
        Assert.True(launch.NoAds && launch.IAPWeapons && Data.WeaponUnlocked(WeaponID.TommyGun) && Data.WeaponUnlocked(WeaponID.ArmySniper));
        Assert.False(banner.activeSelf);
        Assert.Contains("Analytics.CustomEvent: Remove Ads", Log);
        EngineHost.Reset();
        StartMenu();
        launch = Locator.Get<LaunchController>();
        // After a second restart every flag is still set, and weapons not checked before, such as
        // LaserCannon, are unlocked too.
        Assert.True(launch.NoAds && launch.IAPLife && launch.IAPAmmo && launch.IAPWeapons && Data.WeaponUnlocked(WeaponID.LaserCannon));
        Assert.False(banner.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DeviceBillingAnswersUnpaidWhileDialogsAndAbilitiesWork()
    {
        StartMenu();
        LaunchController launch = Locator.Get<LaunchController>();
        int paid = 0, confirmed = 0;

        // On the device, Buy answers "failed" and never calls success, ShowAlert calls success
        // once, and SaveABI stores the ability's flag.
        launch.Buy(1000, "pack", new LaunchController.PayResult { success_event = () => paid++ });
        launch.ShowAlert("sure?", new LaunchController.PayResult { success_event = () => confirmed++ });
        launch.SaveABI(AdBlockItem.double_hp, true);

        Assert.Equal(0, paid);
        Assert.Equal(1, confirmed);
        Assert.Contains("BuyProduct pack (1000) -> failed", Log);
        EngineHost.Reset();
        StartMenu();
        // After the restart the saved ability reads true both through GetABI and in the OPPO_ABI
        // table, while OPEN_ABI_LEVELS, never saved, stays false.
        Assert.True(Locator.Get<LaunchController>().GetABI(AdBlockItem.double_hp));
        Assert.True(Locator.Get<LaunchController>().OPPO_ABI[AdBlockItem.double_hp]);
        Assert.False(Locator.Get<LaunchController>().GetABI(LInfo.SPater.OPEN_ABI_LEVELS));
    }
}
