/*
 * Drives the level select scene. It tracks the selected level from 1 to 6, moves the camera
 * through the selectedLevel animator parameter, shows and hides the mission info panel, and starts
 * the chosen level with the chosen difficulty. Start reads PlayerPrefs to mark unlocked levels,
 * set the light mask, play an unlock animation, draw stars and show the cube count. LevelSelected
 * clicks reach SetLevel through the static instance, while NextLevel and PreviousLevel change the
 * level and refresh the panel after a delay. Levels 4 to 6 go through a purchase in StartLevel
 * until the OPEN_ABI_LEVELS flag is saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewLevelSelectManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; LevelSelected calls SetLevel through it.
    /// </summary>
    public static NewLevelSelectManager instance;

    [SerializeField] private LevelInfoManager levelInfoManager;
    [SerializeField] private BoxCollider[] platformsCollider;

    [Header("Camera animations")]
    [SerializeField] private Animator cameraAnimator;
    [SerializeField] private Animator missionInfoAnimator;
    /// <summary>
    /// Seconds StartNewAnimation waits after selectedLevel is set to 0 before it moves the camera
    /// to the new level.
    /// </summary>
    [SerializeField] private float timeToStartNewAnimation; 

    [Header("Locked/Unlocked levels")]
    [SerializeField] private Light sceneLight;
    /// <summary>
    /// Indexed by the number of unlocked levels, which reaches up to 6, so it needs at least seven
    /// entries.
    /// </summary>
    [SerializeField] private LayerMask[] layerMasks;
    [SerializeField] private LevelSelected[] levelsInScene;
    /// <summary>
    /// SetLevelsUnlocked activates at most one of these, picked by the highest unlocked level.
    /// </summary>
    [SerializeField] private GameObject[] unlockedAnimations;

    [Header("Leaderboard")]
    [SerializeField] private LeaderboardUserDataManager leaderboardData;
    [SerializeField] private Text[] UIScores;
    [SerializeField] private Text[] UIRanks;
    [SerializeField] private Image[] rankTrophyImgs;
    [SerializeField] private GameObject[] standardMedal;
    [SerializeField] private Sprite goldenTrophy;
    [SerializeField] private Sprite silverTrophy;
    [SerializeField] private Sprite bronzeTrophy;
    [SerializeField] private Sprite normalMedal;

    [Header("Stars")]
    [SerializeField] private Sprite[] starsSprites;
    [SerializeField] private Image[] starsLevel1;
    [SerializeField] private Image[] starsLevel2;
    [SerializeField] private Image[] starsLevel3;
    [SerializeField] private Image[] starsLevel4;
    [SerializeField] private Image[] starsLevel5;
    [SerializeField] private Image[] starsLevel6;

    [Header("Difficulty selection")]
    [SerializeField] private GameObject[] difficultyButtons;
    [SerializeField] private Color difficultyBtnSelectedColor;
    [SerializeField] private Color difficultyOutlineSelectedColor;

    [Header("Golden cubes")]
    [SerializeField] private Text earnedCubes;

    [SerializeField] private GameObject levelInfoPanel;


    /// <summary>
    /// Starts at 0, so NextLevel before any selection goes to 1 and PreviousLevel goes to 6. It
    /// indexes levelsInScene as level - 1 and also names the scene to load.
    /// </summary>
    private int level;
    /// <summary>
    /// True while the info panel is open, so repeated SetLevel calls don't fire showInfo or disable
    /// colliders again. CloseInfoCanvas clears it.
    /// </summary>
    private bool alreadyPlayShowInfo;
    private bool coroutineRunning;
    private Color difficultyBtnNormalColor;
    private Color difficultyOutlineNormalColor;
    /// <summary>
    /// 0 is easy, 1 medium and 2 hard, set by the Select*Mode methods and passed to
    /// DifficultySelected when a level starts.
    /// </summary>
    private int selectedDifficulty;
    private DynamicDifficultyManager dynamicDifficultyManager;
    private string levelUnlockKey = string.Empty;

    private UIManager uiManager;

    private void Awake()
    {
        // A later instance leaves the existing reference in place.
        if (instance == null)
            instance = this;
    }

    private void Start()
    {
        // Missing unlock keys are written before SetLevelsUnlocked reads them. The lookups at the
        // end fill fields that StartLevel and WaitAndStartLevel use later.
        CreatePrefsForUnlockedLevels();
        SetLevelsUnlocked();
        SetStars();
        InitializeBtnColors();
        ShowCubes();
        dynamicDifficultyManager = Locator.Get<DynamicDifficultyManager>();
        uiManager = Locator.Get<UIManager>();
    }

    public void NextLevel()
    {
        // Setting 0 now and the new level only after timeToStartNewAnimation makes the camera
        // animator pass through 0 between two levels.
        cameraAnimator.SetInteger("selectedLevel", 0);

        // Wraps around, so 6 goes to 1.
        if (level < 6)
            level += 1;
        else
            level = 1;

        StartCoroutine("StartNewAnimation");
    }

    public void PreviousLevel()
    {
        cameraAnimator.SetInteger("selectedLevel", 0);

        // Wraps around, so 1 goes to 6.
        if (level > 1)
            level -= 1;
        else
            level = 6;

        StartCoroutine("StartNewAnimation");
    }

    /// <summary>
    /// Undoes the first SetLevel call. It hides the panel, returns the camera to 0, re-enables the
    /// platform colliders and lets the next SetLevel show the panel again. Difficulty goes back to
    /// medium.
    /// </summary>
    public void CloseInfoCanvas()
    {
        missionInfoAnimator.SetTrigger("hideInfo");
        cameraAnimator.SetInteger("selectedLevel", 0);
        ShowCollider();
        alreadyPlayShowInfo = false;
        SelectMediumMode();
    }

    public void SetLevel(int level)
    {
        this.level = level;
        cameraAnimator.SetInteger("selectedLevel", this.level);
        // GetState already accounts for the OPEN_ABI_LEVELS flag, so SetInfo receives the lock
        // state the player should see.
        var state = levelsInScene[level-1].GetState();
        levelInfoManager.SetInfo(level, state);
        if (!alreadyPlayShowInfo)
        {
            alreadyPlayShowInfo = true;
            PlayShowInfo();
            // Disabling the platform colliders stops OnMouseDown events on them until
            // CloseInfoCanvas re-enables them.
            HideCollider();
        }
    }

    public void StartLevel()
    {
        LaunchController _launchController = Locator.Get<LaunchController>();

        // This is the same gate as in LevelInfoManager.SetInfo: level 4 and up need the
        // OPEN_ABI_LEVELS flag to be true.
        if(level>=4 && !_launchController.GetABI(LInfo.SPater.OPEN_ABI_LEVELS))
        {
            // On success the flag is saved and SetLevel refreshes the panel, which now shows the
            // start label. The level isn't launched here, so the player has to press the button
            // again.
            _launchController.Buy(1000, "解锁所有关卡", new LaunchController.PayResult {
                success_event = delegate {
                    Locator.Get<LaunchController>().SaveABI(LInfo.SPater.OPEN_ABI_LEVELS, true);
                    SetLevel(level);
                }
            });
            return;
        }

        missionInfoAnimator.SetTrigger("finishInfo");

        // Difficulty is handed over first, then WaitAndStartLevel loads the scene one second
        // later, after the finishInfo trigger.
        dynamicDifficultyManager.DifficultySelected(selectedDifficulty);
        StartCoroutine("WaitAndStartLevel");
    }

    public void GetLeaderboardData()
    {
        Debug.Log("Getting leaderboard data to the UI");
        // Rows follow UIScores.Length, so the leaderboard scores and ranks, UIRanks,
        // rankTrophyImgs and standardMedal need at least as many entries.
        for(int i = 0; i < UIScores.Length; i++)
        {
            UIScores[i].text = leaderboardData.scores[i];
            UIRanks[i].text = leaderboardData.ranks[i];

            // Ranks are compared as exact strings. Only 1, 2 and 3 swap the medal for a trophy,
            // and other rows keep their current images.
            if (UIRanks[i].text.Equals("1"))
            {
                SetFirstPlace(i);
            }
            else if (UIRanks[i].text.Equals("2"))
            {
                SetSecondPlace(i);
            }
            else if (UIRanks[i].text.Equals("3"))
            {
                SetThirdPlace(i);
            }
        }
    }

    public void BackToMenu()
    {
        SceneManagement.Load("Menu");
    }

    private IEnumerator StartNewAnimation()
    {
        yield return new WaitForSeconds(timeToStartNewAnimation);

        // The level is read after the wait, so it reflects any Next or Previous press made during
        // the wait.
        cameraAnimator.SetInteger("selectedLevel", level);
        var state = levelsInScene[level-1].GetState();
        levelInfoManager.SetInfo(level, state);
        
        // Each change of level puts the difficulty back to medium.
        SelectMediumMode();
    }

    private IEnumerator WaitAndStartLevel()
    {
        yield return new WaitForSeconds(1f);
        // Scene names are Level plus the number, for example Level3 for level 3.
        uiManager.Loader.LoadAsync("Level" + level);
    }

    private void PlayShowInfo()
    {
        missionInfoAnimator.SetTrigger("showInfo");
    }

    private void HideCollider()
    {
        for (int i = 0; i < platformsCollider.Length; i++)
        {
            platformsCollider[i].enabled = false;
        }

    }

    private void ShowCollider()
    {
        for (int i = 0; i < platformsCollider.Length; i++)
        {
            platformsCollider[i].enabled = true;
        }
    }

    /// <summary>
    /// Level 1 counts as unlocked whatever PlayerPrefs holds, while levels 2 to 6 need
    /// levelUnlocked{n} equal to 1. Gaps are allowed, so the count and the highest unlocked level
    /// can differ.
    /// </summary>
    private void SetLevelsUnlocked()
    {
        int unlockedLevels = 0;
        int lastUnlockedLevel = 0;
        for (int i = 1; i < 7; i++)
        {
            levelUnlockKey = string.Format("levelUnlocked{0}", i);
            if (PlayerPrefs.GetInt(levelUnlockKey) == 1 || i == 1)
            {
                unlockedLevels++;
                lastUnlockedLevel = i;
                levelsInScene[i-1].UnlockLevel();
            }
            // Assigned on each pass, so the last assignment wins. With levels 1, 2 and 5 unlocked
            // the count is 3 and the mask is layerMasks[3].
            sceneLight.cullingMask = layerMasks[unlockedLevels];
        }

        // Because level 1 is always counted, the highest unlocked level is at least 1. Level 1
        // plays nothing, 2 to 5 play their own animation (last level 3 activates
        // unlockedAnimations[2]), and 6 plays only while GameFinished is 0.
        if (lastUnlockedLevel == 0)
            unlockedAnimations[0].SetActive(true);
        else if (lastUnlockedLevel > 1 && lastUnlockedLevel < 6)
            unlockedAnimations[lastUnlockedLevel - 1].SetActive(true);
        else if (lastUnlockedLevel == 6 && PlayerPrefs.GetInt("GameFinished") == 0)
            unlockedAnimations[lastUnlockedLevel - 1].SetActive(true);
    }

    /// <summary>
    /// Writes 0 for each missing key. Level 1 has no key because SetLevelsUnlocked treats it as
    /// unlocked regardless.
    /// </summary>
    private void CreatePrefsForUnlockedLevels()
    {
        if (!PlayerPrefs.HasKey("levelUnlocked2"))
            PlayerPrefs.SetInt("levelUnlocked2", 0);

        if (!PlayerPrefs.HasKey("levelUnlocked3"))
            PlayerPrefs.SetInt("levelUnlocked3", 0);

        if (!PlayerPrefs.HasKey("levelUnlocked4"))
            PlayerPrefs.SetInt("levelUnlocked4", 0);

        if (!PlayerPrefs.HasKey("levelUnlocked5"))
            PlayerPrefs.SetInt("levelUnlocked5", 0);

        if (!PlayerPrefs.HasKey("levelUnlocked6"))
            PlayerPrefs.SetInt("levelUnlocked6", 0);

        if (!PlayerPrefs.HasKey("GameFinished"))
            PlayerPrefs.SetInt("GameFinished", 0);
    }

    private void SetStars()
    {
        // Every star is reset to starsSprites[0] first. The loop runs over starsLevel1.Length, so
        // the other five arrays need at least that many entries.
        for (int i = 0; i < starsLevel1.Length; i++)
        {
            starsLevel1[i].sprite = starsSprites[0];
            starsLevel2[i].sprite = starsSprites[0];
            starsLevel3[i].sprite = starsSprites[0];
            starsLevel4[i].sprite = starsSprites[0];
            starsLevel5[i].sprite = starsSprites[0];
            starsLevel6[i].sprite = starsSprites[0];
        }

        for (int i = 1; i <= 6; i++)
        {
            // A missing key reads as 0. The value fills that many stars from the left with
            // starsSprites[1], so levelStars4 equal to 2 fills starsLevel4[0] and [1]. Values
            // other than 1 to 3 leave every star at starsSprites[0].
            int levelStars = PlayerPrefs.GetInt(string.Format("levelStars{0}", i));

            switch (i)
            {
                case 1:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel1[0].sprite = starsSprites[1];
                            break;

                        case 2:
                            starsLevel1[0].sprite = starsSprites[1];
                            starsLevel1[1].sprite = starsSprites[1];
                            break;

                        case 3:
                            starsLevel1[0].sprite = starsSprites[1];
                            starsLevel1[1].sprite = starsSprites[1];
                            starsLevel1[2].sprite = starsSprites[1];
                            break;
                    }
                    break;

                case 2:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel2[0].sprite = starsSprites[1];
                            break;

                        case 2:
                            starsLevel2[0].sprite = starsSprites[1];
                            starsLevel2[1].sprite = starsSprites[1];
                            break;

                        case 3:
                            starsLevel2[0].sprite = starsSprites[1];
                            starsLevel2[1].sprite = starsSprites[1];
                            starsLevel2[2].sprite = starsSprites[1];
                            break;
                    }
                    break;

                case 3:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel3[0].sprite = starsSprites[1];
                            break;

                        case 2:
                            starsLevel3[0].sprite = starsSprites[1];
                            starsLevel3[1].sprite = starsSprites[1];
                            break;

                        case 3:
                            starsLevel3[0].sprite = starsSprites[1];
                            starsLevel3[1].sprite = starsSprites[1];
                            starsLevel3[2].sprite = starsSprites[1];
                            break;
                    }
                    break;

                case 4:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel4[0].sprite = starsSprites[1];
                            break;

                        case 2:
                            starsLevel4[0].sprite = starsSprites[1];
                            starsLevel4[1].sprite = starsSprites[1];
                            break;

                        case 3:
                            starsLevel4[0].sprite = starsSprites[1];
                            starsLevel4[1].sprite = starsSprites[1];
                            starsLevel4[2].sprite = starsSprites[1];
                            break;
                    }
                    break;

                case 5:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel5[0].sprite = starsSprites[1];
                            break;

                        case 2:
                            starsLevel5[0].sprite = starsSprites[1];
                            starsLevel5[1].sprite = starsSprites[1];
                            break;

                        case 3:
                            starsLevel5[0].sprite = starsSprites[1];
                            starsLevel5[1].sprite = starsSprites[1];
                            starsLevel5[2].sprite = starsSprites[1];
                            break;
                    }
                    break;

                case 6:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel6[0].sprite = starsSprites[1];
                            break;

                        case 2:
                            starsLevel6[0].sprite = starsSprites[1];
                            starsLevel6[1].sprite = starsSprites[1];
                            break;

                        case 3:
                            starsLevel6[0].sprite = starsSprites[1];
                            starsLevel6[1].sprite = starsSprites[1];
                            starsLevel6[2].sprite = starsSprites[1];
                            break;

                    }
                    break;

            }
        }


    }

    private void InitializeBtnColors()
    {
        // The normal color must be captured before any selection runs, because ReturnBtnToNormal
        // paints every button with it. Button 0 serves as the reference.
        difficultyBtnNormalColor = difficultyButtons[0].GetComponent<Image>().color;
        SelectMediumMode();
    }

    public void SelectEasyMode()
    {
        // Each Select*Mode method resets all buttons first, so only one button is scaled to 1.3
        // and tinted at a time.
        ReturnBtnToNormal();

        difficultyButtons[0].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        difficultyButtons[0].GetComponent<Image>().color = difficultyBtnSelectedColor;

        selectedDifficulty = 0;
    }

    public void SelectMediumMode()
    {
        ReturnBtnToNormal();

        difficultyButtons[1].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        difficultyButtons[1].GetComponent<Image>().color = difficultyBtnSelectedColor;

        selectedDifficulty = 1;
    }

    public void SelectHardMode()
    {
        ReturnBtnToNormal();

        difficultyButtons[2].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        difficultyButtons[2].GetComponent<Image>().color = difficultyBtnSelectedColor;

        selectedDifficulty = 2;
    }

    private void ReturnBtnToNormal()
    {
        for (int i = 0; i < difficultyButtons.Length; i++)
        {
            difficultyButtons[i].transform.localScale = Vector3.one;
            difficultyButtons[i].GetComponent<Image>().color = difficultyBtnNormalColor;
        }
    }

    private void ShowCubes()
    {
        // Shows the saved CubesPickup count, or 0 when the key is missing.
        earnedCubes.text = PlayerPrefs.GetInt("CubesPickup").ToString();
    }

    /// <summary>
    /// Replaces this leaderboard row's standard medal with the gold trophy. The second and third
    /// place methods do the same with silver and bronze.
    /// </summary>
    private void SetFirstPlace(int row)
    {
        rankTrophyImgs[row].sprite = goldenTrophy;
        standardMedal[row].SetActive(false);
        rankTrophyImgs[row].gameObject.SetActive(true);
    }

    private void SetSecondPlace(int row)
    {
        rankTrophyImgs[row].sprite = silverTrophy;
        standardMedal[row].SetActive(false);
        rankTrophyImgs[row].gameObject.SetActive(true);
    }

    private void SetThirdPlace(int row)
    {
        rankTrophyImgs[row].sprite = bronzeTrophy;
        standardMedal[row].SetActive(false);
        rankTrophyImgs[row].gameObject.SetActive(true);
    }

}
