/*
 * Applies in-app purchase entitlements to the LaunchController. Flags stored in ZPlayerPrefs are
 * read back on Start or Initialize, and onMarketPurchase writes a flag for each recognised product
 * ID, updates the controller and closes the relevant popup. Ad removal hides every object in
 * ToDisappear, and the all-in-one purchase also unlocks six weapons through Data. The stored key
 * names must match between the purchase switch and the restore code, since entitlements are
 * rebuilt on launch only from those keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

using UnityEngine.Analytics;
using System.Collections.Generic;

public class PurchaseManager : MonoBehaviour
{
    /// <summary>
    /// Resolved through Locator in Start or Initialize; onMarketPurchase refuses to act while it is
    /// missing.
    /// </summary>
    private LaunchController launchController;

    /// <summary>
    /// Every entry must be assigned, because DisappearEverything calls SetActive on each one
    /// without a check.
    /// </summary>
    public GameObject[] ToDisappear;
    /// <summary>
    /// Gameplay popup; DisappearPopUp calls WatchVideo on it whenever the active scene is not named
    /// "Menu".
    /// </summary>
    public UIRemoveAdsGameplay removeAdsPanel;
    /// <summary>
    /// Menu popup, closed by DisappearPopUp when the active scene is named "Menu".
    /// </summary>
    public UIRemoveAdsGameplay removeAdsPanelMenu;

    // Use this for initialization
    void Start()
    {
        // Must run before any ZPlayerPrefs read below; the store is set up with a password and
        // this device's unique identifier.
        ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", SystemInfo.deviceUniqueIdentifier);

        launchController = Locator.Get<LaunchController>();
        // Without a LaunchController nothing is restored, and the ad objects stay visible.
        if (!launchController) { return; }

        // A stored int above zero means owned. A missing key leaves the controller's current value
        // untouched rather than clearing it.
        if (ZPlayerPrefs.HasKey("No_Ads")) { launchController.NoAds = ZPlayerPrefs.GetInt("No_Ads", 0)>0; }
        if (ZPlayerPrefs.HasKey("IAP_Life")) { launchController.IAPLife = ZPlayerPrefs.GetInt("IAP_Life", 0) > 0; }
        // Later keys override earlier ones. For example, if IAP_Life is absent and IAP_LifeAmmo is
        // 1, both IAPLife and IAPAmmo end up true.
        if (ZPlayerPrefs.HasKey("IAP_LifeAmmo"))
        {
            launchController.IAPLife = ZPlayerPrefs.GetInt("IAP_LifeAmmo",0)>0;
            launchController.IAPAmmo = ZPlayerPrefs.GetInt("IAP_LifeAmmo",0)>0;
        }
        if (ZPlayerPrefs.HasKey("IAP_All"))
        {
            launchController.IAPLife = ZPlayerPrefs.GetInt("IAP_All", 0)>0;
            launchController.IAPAmmo = ZPlayerPrefs.GetInt("IAP_All", 0)>0;
            launchController.IAPWeapons = ZPlayerPrefs.GetInt("IAP_All", 0) > 0;
            // Unlocking runs whenever the IAP_All key exists, whatever value is stored under it.
            UnlockWeapons();
        }
        // Driven by the controller flag, so a NoAds value that is already true for any reason also
        // hides the objects.
        if(launchController.NoAds) { DisappearEverything(); }
    }

    /// <summary>
    /// Performs the same restore as Start for callers that need it on demand; both copies must be
    /// changed together.
    /// </summary>
    public void Initialize()
    {
        ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", SystemInfo.deviceUniqueIdentifier);

        launchController = Locator.Get<LaunchController>();
        if (!launchController) { return; }

        if (ZPlayerPrefs.HasKey("No_Ads")) { launchController.NoAds = ZPlayerPrefs.GetInt("No_Ads",0) > 0; }
        if (ZPlayerPrefs.HasKey("IAP_Life")) { launchController.IAPLife = ZPlayerPrefs.GetInt("IAP_Life",0) > 0; }
        if (ZPlayerPrefs.HasKey("IAP_LifeAmmo"))
        {
            launchController.IAPLife = ZPlayerPrefs.GetInt("IAP_LifeAmmo", 0) > 0;
            launchController.IAPAmmo = ZPlayerPrefs.GetInt("IAP_LifeAmmo", 0) > 0;
        }
        if (ZPlayerPrefs.HasKey("IAP_All"))
        {
            launchController.IAPLife = ZPlayerPrefs.GetInt("IAP_All", 0) > 0;
            launchController.IAPAmmo = ZPlayerPrefs.GetInt("IAP_All", 0) > 0;
            launchController.IAPWeapons = ZPlayerPrefs.GetInt("IAP_All", 0) > 0;
            UnlockWeapons();
        }
        if (launchController.NoAds) { DisappearEverything(); }
    }

    /// <summary>
    /// Once NoAds is true, hides the ad objects and cancels every Invoke pending on this component,
    /// so a repeating invoke of this check stops after its first success.
    /// </summary>
    void CheckForNoAds()
    {
        if (launchController != null)
        {
            if (launchController.NoAds)
            {
                DisappearEverything();
                CancelInvoke();
            }
        }
    }

    /// <summary>
    /// A successful restore grants only ad removal. It sets NoAds on the controller but writes no
    /// ZPlayerPrefs key here.
    /// </summary>
    public void onRestoreTransactionsFinished(bool success)
    {
        if (success) {
            launchController.NoAds = true;
            DisappearEverything();
        }
    }

    void DisappearEverything()
    {
        for (int i = 0; i < ToDisappear.Length; i++)
        {
            ToDisappear[i].SetActive(false);
        }
    }

    /// <summary>
    /// Each recognised product ID first persists its flag as 1, then mirrors it onto the
    /// controller, updates the UI and sends an analytics event.
    /// </summary>
    public void onMarketPurchase(Product product)
    {
        if (!launchController)
        {
            Debug.Log("Purchase: Launch controller not found!");
            return;
        }

        // A null product is ignored without a log.
        if (product != null)
        {
            switch (product.definition.id)
            {
                case "iap_no_ads" :
                    // Written before anything else in this case, so Start or Initialize restores
                    // ad removal on the next launch.
                    ZPlayerPrefs.SetInt("No_Ads", 1);
                    launchController.NoAds = true;
                    DisappearEverything();
                    Debug.Log("Purchase: Ads disabled!");

                    Analytics.CustomEvent("Remove Ads", new Dictionary<string, object>() {});

                    break;

                case "iap_life"     :
                    ZPlayerPrefs.SetInt("IAP_Life", 1);
                    launchController.IAPLife = true;
                    // Closes whichever remove-ads popup belongs to the current scene.
                    DisappearPopUp();

                    Debug.Log("Purchase: Free Life!");

                    Analytics.CustomEvent("Free Life", new Dictionary<string, object>() {});

                    break;

                case "iap_life_ammo":
                    ZPlayerPrefs.SetInt("IAP_LifeAmmo", 1);
                    launchController.IAPLife = true;
                    launchController.IAPAmmo = true;
                    DisappearPopUp();

                    Debug.Log("Purchase: Free Life and Ammo!");

                    Analytics.CustomEvent("Free Life And Ammo", new Dictionary<string, object>() { });

                    break;

                case "iap_all"      :
                    ZPlayerPrefs.SetInt("IAP_All", 1);
                    launchController.IAPLife = true;
                    launchController.IAPAmmo = true;
                    launchController.IAPWeapons = true;
                    DisappearPopUp();
                    // Matches the restore path, which also unlocks the weapons when the IAP_All
                    // key is present.
                    UnlockWeapons();

                    Debug.Log("Purchase: Free Life, Ammo and Special Weapons!");

                    Analytics.CustomEvent("Free Life, Ammo And Special Weapons", new Dictionary<string, object>() { });

                    break;

                // Unknown IDs are only logged; nothing is stored or granted.
                default             :
                    Debug.Log(string.Format("Unrecognized productId \"{0}\"", product.definition.id));
                    break;
            }
        }
    }

    /// <summary>
    /// Marks these six weapons unlocked through Data. It runs again on each launch where the
    /// IAP_All key exists.
    /// </summary>
    void UnlockWeapons()
    {
        Data.WeaponUnlocked(WeaponID.TommyGun, true);
        Data.WeaponUnlocked(WeaponID.SwatRifle, true);
        Data.WeaponUnlocked(WeaponID.Crossbow, true);
        Data.WeaponUnlocked(WeaponID.Glock, true);
        Data.WeaponUnlocked(WeaponID.LaserCannon, true);
        Data.WeaponUnlocked(WeaponID.ArmySniper, true);
    }

    void DisappearPopUp()
    {
        // A scene named exactly "Menu" uses the menu panel; every other scene uses the gameplay
        // panel.
        if (SceneManager.GetActiveScene().name.CompareTo("Menu") != 0) 
        {
            removeAdsPanel.WatchVideo();
        }
        else
        {
            removeAdsPanelMenu.ClosePopup();
        }
    }
}
