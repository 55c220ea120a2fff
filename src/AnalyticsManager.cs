/*
 * Counts rewarded video views for death, ammo and power-up offers and sends them as Unity
 * Analytics custom events. Lifetime totals are read from PlayerPrefs in Start and written back on
 * each increment. Session counters only grow while the game runs. Per-level counters reset in
 * Start and whenever a new level loads. Each Send method reports the counters as they stand at the
 * moment of the call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, not Awake, so callers that run before that point see no instance.
    /// </summary>
    public static AnalyticsManager Instance;

    public int m_DeathVideosWatchedTotal;
    public int m_DeathVideosWatchedSession;

    public int m_AmmoVideosWatchedTotal;
    public int m_AmmoVideosWatchedSession;

    public int m_PowerUpVideosWatchedTotal;
    public int m_PowerUpVideosWatchedSession;

    public int m_NumberOfDeaths;
    public int m_NumberOfDeathWatches;
    public int m_NumberOfAmmoWatches;


    void Start()
    {
        // Keys that are absent on a first run leave the totals at their inspector values.
        if (PlayerPrefs.HasKey("DVWTotal"))
            m_DeathVideosWatchedTotal = PlayerPrefs.GetInt("DVWTotal");

        if (PlayerPrefs.HasKey("AVWTotal"))
            m_AmmoVideosWatchedTotal = PlayerPrefs.GetInt("AVWTotal");

        if (PlayerPrefs.HasKey("PVWTotal"))
            m_PowerUpVideosWatchedTotal = PlayerPrefs.GetInt("PVWTotal");

        Instance = this;

        RestartAnalyticStats();
    }

    /// <summary>
    /// Per-level counters clear on every level load, while totals and session counts carry over.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        RestartAnalyticStats();
    }

    void RestartAnalyticStats()
    {
        m_NumberOfDeaths = 0;
        m_NumberOfDeathWatches = 0;
        m_NumberOfAmmoWatches = 0;
    }

    public void SendOffDeathVideos()
    {
        string eventID = "DeathVideoWatched";
        var customParameters = new Dictionary<string, object>();
        customParameters.Add("Total", m_DeathVideosWatchedTotal);
        customParameters.Add("Session", m_DeathVideosWatchedSession);
        customParameters.Add("Level", m_NumberOfDeathWatches);
        Analytics.CustomEvent(eventID, customParameters);
    }

    public void SendOffAmmoVideos()
    {
        string eventID = "AmmoVideoWatched";
        var customParameters = new Dictionary<string, object>();
        customParameters.Add("Total", m_AmmoVideosWatchedTotal);
        customParameters.Add("Session", m_AmmoVideosWatchedSession);
        customParameters.Add("Level", m_NumberOfAmmoWatches);
        Analytics.CustomEvent(eventID, customParameters);
    }

    public void SendOffPowerUpVideos()
    {
        string eventID = "PowerUpVideoWatched";
        var customParameters = new Dictionary<string, object>();
        customParameters.Add("Total", m_PowerUpVideosWatchedTotal);
        customParameters.Add("Session", m_PowerUpVideosWatchedSession);
        // Power-ups have no per-level counter, so this event has no Level parameter.
        Analytics.CustomEvent(eventID, customParameters);
    }

    /// <summary>
    /// Example: with DVWTotal stored as 5, one call on a fresh run makes the total 6, the session
    /// count 1 and the level count 1, and saves 6 back.
    /// </summary>
    public void IncrementDeathWatches()
    {
        m_DeathVideosWatchedTotal += 1;
        m_DeathVideosWatchedSession += 1;
        m_NumberOfDeathWatches += 1;
        PlayerPrefs.SetInt("DVWTotal", m_DeathVideosWatchedTotal);
    }

    public void IncrementAmmoWatches()
    {
        m_AmmoVideosWatchedTotal += 1;
        m_AmmoVideosWatchedSession += 1;
        m_NumberOfAmmoWatches += 1;
        PlayerPrefs.SetInt("AVWTotal", m_AmmoVideosWatchedTotal);
    }

    public void IncrementPowerUpWatches()
    {
        m_PowerUpVideosWatchedTotal += 1;
        m_PowerUpVideosWatchedSession += 1;
        PlayerPrefs.SetInt("PVWTotal", m_PowerUpVideosWatchedTotal);
    }
}
