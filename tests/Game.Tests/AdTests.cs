/*
 * Runs the ad code on the engine host and checks its results. The cascade settings object gets its
 * list of ad networks from a settings server; if that fails it uses a cached file, and if there is
 * no cache it uses the shipped default. The tests then play ads through a screen, the device
 * player and each network wrapper. StartCascade runs first in every test, because the later parts
 * use LoadCascadeSettings.instance. Rewards are counted through RewardDelegateEvent, and each
 * rewarded play must add exactly one.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests : EngineTest
{
    /// <summary>
    /// The tests write, delete or read this file to choose which source the cascade comes from.
    /// </summary>
    static string Cache { get { return Path.Combine(Application.persistentDataPath, "new-cascade-settings.json"); } }

    /// <summary>The first scene's ad settings object; it downloads the cascade in Start.</summary>
    static LoadCascadeSettings StartCascade(string server)
    {
        LoadCascadeSettings.CascadeHost = server;
        LoadCascadeSettings cascade = Create<LoadCascadeSettings>("LoadCascadeSettings");
        // Real time is on only while the download runs, so the request can finish against the wall
        // clock. RunUntil stops after 12 s if the network list is still empty.
        EngineHost.RealTime = true;
        EngineHost.RunUntil(() => Get<List<string>>(cascade, "adnetworks").Count > 0, 12f);
        EngineHost.RealTime = false;
        return cascade;
    }

    // The cascade is downloaded, cached and parsed.
    [Fact]
    public void CascadeIsDownloadedCachedAndParsed()
    {
        LoadCascadeSettings cascade;
        using (var server = new SettingsServer()) cascade = StartCascade(server.Url);

        // The server's ids come back upper-cased in cascade order, and its method field gives
        // methodType 1.
        Assert.Equal(new[] { "IRONSOURCE", "UNITYADS", "ADCOLONY", "TAPJOY", "INMOBI", "HEYZAP" }, Get<List<string>>(cascade, "adnetworks"));
        Assert.Equal(1, Get<int>(cascade, "methodType"));
        Assert.Contains("\"_id\": \"ironsource\"", File.ReadAllText(Cache));
        Assert.NotNull(LoadCascadeSettings.gift);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WithNoServerTheCachedCascadeIsUsedElseTheShippedOne()
    {
        // The server is down, so this cached cascade is read: one network and method "2" (a
        // string), giving TAPJOY and methodType 2.
        File.WriteAllText(Cache, "{\"location\": \"x\", \"method\": \"2\", \"cascade\": [{\"_id\": \"tapjoy\"}]}");
        LoadCascadeSettings cascade = StartCascade(SettingsServer.Down);
        Assert.Equal(new[] { "TAPJOY" }, Get<List<string>>(cascade, "adnetworks"));
        Assert.Equal(2, Get<int>(cascade, "methodType"));

        // With no cache and no server, the shipped default gives only UNITYADS and methodType 0.
        // Nothing is written to the cache from it.
        EngineHost.Reset();
        File.Delete(Cache);
        cascade = StartCascade(SettingsServer.Down);
        Assert.Equal(new[] { "UNITYADS" }, Get<List<string>>(cascade, "adnetworks"));
        Assert.Equal(0, Get<int>(cascade, "methodType"));
        Assert.False(File.Exists(Cache));
        Assert.Empty(EngineHost.Exceptions);
    }

    // A screen asks for a rewarded video; the device plays it and the reward reaches the screen once.
    [Fact]
    public void RewardedVideoThroughTheDeviceRewardsOnceOrReportsNoAd()
    {
        StartCascade(SettingsServer.Down);
        // The object starts inactive so the test can tell whether a failed request shows it.
        GameObject noInternet = new GameObject("NoInternet");
        noInternet.SetActive(false);
        AllLeaderboardsManager popup = LeaderboardTests.AllLeaderboards(out _, c =>
        {
            EngineHost.Serialize(c, "rewaredCubes", 50);
            EngineHost.Serialize(c, "noInternetPopUp", noInternet);
        });
        EngineHost.Step();
        UIButton plusCubes = Get<UIButton>(popup, "plusCubesButtons");
        Text cubes = Get<Text>(popup, "cubesLabel");
        int before = BlockCurrency.Balance;

        // The first tap plays the device video and must add the 50 once. The label then shows "x "
        // plus the new balance.
        plusCubes.up();
        Assert.Contains("Device: rewarded video played", Log);
        Assert.Equal(before + 50, BlockCurrency.Balance);
        Assert.Equal("x " + (before + 50), cubes.text);
        Assert.False(noInternet.activeSelf);

        var device = (AndroidDevice.UnityPlayer)AndroidDevice.Device.Instance("com.unity3d.player.UnityPlayer");
        device.HasVideo = false;
        // Time is frozen before this request and must be back at 1 afterwards. So the no-video
        // path has to restore the time scale as well as show the popup.
        Time.timeScale = 0f;
        plusCubes.up();
        Assert.True(noInternet.activeSelf);
        Assert.Equal(before + 50, BlockCurrency.Balance);
        Assert.Equal(1f, Time.timeScale);

        device.HasVideo = true;
        plusCubes.up();
        Assert.Equal(before + 100, BlockCurrency.Balance);
        device.HasVideo = false;
        LoadCascadeSettings.instance.ShowAd(true);   // no screen waiting for the answer
        Assert.Empty(EngineHost.Exceptions);
    }

    // The checker starts the ad networks once online; each wrapper plays an ad and the reward fires once.
    [Fact]
    public void AdNetworksStartWhenOnlineAndEachRewardsOnce()
    {
        StartCascade(SettingsServer.Down);
        Create<InternetConnectionChecker>("InternetConnectionChecker");
        GameObject ads = new GameObject("AdNetworks");
        ads.AddComponent<AdcolonyAdNetwork>();
        ads.AddComponent<HeyzapAdNetwork>();
        ads.AddComponent<InmobiAdNetwork>();
        ads.AddComponent<IronSourceAdNetwork>();
        ads.AddComponent<TapjoyAdNetwork>();
        ads.AddComponent<UnityAdNetwork>();
        IronSourceAdManager manager = Create<IronSourceAdManager>("IronSourceAdManager");
        GameObject loading = new GameObject("Loading");
        loading.AddComponent<TriggerAdsInitialization>();
        int rewards = 0;
        // Counts every reward raised through the cascade's event; the checks below compare it
        // after each play.
        LoadCascadeSettings.RewardDelegate count = () => rewards++;
        LoadCascadeSettings.instance.RewardDelegateEvent += count;

        // While offline, disabling the loading object must start no network. The wrappers must
        // return false without throwing. The finally block brings back the connected state even if
        // an assertion fails.
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            loading.SetActive(false);
            EngineHost.Step();
            Assert.DoesNotContain("Ironsource", Log);
            Assert.False(TapjoyAdNetwork.PlayAd("death", true));   // not started yet: no ad, nothing thrown
            Assert.False(InmobiAdNetwork.PlayAd("death", true));
            Assert.False(InmobiAdNetwork.PlayAd("menu", false));
            // One frame on a carrier connection should start all six networks, and each must write
            // its own start-up line.
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            EngineHost.Step();
        }
        finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
        foreach (string started in new[] { "Initialize Adcolony", "Heyzap: started", "InMobi: initialized", "IronSource: init", "Tapjoy: connected", "Advertisement: initialized" })
            Assert.Contains(started, Log);

        var plays = new System.Func<bool>[]
        {
            () => AdcolonyAdNetwork.PlayAd("death", true),
            () => HeyzapAdNetwork.PlayAd("death", true),
            () => InmobiAdNetwork.PlayAd("death", true),
            () => IronSourceAdNetwork.PlayAd("Rewarded_Death"),
            () => TapjoyAdNetwork.PlayAd("death", true),
            () => UnityAdNetwork.PlayAd("rewardedVideo", true),
        };
        // Each rewarded play must return true and add exactly one reward, so after play i the
        // count is i + 1, ending at 6.
        for (int i = 0; i < plays.Length; i++)
        {
            Assert.True(plays[i]());
            Assert.Equal(i + 1, rewards);
        }

        // These non-rewarded plays and the interstitial succeed without adding a reward, so the
        // count stays at 6.
        Assert.True(HeyzapAdNetwork.PlayAd("menu", false));
        Assert.True(InmobiAdNetwork.PlayAd("menu", false));
        Assert.True(UnityAdNetwork.PlayAd("video", false));   // watched to the end, but not an incentivized ad
        Assert.True(TapjoyAdNetwork.PlayAd("menu", false));   // content was requested again after the first show
        manager.ShowInterstitial();
        Assert.Contains("IronSource: interstitial DefaultInterstitial watched", Log);
        Assert.Equal(6, rewards);
        Assert.False(InmobiAdNetwork.PlayAd("menu", false));   // used up, not reloaded

        // Both manager calls, with and without a callback, add a reward, which makes 8. Only the
        // callback passed in is told.
        var watched = new Watcher();
        manager.ShowRewardedAd(watched);
        manager.ShowRewardedAd(null);
        Assert.Equal(8, rewards);
        Assert.Equal(1, watched.count);
        LoadCascadeSettings.instance.RewardDelegateEvent -= count;
        manager.ShowRewardedAd(null);   // as the death and credits screens do, with no screen waiting for a reward
        Assert.Equal(8, rewards);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// count rises when a video is watched and falls when it fails. A value of 1 after the one call
    /// means the watched answer arrived and no failure did.
    /// </summary>
    class Watcher : AdStatusCallback
    {
        public int count;
        public void onVideoAdWatched(VideoResult result) { count++; }
        public void onVideoFailed() { count--; }
    }
}
