/*
 * Save-me popup that pauses the game, records a death and counts down before the save is declined.
 * On enable it registers with BackButton, shows the save button or a no-internet notice, hides the
 * touch controls and starts the Close countdown. A back press or the end of the countdown calls
 * DontSave; disabling restores the controls and unregisters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISaveMe : MonoBehaviour, IPopup
{
    #region Fields

    private int closeSeconds;
    private int deaths;

    private UIManager UI;
    private TouchController touchController;
    private SaveLifeScript saveLife;

    [SerializeField] GameObject saveButtonGameObject;
    [SerializeField] GameObject noInternetGameObject;
    [SerializeField] Text selfDestructLabel;

    #endregion

    void Start()
    {
        saveLife = GetComponent<SaveLifeScript>();
        UI = Locator.Get<UIManager>();
        // Open may have found and hidden the controls already; FindObjectOfType skips hidden ones.
        if (touchController == null)
            touchController = FindObjectOfType<TouchController>();
    }

    void OnEnable()
    {
        // Registering lets a back press reach RemovePopup while the popup is showing.
        BackButton.AddPopup(this);
        InternetAvailable();
        Open();
        // Pausing here relies on Close waiting with WaitForRealSeconds rather than scaled time.
        Time.timeScale = 0;
    }

    void OnDisable()
    {
        if (touchController != null)
            touchController.gameObject.SetActive(true);

        BackButton.RemovePopup(this);
    }

    /// <summary>
    /// Only calls DontSave and does not hide the object itself.
    /// </summary>
    public void RemovePopup()
    {
        saveLife.DontSave();
    }

    public void InternetAvailable()
    {
        bool internetAvailable = InternetPing.Instance.m_InternetAvailable;
        if (internetAvailable)
        {
            saveButtonGameObject.SetActive(true);
            noInternetGameObject.SetActive(false);
        }
        else
        {
            saveButtonGameObject.SetActive(false);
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

        deaths = PlayerPrefs.GetInt("Deaths");
        deaths++;

        DynamicDifficultyManager.Instance.IncrementDeath();
        // This death is counted in PlayerPrefs, DynamicDifficultyManager and AnalyticsManager.
        AnalyticsManager.Instance.m_NumberOfDeaths++;
        PlayerPrefs.SetInt("Deaths", deaths);
        PlayerPrefs.Save();

        StartCoroutine(Close());
    }

    /// <summary>
    /// Waits launchController.autoWatchTime seconds, or 15 when no LaunchController is found.
    /// Starting at -1, with 15 the label shows 15, 14 … 0, one value per wait, giving sixteen waits
    /// before the loop ends at closeSeconds 15. A wait of 0 still shows 0 once.
    /// </summary>
    public IEnumerator Close()
    {
        closeSeconds = -1;
        int waitSeconds = 0;
        LaunchController launchController = Locator.Get<LaunchController>();
        if (launchController)
        {
            waitSeconds = launchController.autoWatchTime;
        }
        else
        {
            waitSeconds = 15;
        }
        while (closeSeconds < waitSeconds)
        {
            closeSeconds += 1;
            selfDestructLabel.text = "这段消息将在 " + (waitSeconds - closeSeconds) + " 秒内消失";
            yield return new WaitForRealSeconds(1f);
        }

        // Checked because Start, which sets UI, may not have run before the countdown ends.
        if (UI)
            UI.m_SaveLifeButton.DontSave();
    }
}
