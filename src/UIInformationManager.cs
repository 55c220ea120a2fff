/*
 * Holds the HUD and level-complete text fields plus a congratulations weapon image, and exposes
 * the first created instance through a static property. It hides the skip-tutorial button on every
 * scene load and passes a skip request to the TutorialManager found through Locator, doing nothing
 * if none is registered.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class UIInformationManager : MonoBehaviour
{
    static UIInformationManager instance;
    public static UIInformationManager Instance
    {
        get
        {
            return instance;
        }
    }

    public Text m_LevelText;
    public Text m_TimerText;
    public Text m_EnemyText;
    public Text m_HealthText;
    public Text m_AmmoText;

    public Text m_LevelCompleteEnemyText;
    public Text m_LevelCompleteTimerText;
    public Text m_LevelCompletedInTimeText;
    public Text m_LevelCompleteWeaponText;
    public GameObject SkipTutorialButton;
    public WeaponImageSwap m_CongratsWeaponImage;

    void Awake()
    {	
		// Only the first instance is stored; a later one is never returned by Instance but still
		// subscribes to sceneLoaded below.
		if (!instance)
            instance = this;

        SceneManager.sceneLoaded += OnSceneWasChanged;
    }

    void OnLevelWasLoaded(int level)
    {
        SkipTutorialButton.SetActive(false);
    }

    void OnSceneWasChanged(Scene scene, LoadSceneMode mode)
    {
        if (SkipTutorialButton != null)
        {
            SkipTutorialButton.SetActive(false);
        }
    }

    public void SkipTutorial()
    {
       TutorialManager manager = Locator.Get<TutorialManager>();
        if (!manager)
            return;
        manager.Skip();
    }
}
