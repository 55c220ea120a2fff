/*
 * Popup offering free cubes for watching a rewarded ad when the player cannot afford an upgrade.
 * Button handlers are attached only while enabled. The ad path registers reward and no-internet
 * handlers on LoadCascadeSettings.instance, and whichever runs detaches both. Granting the reward
 * adds the screen's RewardedCubes, refreshes the currency text, closes the popup and plays the
 * currency animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;


public class UIWeaponUpgradePopup : MonoBehaviour, AdStatusCallback 
{
	[SerializeField]
	private UIButton closeButton;
	
	[SerializeField]
	private UIButton wacthVideosButton;
	
	[SerializeField]
	private Animator currencyAnimator;

  public GameObject cantBuyPanel;
  public GameObject noInternetPanel;

  private IronSourceAdManager adManager;

  private UIWeaponUpgradeScreen screen;

  #region MonoBehaviour Methods:
	void OnEnable()
	{
		// These subscriptions are removed in OnDisable, so reopening the popup does not attach
		// duplicate handlers.
		closeButton.up += Close;
		wacthVideosButton.up += ShowAd;

  }

  void Start()
  {
    adManager = FindObjectOfType<IronSourceAdManager>();
    screen = Finder.Get<UIWeaponUpgradeScreen>();

    transform.Find("CantBuyPanel/BGImage/Titlebar/TitleText").GetComponent<Text>().text = "立方体不足";
    transform.Find("CantBuyPanel/BGImage/BodyText").GetComponent<Text>().text = "观看广告获取更多立方体";
    transform.Find("CantBuyPanel/BGImage/WatchVideosBtn/FreeCubesText").GetComponent<Text>().text = "免费立方体";
    transform.Find("CantBuyPanel/BGImage/WatchVideosBtn/WatchText").GetComponent<Text>().text = "观看广告";

    // In this mode the body text changes, and the watch label and play image are hidden.
    if (LoadCascadeSettings.isBlack())
    {
      transform.Find("CantBuyPanel/BGImage/BodyText").GetComponent<Text>().text = "免费获取更多立方体";
      transform.Find("CantBuyPanel/BGImage/WatchVideosBtn/WatchText").gameObject.SetActive(false);
      transform.Find("CantBuyPanel/BGImage/WatchVideosBtn/PlayImage").gameObject.SetActive(false);
    }
  }

  void OnDisable()
	{
		closeButton.up -= Close;
		wacthVideosButton.up -= ShowAd;
	}
  #endregion
	#region Methods:
	private void Close()
	{
		gameObject.SetActive(false);
		
		UIWeaponUpgradeScreen upgradeScreen = Finder.Get<UIWeaponUpgradeScreen>();
		WeaponWorldSpacePage world = Finder.Get<WeaponWorldSpacePage>();
		
		// Closing refreshes the upgrade screen for the weapon currently selected in the
		// world-space page.
		upgradeScreen.UpdateSelectedWeapon(world.Selected);
	}

  void ShowAd()
  {
    AnalyticsFreeCubesPopUp();

    // With ads disabled, an Android toast is shown through the Unity player activity and the
    // reward is granted at once.
    if(!LaunchController.ADS_ENABLED)
    {
      AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      
      AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
      
      activity.Call( "ShowToast", "暂无广告,直接发放奖励");
      
    	GiveReward();
    	return;
    }

    // Both handlers are registered before the ad is requested so that either outcome can detach
    // them.
    LoadCascadeSettings.instance.RewardDelegateEvent += GiveReward;
    LoadCascadeSettings.instance.NoInternetEvent += NoInternetPanel;

    LoadCascadeSettings.instance.ShowAd(true);
  }
	
	private void GiveReward()
	{
    if (LoadCascadeSettings.instance != null)
    {
      // Detaching first means one registration grants one reward.
      LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
      LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
    }

    BlockCurrency.Add(screen.RewardedCubes);

		screen.UpdateBlockCurrencyText();
		Close();
		
		//Play Animation for reward.
		currencyAnimator.SetTrigger("Play");
	}

  /// <summary>
  /// This wrapper executes when the video has been watched.
  /// </summary>
  /// <param name="result">Result.</param>
  public void onVideoAdWatched(VideoResult result)
  {
  
  }

  /// <summary>
  /// This wrapper executes when the video has failed.
  /// </summary>
  public void onVideoFailed()
  {
    
  }

  private void NoInternetPanel()
  {
    // Only detaches the ad handlers; nothing here shows the no-internet panel.
    if (LoadCascadeSettings.instance != null)
    {
      LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
      LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
    }
  }

  private void AnalyticsFreeCubesPopUp()
  {
    string name = "WeaponUpgradesFreeCubesPopUp";
    // The event is sent with an empty parameter dictionary.
    Dictionary<string, object> data = new Dictionary<string, object>();
    Analytics.CustomEvent(name, data);
  }
	
  #endregion
}
