/*
 * Hides the lock objects of unlocked levels. Start raises the "locksChanged" flag so the first
 * Update rescans, and each rescan clears the flag until it is set again.
 */
using UnityEngine;


//create changes that are applied once every time the level is loaded
public class LevelLockControl : MonoBehaviour
{
    private LaunchController launchController;

    public GameObject[] locks;

    // Use this for initialization
    void Start()
    {
        launchController = Locator.Get<LaunchController>();

        PlayerPrefs.SetInt("locksChanged", 1);
    }

    void Update()
    {
        if (!launchController) return;

        if (PlayerPrefs.GetInt("locksChanged") == 1)
        {
            for (int i = 0; i < locks.Length; i++)
            {
                // Lock i pairs with key i + MenuIndex + 2, so with MenuIndex 1, lock 0 checks
                // "levelUnlocked3". Lock 0 is always hidden, and locks are never reactivated here.
                if (PlayerPrefs.GetInt("levelUnlocked" + (i + (SceneManagement.MenuIndex + 2))) == 1 || i == 0)
                {
                    locks[i].SetActive(false);
                }
            }
            PlayerPrefs.SetInt("locksChanged", 0);
        }

    }
}
