/*
 * Gives ammo to the player's active weapon by one of several routes chosen in RewardAmmo. It
 * rewards at once when the stored unlimited-ammo flag is set, when ads are switched off globally,
 * or when NoAds or IAPAmmo is set. Otherwise it rewards after a rewarded ad, through
 * LoadCascadeSettings events. A native alert offering a paid pack is also raised, and a successful
 * payment stores the flag and rewards. GiveReward, NoInternetPanel and OnDestroy all remove both
 * event subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnAmmoScript : MonoBehaviour, AdStatusCallback
{
    LaunchController launchController;
    public GameObject m_WeaponList;

	[SerializeField]
    private GameObject watchVideoText;
	public Weapon m_WeaponToReward;

    [SerializeField]
    private Text earnAmmoText;

    [SerializeField]
    private GameObject noInternetPopUp;

    UIManager UI;
    IronSourceAdManager adManager;
    private void Start()
    {
        adManager = FindObjectOfType<IronSourceAdManager>();
        UI = Locator.Get<UIManager>();
    }
    public void RewardAmmo()
    {
        var playerWeapons = Locator.Get<PlayerWeapons>();
        if (null == playerWeapons) {
		    playerWeapons = FindObjectOfType<PlayerWeapons>();
        }
        // m_WeaponList is reset on every call to the PlayerWeapons object whose children
        // GiveReward scans. Locator is tried first, with a scene search as the fallback.
        m_WeaponList = playerWeapons.gameObject;
        if (!launchController)
        {
            launchController = Locator.Get<LaunchController>();
        }
        // The stored unlimited-ammo flag short-circuits everything: a toast, the reward and a
        // resume, with no alert and no ad.
        if (launchController.GetABI((int)LaunchController.OPPO_ABILITY.AMO_UNLIMITED))
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ShowToast", "无限子弹");
            GiveReward();
            GamePauseTool.ResumeTheGame();
            return;
        }
        // Confirming the alert starts a purchase of amount 1800, and only that purchase's success
        // persists the flag and rewards. ShowAlert returns without waiting, so the code below
        // still runs.
        LaunchController.PayResult buy_success = new LaunchController.PayResult();
        buy_success.success_event += delegate ()
        {
            LaunchController.PayResult show_success = new LaunchController.PayResult();
            show_success.success_event += delegate ()
            {
                launchController.SaveABI((int)LaunchController.OPPO_ABILITY.AMO_UNLIMITED, true);
                GiveReward();
            };
            launchController.Buy(1800, "无限弹药礼包", show_success);
        };
        launchController.ShowAlert("是否购买无限弹药礼包?", buy_success);

        if (!LaunchController.ADS_ENABLED)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ShowToast", "暂无广告,直接发放奖励");
            GiveReward();
            GamePauseTool.ResumeTheGame();
            return;
        }
        else
        {
            // Ammo video watches are counted only when neither purchase flag would skip the ad.
            if (!launchController.IAPAmmo && !launchController.NoAds)
            {
                AnalyticsManager.Instance.IncrementAmmoWatches();
                AnalyticsManager.Instance.SendOffAmmoVideos();
            }
        }
        if (!launchController.NoAds && !launchController.IAPAmmo)
        {
            // The handlers are attached before ShowAd so they are in place when a result arrives.
            // Whichever fires first detaches both of them.
            LoadCascadeSettings.instance.RewardDelegateEvent += GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent += NoInternetPanel;
            LoadCascadeSettings.instance.ShowAd(true);
        }
        else
        {
            if (launchController)
            {
                if (launchController.NoAds || launchController.IAPAmmo)
                {
                    GiveReward();
                    GamePauseTool.ResumeTheGame();
                }
            }
        }
    }
    /// <summary>
    /// Each active child overwrites the previous match, so the last active child wins. If no child
    /// is active, the earlier m_WeaponToReward is kept.
    /// </summary>
    void GiveReward()
    {
        if (LoadCascadeSettings.instance != null)
        {
            LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
        }
        for (int t = 0; t < m_WeaponList.transform.childCount; t++)
        {
            if (m_WeaponList.transform.GetChild(t).gameObject.activeSelf)
            {
                m_WeaponToReward = m_WeaponList.transform.GetChild(t).GetComponent<Weapon>();
            }
        }

        // Single-shot weapons get a flat 4. Others get one clip plus GetNumberOfClips() hundredths
        // of a clip, truncated: bulletsPerClip 30 with 5 gives 30 + 5 * 0.3 = 31.5, stored as 31.
        if (m_WeaponToReward.bulletsPerClip == 1)
        {
            m_WeaponToReward.ammo = 4;
        }
        else
        {
            if (BalanceCentral.instance != null)
                m_WeaponToReward.ammo = (int)(m_WeaponToReward.bulletsPerClip + (BalanceCentral.instance.GetNumberOfClips() * ((m_WeaponToReward.bulletsPerClip / 100f))));
            else
                m_WeaponToReward.ammo = m_WeaponToReward.bulletsPerClip;
        }
    }
    /// <summary>
    /// Detaches both handlers so the singleton's events stop calling into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        NoInternetPanel();
    }
    /// <summary>
    /// As the NoInternetEvent handler it only detaches both subscriptions and grants nothing.
    /// </summary>
    void NoInternetPanel()
    {
        if (LoadCascadeSettings.instance != null)
        {
            LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
        }
    }
    public void onVideoAdWatched(VideoResult result)
    {

    }

    public void onVideoFailed()
    {

    }
}
