/*
 * Handles the level-complete buttons. Retry reloads the current scene. Next level hides this
 * screen, or opens level select after the last level. The third button shows an interstitial.
 */
using UnityEngine;

public class CompletedLevelScript : MonoBehaviour {
    public GameObject m_LevelSelectCanvas;

    LaunchController launchController;

    UIManager managerUI;

    // Use this for initialization
    void Start ()
    {
        launchController = Locator.Get<LaunchController>();
        managerUI = Locator.Get<UIManager>();
    }

    public void TryAgain()
	{
		// Time.timeScale persists across scene loads, so it is restored before reloading.
		Time.timeScale = 1;
		SceneManagement.Load(SceneManagement.Index);
	}
	
	public void NextLevel()
	{
		Time.timeScale = 1;

        if (!managerUI)
            managerUI = Locator.Get<UIManager>();

        if (!managerUI)
			return;

        int nextLevelIndex = SceneManagement.LevelIndex + 1;

        // For example, with levelCount 10, index 9 gives 10 < 11 and hides the screen, while index
        // 10 gives 11 and loads LevelSelect.
        if(nextLevelIndex < launchController.levelCount + 1)
        {
            gameObject.SetActive(false);
        }
        else
        {
            SceneManagement.Load("LevelSelect");
        }

    }
	
	public void GameTrailer()
	{
		IronSourceAdManager.Instance.ShowInterstitial();
	}

	
}
