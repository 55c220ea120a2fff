/*
 * Shows ironSource ads for the screens: interstitials, and rewarded videos whose outcome goes to
 * the given callback; once an interstitial is shown the next one is loaded. The ads themselves are played through IronSourceAdNetwork, which treats a
 * placement whose name contains "ewarded" as a rewarded video.
 */
using UnityEngine;

public class IronSourceAdManager : MonoBehaviour
{
    public static IronSourceAdManager Instance;

    [SerializeField]
    private string interstitialPlacement = "DefaultInterstitial";
    [SerializeField]
    private string rewardedPlacement = "DefaultRewardedVideo";

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void ShowInterstitial()
    {
        if (IronSourceAdNetwork.PlayAd(interstitialPlacement))
        {
            IronSource.Agent.loadInterstitial();
        }
    }

    public void ShowRewardedAd(AdStatusCallback callback)
    {
        bool watched = IronSourceAdNetwork.PlayAd(rewardedPlacement);

        if (callback == null)
        {
            return;
        }

        if (watched)
        {
            callback.onVideoAdWatched(new VideoResult(rewardedPlacement));
        }
        else
        {
            callback.onVideoFailed();
        }
    }
}
