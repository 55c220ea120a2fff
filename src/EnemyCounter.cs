/*
 * Counts the enemies that are still alive as the children of the enemy manager's transform and
 * shows that count on the HUD every frame. When the count reaches zero in a timed level, it stops
 * the player clock and records stars, unlocks and the last level played in PlayerPrefs. It also
 * fills in the results-screen text and schedules StartResultScreen eight seconds later. Start must
 * run first, because it caches the located services and seeds the "Killed", "CurrentLevel" and
 * "NextLevel" prefs. The "levelUnlocked" and "locksChanged" keys written here are the ones the
 * level-select lock and button scripts read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class EnemyCounter : MonoBehaviour
{
    private LaunchController launchController;
    private UIManager UI;
    private FPSPlayer player;
    private EnemyManager manager;

    /// <summary>
    /// Set true in Start and cleared on the first frame that finds no enemies. It keeps the
    /// difficulty increment, the analytics event and the star record to one run per level load,
    /// although the completion branch repeats every frame.
    /// </summary>
    [ReadOnly]
    public bool m_SendOffLevelComplete;

    /// <summary>
    /// Refreshed from the manager's child count at the end of Update, so the completion check sees
    /// the previous frame's count.
    /// </summary>
    [ReadOnly]
    public int enemyCount;         // Current number of enemy
    private int enemiesInLevel;     // total number of enemies in the level

    [ReadOnly]
    public GUIStyle GameStyle;      // Used to style the UI GUI

    /// <summary>
    /// Read once in Start from "WeaponWon" plus the TimeManager level index as it stands then. A
    /// stored 1 picks the "already have" wording on the results screen.
    /// </summary>
    private bool m_ClockAlreadyBeaten;

    [ReadOnly]
    public Font m_TTF;

    string m_EnemiesKilled;
    /// <summary>
    /// Built in Start as a black, bold copy of GameStyle's font and size, so it must be set up
    /// after GameStyle.fontSize.
    /// </summary>
    GUIStyle m_BackgroundGUI;
    [ReadOnly]
    public GameObject m_CFMovement;

    // Use this for initialization
    void Start ()
    {
        launchController = Locator.Get<LaunchController>();
        UI = Locator.Get<UIManager>();
        player = Locator.Get<FPSPlayer>();
        manager = Locator.Get<EnemyManager>();
        

        // The level label is the sixth character of the scene name. The same text later becomes
        // part of the analytics event name, and that character is also parsed as the level number.
        UIInformationManager.Instance.m_LevelText.text = SceneManagement.Name[5].ToString();

        // allow the results screen to be loaded.
        m_SendOffLevelComplete = true;


        // Finding all enemies currently in the scene and storing that as the amount of enemies in a given level.
        enemyCount = manager ? manager.transform.childCount : 0;
        // With no manager both counts are zero.
        enemiesInLevel = enemyCount;

        // Setting kills to the amount of enemies in the level.
        PlayerPrefs.SetInt("Killed", enemiesInLevel);

        //setting the current level to the actual level number so if your current level is zero the actual level number will be 1
        int currentLevel = SceneManagement.Index;
        // A scene index of 4 stores CurrentLevel 4 and NextLevel 5.
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        currentLevel++;
        PlayerPrefs.SetInt("NextLevel", currentLevel);
        PlayerPrefs.Save();


        // Scaling GUI and changing the font size of play screen.
        GameStyle.fontSize = Screen.width / 35;
        

        //retreiving weaponWon so that the text we set to on the level complete screen is correct.
        if(TimeManager.Instance)
        {
            m_ClockAlreadyBeaten = PlayerPrefs.GetInt("WeaponWon" + TimeManager.Instance.m_LevelIndex.ToString()) == 1; 
        }
        //Getting the number of killed enemies out of player prefs and creating the string for enemies killed to show on the result screen
        int enemiesKilledCounter = PlayerPrefs.GetInt("Killed");
        // "Killed" was set to the starting enemy count just above, so 12 enemies at load gives
        // "You Killed 12 Enemies".
        m_EnemiesKilled = "You Killed " + enemiesKilledCounter.ToString() + " Enemies";

        GameStyle.normal.textColor = Color.white;

        m_BackgroundGUI = new GUIStyle();
        m_BackgroundGUI.normal.textColor = Color.black;
        m_BackgroundGUI.font = GameStyle.font;
        m_BackgroundGUI.fontSize = GameStyle.fontSize;
        m_BackgroundGUI.fontStyle = FontStyle.Bold;


        // GameObject.Find returns null when no object has this name. StartResultScreen deactivates
        // whatever it found here.
        m_CFMovement = GameObject.Find("CF-Looking");
    }

    // Check the amount of enemies if there none left win the level
    void Update()
    {
        // if the player is at or below 10 hp remove the power up so the player cannot cheese the game by winning the fight and then using the power up to boost their speed.
        if(player.hitPoints < 11)
        {
            // This check sits before the early return, so it also runs in the tutorial and in
            // levels without the timing managers.
            PowerUp.NoPowerUp();
        }

        // If it is the tutorial level or any other level that does not contain a time manager dont bother with any code bellow.
        if (SceneManagement.IsTutorial || !TimeManager.Instance || !DynamicDifficultyManager.Instance)      
            return;


        // Everything in this branch runs on every frame while the count stays zero. Only the
        // guarded block below runs once.
        if(enemyCount == 0 && SceneManagement.IsLevel)
        {
                // Pausing player clock.
                player.StopClock();

                //Start the results screen.
                Invoke("StartResultScreen", 8);

                if (m_SendOffLevelComplete)
                {
                    m_SendOffLevelComplete = false;
                    DynamicDifficultyManager.Instance.IncrementDifficulty();
                    string levelNum = UIInformationManager.Instance.m_LevelText.text;
                    string eventName = "Level" + levelNum + "Completed";
                    var stats = new Dictionary<string, object>()
                    {
                        { "NumberOfDeaths", AnalyticsManager.Instance.m_NumberOfDeaths },
                        { "NumberOfDeathWatches", AnalyticsManager.Instance.m_NumberOfDeathWatches },
                        { "NumberOfAmmoWatches", AnalyticsManager.Instance.m_NumberOfAmmoWatches },
                    };

                    // send off level complete to analytics system
                    UnityEngine.Analytics.Analytics.CustomEvent(eventName, stats);

                    // Record difficulty highlight into shared preferences
                    int diffHigh = DynamicDifficultyManager.Instance.GetDifficultyHighlight() + 1;
                    string levelStarKey = string.Format("levelStars{0}", SceneManagement.LevelIndex);
                    int prevDiff = PlayerPrefs.GetInt(levelStarKey);
                    if (prevDiff < diffHigh)
                    {
                        PlayerPrefs.SetInt(levelStarKey, diffHigh);
                    }
                }




               



                //Grab the players time and store it for later so we can tell if we beat the level in the correct time.
                TimeManager.Instance.m_MinutesToTest = player.GetMinutes();
                TimeManager.Instance.m_SecondsToTest = player.GetSeconds();



                // grabbing the current level and subtract it by one because level select is index zero.
                TimeManager.Instance.m_LevelIndex = int.Parse(SceneManagement.Name[5].ToString()) - 1;
                if (TimeManager.Instance.m_LevelIndex < 0)
                {
                    TimeManager.Instance.m_LevelIndex = 0;
                }
                
                // Set the image that will display the weapon we got in the level
                UIInformationManager.Instance.m_CongratsWeaponImage.m_Index = TimeManager.Instance.m_LevelIndex;


                //retrieve the level number we just beat and store it in player preferns so we can go back to the level.
                PlayerPrefs.SetInt("LastLevelPlayed", SceneManagement.LevelIndex);

                
                // Set locks changed so that the level select unlocks the next level.
                PlayerPrefs.SetInt("locksChanged", 1);


                /* ---------- unlocking the next level ----------- */
                int nextLevel = SceneManagement.LevelIndex + 1;
                // Level index 2 writes "levelUnlocked3". That key is the same one LevelButton and
                // LevelLockControl build from their own offsets.
                string levelUnlockedKey = string.Format("levelUnlocked{0}", nextLevel);
                
                PlayerPrefs.SetInt(levelUnlockedKey, 1);
            

                // Setting the enemies killed and and the time it took you to the beat the level in the result screen.
                UIInformationManager.Instance.m_LevelCompleteEnemyText.text = m_EnemiesKilled;

                // Seconds of 9 or less get a leading zero, so 1 minute 7 seconds shows "1:07" and
                // 42 seconds stays "1:42".
                if (TimeManager.Instance.m_SecondsToBeat[TimeManager.Instance.m_LevelIndex] > 9)
                {
                    UIInformationManager.Instance.m_LevelCompleteTimerText.text = "Mission time was: " + TimeManager.Instance.m_MinutesToBeat[TimeManager.Instance.m_LevelIndex].ToString() + ":" + TimeManager.Instance.m_SecondsToBeat[TimeManager.Instance.m_LevelIndex].ToString();
                }
                else
                {
                    UIInformationManager.Instance.m_LevelCompleteTimerText.text = "Mission time was: " + TimeManager.Instance.m_MinutesToBeat[TimeManager.Instance.m_LevelIndex].ToString() + ":0" + TimeManager.Instance.m_SecondsToBeat[TimeManager.Instance.m_LevelIndex].ToString();
                }

                

                if (player.GetSeconds() > 9)
                {
                    UIInformationManager.Instance.m_LevelCompletedInTimeText.text = "You took: " + player.GetMinutes().ToString() + ":" + player.GetSeconds();
                }
                else
                {
                    UIInformationManager.Instance.m_LevelCompletedInTimeText.text = "You took: " + player.GetMinutes().ToString() + ":0" + player.GetSeconds();
                }



                // setting the weapon you get to text.
                if (TimeManager.Instance.CompletedInTime())
                {
                    UIInformationManager.Instance.m_CongratsWeaponImage.m_WeaponUnlocked = true;
                    if (m_ClockAlreadyBeaten)
                    {
                        UIInformationManager.Instance.m_LevelCompleteWeaponText.text = "You already have the permanent weapon";
                    }
                    else
                    {
                        //retrieve from the weapon preference the level select weapon index based on what level we got to in order to unlock it.
                        PlayerWeapons weaponsRef = Locator.Get<PlayerWeapons>();
                        // The unlock list is indexed from zero while level indices start at one,
                        // so level 1 unlocks element 0.
                        WeaponID unlocking = weaponsRef.UnlockableIDs[SceneManagement.LevelIndex - 1];
                        Data.WeaponUnlocked(unlocking, true);
                        UIInformationManager.Instance.m_LevelCompleteWeaponText.text = "You now have the permanent weapon";
                    }

                }
                else
                {
                    if(m_ClockAlreadyBeaten)
                    {
                        UIInformationManager.Instance.m_CongratsWeaponImage.m_WeaponUnlocked = true;
                        UIInformationManager.Instance.m_LevelCompleteWeaponText.text = "You already have the permanent weapon";
                    }
                    else
                    {
                        UIInformationManager.Instance.m_CongratsWeaponImage.m_WeaponUnlocked = false;
                        UIInformationManager.Instance.m_LevelCompleteWeaponText.text = "TRY AGAIN to unlock the permanent weapon";
                    }
                    
                }

                // This must run after m_Index and m_WeaponUnlocked are set above, because
                // SetWeapon reads both.
                UIInformationManager.Instance.m_CongratsWeaponImage.SetWeapon();

        }

        // otherwise hide the level complete canvas.
        else
        {
            // While enemies remain, the canvas is hidden every frame. Tutorial or untimed levels
            // return earlier and never reach this line.
            UI.m_LevelCompleteCanvas.SetActive(false);
        }
        


        // Without a manager the count keeps its value from Start and the HUD text is never
        // updated.
        if (!manager) return;
        enemyCount = manager.transform.childCount;
        UIInformationManager.Instance.m_EnemyText.text = enemyCount.ToString(); 
    }

    // the function that start the results screen after 8 seconds, calling the result screen in the update method will constantly fire the results screen code.
    void StartResultScreen()
    {
        // levelEndTriggered is set every time this runs with a manager. The screen only opens while levelcomplete
        // is true, and resetting that flag stops later scheduled calls from opening it again.
        PointSystemManager ptRef;
        
        ptRef = Locator.Get<PointSystemManager>();
        if (ptRef) ptRef.levelEndTriggered = true;

        if (ptRef && ptRef.levelcomplete)
        {
            m_CFMovement.SetActive(false);

            ptRef.SetTimeBonusPoints();

            ResultScreenController result = Locator.Get<ResultScreenController>();

            // If no result controller is found, this returns and leaves levelcomplete true.
            if (!result) return;

            result.Open();

            ptRef.levelcomplete = false;
        }

    }
    
    //Not in use atm
    IEnumerator WaitForRealSeconds(float time)
    {
        // realtimeSinceStartup ignores Time.timeScale, so the wait still advances while the game
        // is paused. The loop yields one frame at a time until the delay has passed.
        float startTime = Time.realtimeSinceStartup;

        // Proceed only once the elapsed time (which can only be retrieved from the main thread) has reached
        // the requested delay.
        while (Time.realtimeSinceStartup < startTime + time)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Returns null if called before Start has cached the player.
    /// </summary>
    public FPSPlayer GetPlayer()
    {
        return player;
    }

}
