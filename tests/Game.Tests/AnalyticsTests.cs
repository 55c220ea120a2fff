/*
 * Checks the video-watch counters that the analytics manager sends as custom events. There is a
 * lifetime total kept in PlayerPrefs, a count for the session, and a count for the level that
 * starts over with each scene. StartGame sets the build scenes, creates the locator and launch
 * controller, and attaches the manager to the controller's object before one frame runs.
 */
using UnityEngine;
using Xunit;

public class AnalyticsTests : EngineTest
{
    /// <summary>The analytics manager beside the launch controller, which the game keeps across scenes.</summary>
    static AnalyticsManager StartGame()
    {
        UnityEngine.SceneManagement.SceneManager.SetBuildScenes(Program.Scenes);
        new GameObject("Locator").AddComponent<Locator>();
        LaunchController launch = Create<LaunchController>("LaunchController");
        AnalyticsManager analytics = launch.gameObject.AddComponent<AnalyticsManager>();
        EngineHost.Step();
        return analytics;
    }

    static void WatchAmmoVideo()
    {
        // One ammo view: it is counted, then the event with the counters is sent.
        AnalyticsManager.Instance.IncrementAmmoWatches();
        AnalyticsManager.Instance.SendOffAmmoVideos();
    }

    // Video counters per level, per session and in total, sent with each view.
    [Fact]
    public void VideoCountersCountPerLevelSessionAndTotal()
    {
        // A saved death total of 5 means the first death view reports Total=6.
        PlayerPrefs.SetInt("DVWTotal", 5);
        StartGame();
        LoadScene("Level1");

        AnalyticsManager.Instance.IncrementDeathWatches();
        AnalyticsManager.Instance.SendOffDeathVideos();
        WatchAmmoVideo();
        WatchAmmoVideo();
        AnalyticsManager.Instance.IncrementPowerUpWatches();
        AnalyticsManager.Instance.SendOffPowerUpVideos();
        Assert.Contains("Analytics.CustomEvent: DeathVideoWatched {Total=6, Session=1, Level=1}", Log);
        // Two ammo views in one level give 2 on all three counters. The power-up event has no
        // Level field.
        Assert.Contains("Analytics.CustomEvent: AmmoVideoWatched {Total=2, Session=2, Level=2}", Log);
        Assert.Contains("Analytics.CustomEvent: PowerUpVideoWatched {Total=1, Session=1}", Log);

        // In a new level the level count starts again at 1, while the session and total counts go
        // on to 3. The death count for the level is back to 0.
        LoadScene("Level2");
        WatchAmmoVideo();
        Assert.Contains("AmmoVideoWatched {Total=3, Session=3, Level=1}", Log);
        Assert.Equal(0, AnalyticsManager.Instance.m_NumberOfDeathWatches);

        // After the reset the session starts again at 1. The totals come back from storage: ammo
        // 4, death 6, power-up 1.
        EngineHost.Reset();
        StartGame();
        WatchAmmoVideo();
        Assert.Contains("AmmoVideoWatched {Total=4, Session=1, Level=1}", Log);
        Assert.Equal(6, AnalyticsManager.Instance.m_DeathVideosWatchedTotal);
        Assert.Equal(1, AnalyticsManager.Instance.m_PowerUpVideosWatchedTotal);
        Assert.Empty(EngineHost.Exceptions);
    }
}
