/*
 * Gameplay popup offering ways to continue after a death. Enabling it hooks the watch-video
 * button, shows offers by connection and purchase state, records a death and hides the touch
 * controls. Disabling it unhooks the button, restores the controls and resets UI.AdsCount. With
 * isMenuPanel set, the button hookup, the pause and the DontSave call on close are all skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRemoveAdsGameplay : MonoBehaviour, IPopup
{
    #region Fields

    int closeSeconds;
    int deaths;
    
    UIManager UI;
    TouchController touchController;
    /// <summary>
    /// Set false on each enable and true one real second later by SafeGuard.
    /// </summary>
    bool m_SafeGuard;

    LaunchController launchController;

    [SerializeField] GameObject freeLife;
    [SerializeField] GameObject freeLifeAmmo;
    [SerializeField] GameObject freeAll;
    [SerializeField] UIButton watchVideo;
    [SerializeField] GameObject noInternetGameObject;

    [SerializeField] SaveLifeScript saveLife;
    [SerializeField] private bool isMenuPanel;

    #endregion

    #region Properties

    public bool IsMenuPanel { get { return isMenuPanel; } }

    #endregion

    void Awake()
    {
        // Fetched in Awake because OnEnable, which runs right after Awake, calls
        // InternetAvailable, which reads launchController.
        launchController = Locator.Get<LaunchController>();
        UI = Locator.Get<UIManager>();
    }

    void OnEnable()
    {
        InitializeButtons();
        m_SafeGuard = false;
        // Restarted on each enable, so the one-second window counts from the latest opening.
        StartCoroutine(SafeGuard());
        InternetAvailable();
        Open();
        // Menu panels keep the game running; gameplay panels pause by setting timeScale to 0.
        if (!isMenuPanel)
            Time.timeScale = 0;
    }

    void OnDisable()
    {
        UnsetButtons();

        if (touchController != null)
            touchController.gameObject.SetActive(true);

        // Resetting here means every way out of the popup, whether Escape, a video or RemovePopup,
        // clears the count.
        UI.AdsCount = 0;
    }

    void Start()
    {
        // Open may have found and hidden the controls already; FindObjectOfType skips hidden ones.
        if (touchController == null)
            touchController = FindObjectOfType<TouchController>();
    }

    /// <summary>
    /// Polled directly, so Escape closes this popup whether or not BackButton tracks it.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ClosePopup();
        }
    }

    public void RemovePopup()
    {
        ClosePopup();
    }

    private void InitializeButtons()
    {
        if (!isMenuPanel)
            watchVideo.down += WatchVideo;
    }

    private void UnsetButtons()
    {
        if (!isMenuPanel)
            watchVideo.down -= WatchVideo;
    }

    /// <summary>
    /// For gameplay panels the death is confirmed through saveLife.DontSave before hiding; hiding
    /// then runs OnDisable.
    /// </summary>
    public void ClosePopup()
    {
        if (!isMenuPanel)
            saveLife.DontSave();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Offline, all three offers are hidden and only the no-internet notice shows. Online, each
    /// offer shows only while its IAP flag on launchController is false, e.g. IAPAmmo true hides
    /// freeLifeAmmo.
    /// </summary>
    public void InternetAvailable()
    {
        bool internetAvailable = InternetPing.Instance.m_InternetAvailable;

        if (internetAvailable)
        {
            if (!launchController.IAPLife)
            {
                freeLife.SetActive(true);
            }
            else
            {
                freeLife.SetActive(false);
            }

            if (!launchController.IAPAmmo)
            {
                freeLifeAmmo.SetActive(true);
            }
            else
            {
                freeLifeAmmo.SetActive(false);
            }
            if (!launchController.IAPWeapons)
            {
                freeAll.SetActive(true);
            }
            else
            {
                freeAll.SetActive(false);
            }
            noInternetGameObject.SetActive(false);
        }
        else
        {
            freeLife.SetActive(false);
            freeLifeAmmo.SetActive(false);
            freeAll.SetActive(false);
            noInternetGameObject.SetActive(true);
        }
    }

    public void Open()
    {
        // OnEnable, and so Open, runs before Start the first time the popup shows.
        if (touchController == null)
            touchController = FindObjectOfType<TouchController>();
        if (touchController != null)
            touchController.gameObject.SetActive(false);

        // GetInt returns 0 for a missing key, so the first recorded death stores 1.
        deaths = PlayerPrefs.GetInt("Deaths");
        deaths++;
        DynamicDifficultyManager.Instance.IncrementDeath();
        AnalyticsManager.Instance.m_NumberOfDeaths++;
        PlayerPrefs.SetInt("Deaths", deaths);
        // Saved immediately so the count survives even if the app is closed while the popup is
        // open.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Polls realtimeSinceStartup, which keeps advancing while OnEnable has timeScale at 0.
    /// </summary>
    IEnumerator SafeGuard()
    {
        float time = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < time + 1)
            yield return null;

        m_SafeGuard = true;
    }

    /// <summary>
    /// Hides the popup straight after SaveLife, and OnDisable then restores controls and resets
    /// AdsCount.
    /// </summary>
    public void WatchVideo()
    {
        saveLife.SaveLife();
        gameObject.SetActive(false);
    }
}
