/*
 * Runs the daily power-up offer popup. On enable it loads the saved power-ups, asks
 * PowerUp.ChoosePowerUp for one the player lacks and shows its sprite; if none is left, it hides
 * itself. The player can watch a rewarded ad through LoadCascadeSettings, get the reward directly
 * when ads are off, or decline. The PlayerPrefs keys LastPowerUpDay and LastChanceDay mark today's
 * first and second offer, and once both equal today, ChoosePowerUp stops offering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class PowerUpManager : MonoBehaviour, IPopup, AdStatusCallback
{
    private LaunchController launchController;

    /// <summary>
    /// The power-up currently on offer, which is the one GiveReward grants.
    /// </summary>
    [SerializeField] private PowerUp.Type powerupType;

    [SerializeField] private Text title;
    private string firstOfferTitle;
    [SerializeField] private Image image;
    [SerializeField] private Sprite spriteSprint;
    [SerializeField] private Sprite spriteSpecialBullet;
    [SerializeField] private Sprite spriteDoubleDamage;
    [SerializeField] private Sprite spriteBodyArmor;
    [SerializeField] private GameObject panelCongratulations;
    [SerializeField] private GameObject closeButton;
    [SerializeField] private PanelEarn panelEarn;
    [SerializeField] private GameObject watchVideoTextObject;

    [SerializeField] private GameObject noInternetPopUp;
    public IronSourceAdManager adManager;

    [System.Serializable]
    private struct PanelEarn
    {
        [SerializeField] private GameObject main;
        [SerializeField] private GameObject buttonGameObject;
        [SerializeField] private GameObject noThanksGameObject;
        [SerializeField] private GameObject noInternetGameObject;

        public void SetActive (bool value, bool internet, GameObject closeButton)
        {
            main.SetActive (value);
            // Hiding skips the child toggles, which are set again the next time the panel is
            // shown.
            if (!value)
                return;

            buttonGameObject.SetActive (internet);
            noThanksGameObject.SetActive (internet);
            noInternetGameObject.SetActive (!internet);
            // Without internet the ad can't be watched, so the close button is forced on as the
            // way out.
            if (!internet && closeButton)
                closeButton.SetActive (true);
        }
		public void SetActive(bool value)
		{
			main.SetActive(value);
		}
	}

	private void Awake ()
    {
        watchVideoTextObject.SetActive(true);
        firstOfferTitle = title.text;
    }

    // Use this for initialization
    void OnEnable()
    {
        BackButton.AddPopup(this);
        if (!launchController)
        {
            launchController = Locator.Get<LaunchController>();
        }
        PowerUp.Load ();
        // LastPowerUpDay equal to today means today's first offer is already spent, so this is the
        // second one.
        if (PlayerPrefs.GetInt ("LastPowerUpDay") == DateTime.Now.DayOfYear)
            title.text = "last chance";
        else
            title.text = firstOfferTitle;

        panelEarn.SetActive(true, InternetPing.Instance.m_InternetAvailable, closeButton);
        panelCongratulations.SetActive (false);

        // Select power up
        switch (PowerUp.ChoosePowerUp (false))
        {
            case PowerUp.Type.bullet:
                image.sprite = spriteSpecialBullet;
                powerupType = PowerUp.Type.bullet;
                break;
            case PowerUp.Type.bulletRIP:
                image.sprite = spriteDoubleDamage;
                powerupType = PowerUp.Type.bulletRIP;
                break;
            case PowerUp.Type.armor:
                image.sprite = spriteBodyArmor;
                powerupType = PowerUp.Type.armor;
                break;
            case PowerUp.Type.speed:
                image.sprite = spriteSprint;
                powerupType = PowerUp.Type.speed;
                break;
            case PowerUp.Type.none:
                powerupType = PowerUp.Type.none;
                // With nothing to offer, the popup closes itself at once.
                gameObject.SetActive (false);
                break;
        }

        // Looked up here and again in Start.
        adManager = FindObjectOfType<IronSourceAdManager>();
	}
	private void Start()
	{
		adManager = FindObjectOfType<IronSourceAdManager>();
	}
	void OnDisable()
    {
        BackButton.RemovePopup(this);
    }

    public void RemovePopup()
    {
        NoThanks ();
    }

    public void NoThanks ()
    {
        // The first decline of the day stamps LastPowerUpDay and the second stamps LastChanceDay;
        // after both, ChoosePowerUp returns none until the day of the year changes.
        if (PlayerPrefs.GetInt ("LastPowerUpDay") != DateTime.Now.DayOfYear)
            PlayerPrefs.SetInt ("LastPowerUpDay", DateTime.Now.DayOfYear);
        else if (PlayerPrefs.GetInt ("LastChanceDay") != DateTime.Now.DayOfYear)
            PlayerPrefs.SetInt ("LastChanceDay", DateTime.Now.DayOfYear);
        gameObject.SetActive (false);
    }

    public  void EarnPowerUp ()
    {
	    // With ads turned off, a toast is shown through the Android activity, the reward is
	    // granted at once and the game resumes.
	    if (!LaunchController.ADS_ENABLED)
	    {
		    AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		    AndroidJavaObject currentActivity = player.GetStatic<AndroidJavaObject> ("currentActivity");
		    currentActivity.Call ("ShowToast", "暂无广告,直接发放奖励");

		    GiveReward();
		    GamePauseTool.ResumeTheGame();
		    return;
	    }

        // Nothing happens when LaunchController is missing or NoAds is set.
        if (launchController && !launchController.NoAds)
        {
            // The handlers are attached before the ad is shown. GiveReward and NoInternetPanel
            // each detach both, so a single ad result can't trigger them again on a later ad.
            LoadCascadeSettings.instance.RewardDelegateEvent += GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent += NoInternetPanel;
            LoadCascadeSettings.instance.ShowAd (true);
            Analytics.CustomEvent ("AdPowerUp", new Dictionary<string, object>());
        }
    }

    private void GiveReward()
    {
        if (LoadCascadeSettings.instance != null)
        {
            LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
        }
		// Give power up
	    switch (powerupType)
        {
            // A value of 1 marks the power-up as held, and Save writes all four values to
            // PlayerPrefs.
            case PowerUp.Type.bullet:
                PowerUp.bullet = 1;
                PowerUp.Save ();
                break;
            case PowerUp.Type.bulletRIP:
                PowerUp.bulletRIP = 1;
                PowerUp.Save ();
                break;
            case PowerUp.Type.armor:
                PowerUp.armor = 1;
                PowerUp.Save ();
                break;
            case PowerUp.Type.speed:
                PowerUp.speed = 1;
                PowerUp.Save ();
                break;
        }

        // Stamping both days ends today's offers, whether this was the first offer or the last
        // chance.
        PlayerPrefs.SetInt ("LastPowerUpDay", DateTime.Now.DayOfYear);
        PlayerPrefs.SetInt ("LastChanceDay", DateTime.Now.DayOfYear);

        // Show congratulations
        panelEarn.SetActive (false);
        panelCongratulations.SetActive (true);
        closeButton.SetActive(true);
        // Deactivating the object stops this coroutine, so closing the popup early skips the scene
        // load.
        StartCoroutine (CloseCongratulationPanel ());

    }

    /// <summary>
    /// Only detaches the ad handlers and leaves the panels as they are.
    /// </summary>
    private void NoInternetPanel()
    {
        if(LoadCascadeSettings.instance != null)
        {
            LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
        }
    }

    private IEnumerator CloseCongratulationPanel ()
    {
        yield return new WaitForSeconds (10f);

        // Level index 0 sends the player on to Level1 after the 10-second wait.
        if (SceneManagement.LevelIndex == 0)
            UIManager.LoadScene("Level1");
        gameObject.SetActive (false);
    }

    #region Ad Status

    /// <summary>
    /// AdStatusCallback members, which do nothing here.
    /// </summary>
    public void onVideoAdWatched(VideoResult result)
    {
    }

    public void onVideoFailed()
    {
    }


    #endregion
}
