/*
 * Drives the continue-after-death panel and accepts input only after one real-time second has
 * passed since each enable. Saving revives the player at once when ads are globally off or the
 * player has no-ads or a paid life; otherwise the revival waits for a rewarded ad. Revival unhooks
 * the ad events, heals to full, optionally starts an invulnerability timer, returns a fallen
 * player to the start, hides the panel and restores time scale. Declining kills the player and
 * loads a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class SaveLifeScript : MonoBehaviour, AdStatusCallback {

    [SerializeField]
    private UIManager UI;

    [SerializeField]
    private Text saveText;

    public bool m_FellDown = false;
    [SerializeField]
    private GameObject noInternetPopUp;

    /// <summary>
    /// Stays false for one real second after each enable, so SaveLife, DontSave and AutoSave ignore
    /// calls that arrive too early.
    /// </summary>
    private bool m_SafeGuard = false;
    private FPSPlayer player;
    private LaunchController launchController;
    private IronSourceAdManager adManager;
    [Range(0, 20)]
    public int invulnerabilityShieldDuration = 3;

    void Start()
    {
        
            adManager = FindObjectOfType<IronSourceAdManager>();
       
        UI = Locator.Get<UIManager>();
        launchController = Locator.Get<LaunchController>();

        if (launchController)
        {
            if (launchController.NoAds || launchController.IAPLife)
            {
                // OnEnable sets this text too, but on first activation OnEnable runs before Start,
                // when launchController is still unset, so Start must repeat the check.
                saveText.text = "Continue for free!";
            }

        }
        if (BalanceCentral.instance != null)
            invulnerabilityShieldDuration = BalanceCentral.instance.GetInvulnerabilityDuration();
    }
    void OnEnable()
    {
        player = Locator.Get<FPSPlayer>();
        m_SafeGuard = false;
        // Restarted on every enable; it counts realtimeSinceStartup, so it still completes while
        // timeScale is 0.
        StartCoroutine(SafeGuard());
        if (launchController)
        {
            if (launchController.NoAds || launchController.IAPLife)
            {
                saveText.text = "Continue for free!";
            }

        }
    }

    /// <summary>
    /// One time event
    /// To listen: Set listeners on click events. 
    /// Ex. Set larger panel GO with button component as listener for SaveLife()
    /// </summary>
    public void SaveLife()
    {
        if (m_SafeGuard)
        {
            if (!LaunchController.ADS_ENABLED)
            {
                AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("ShowToast", "暂无广告,直接发放奖励");
                GiveReward();
                GamePauseTool.ResumeTheGame();
                return;
            }

            if (!launchController)
                launchController = Locator.Get<LaunchController>();
            if (launchController && !launchController.IAPLife && !launchController.NoAds)
            {
                AnalyticsManager.Instance.IncrementDeathWatches();
                AnalyticsManager.Instance.SendOffDeathVideos();
            }

            Debug.LogFormat("No ads {0}, IAPlife {1}", launchController.NoAds, launchController.IAPLife);
            // The reward is not given here: GiveReward runs later if the ad system raises
            // RewardDelegateEvent, and NoInternetPanel runs if it raises NoInternetEvent.
            if (launchController && !launchController.NoAds && !launchController.IAPLife)        
            {
                LoadCascadeSettings.instance.RewardDelegateEvent += GiveReward;
                LoadCascadeSettings.instance.NoInternetEvent += NoInternetPanel;
                LoadCascadeSettings.instance.ShowAd(rewarded: true);
                return;
            }

            if (launchController && ( launchController.NoAds || launchController.IAPLife))      
            {
                GiveReward();
                GamePauseTool.ResumeTheGame();
            }
             
        }
    }


    //listener if choosing to save life
    private void GiveReward()
    {
        // Unhooking both handlers first means a later ad event cannot revive the player again,
        // whichever path reached this method.
        if (LoadCascadeSettings.instance != null)
        {
            LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
        }
        
        if (m_FellDown)
        {
            player.ReturnToStart();
            m_FellDown = false;
        }

        player.ReenableCamera();
        // Heals by the missing amount, so health ends at maxHP; for example, maxHP 100 and
        // hitPoints 30 heal 70.
        player.HealPlayer(player.maxHP - player.hitPoints);

        if (invulnerabilityShieldDuration > 0)
        {
            player.setInvencibilityTimer(invulnerabilityShieldDuration);
        }

        this.gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    private void NoInternetPanel()
    {
        if (LoadCascadeSettings.instance != null)
        {
            LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
        }
        
    }

    /// <summary>
    /// One time event
    /// </summary>
    public void DontSave()
    {
        if (m_SafeGuard)
        {
            Time.timeScale = 1;
            UI.SetInvulnerabilityPanelStatus(false);
            KillPlayer();
            this.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Destroy the player and reload the level
    /// </summary>
    private void KillPlayer()
    {
        // DontRequireReceiver lets the call go through without error even when no component on the
        // player has a Die method.
        player.SendMessage("Die", SendMessageOptions.DontRequireReceiver);

        PowerUp.NoPowerUp();


        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("OnLevelFailed");

        // If GetNoPowerUp is true, power-ups are marked as lost and LevelSelect loads; otherwise
        // power-ups are reset and the active scene reloads by build index.
        if (PowerUp.GetNoPowerUp())
        {
            PowerUp.PlayerDied();
            SceneManagement.Load("LevelSelect");
        }
        else
        {
            PowerUp.Reset();
            SceneManagement.Load(SceneManagement.Index);
        }
    }


    private IEnumerator SafeGuard()
    {
        float start = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < start + 1)
        {
            yield return null;
        }

        m_SafeGuard = true;
    }


    public void FallingDown()
    {
        m_FellDown = true;
    }

    public void onVideoAdWatched(VideoResult result)
    {

    }

    public void onVideoFailed()
    {

    }


    private IEnumerator AutoSave()
    {
        // If SaveLifeAuto is called before the one-second safeguard has passed, the check after
        // this short wait fails and no revival happens.
        yield return new WaitForRealSeconds(0.1f);
        if (m_SafeGuard)
        {
            AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("ShowToast", "自动复活");
            GiveReward();
            GamePauseTool.ResumeTheGame();
        }
    }

    public void SaveLifeAuto()
    {
        Debug.LogWarning("auto save");
        StartCoroutine(AutoSave());
    }

}
