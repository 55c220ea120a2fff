/*
 * Drives the end-of-level result popup: Open shows the canvas, copies the point breakdown from
 * UIPoitSystemController and starts a leaderboard sign-in. Stage calls relayed by
 * ScoreCounterTrigger count the final-score label up through one shared counting coroutine. The
 * final stage then leads to the high-score badge, an optional gold panel, the leaderboard state
 * and the star sequence. CancelAnimation skips straight to that end state. Disabling the object
 * resets animators, layout and flags so the popup can run again, and the listener methods load
 * other scenes or store totals.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class ResultScreenController : MonoBehaviour, IPopup
{
    UIPoitSystemController UIPointSystem;
    
    [SerializeField]
    GameObject parentCanvas;

    [SerializeField]
    LeaderboardManager leaderboard;

    [Header("UI")]
    [SerializeField]
    Text level;
    [SerializeField]
    Text pointsCollected;
    [SerializeField]
    Text FinishedLevelLabel;
    [SerializeField]
    Text dificultyScore;
    [SerializeField]
    Text timeBonusScore;
    [SerializeField]
    Text levelBonusScore;
    [SerializeField]
    Text cubesCollected;
    [SerializeField]
    Text goldText;
    [SerializeField]
    Text finalScore;
    [SerializeField]
    Text finalScoreFly;
    [SerializeField]
    Text OverAllScore;
    [SerializeField]
    Text CubesScore;
    [SerializeField]
    Animator resultScreenAnim;
    [SerializeField]
    Animator anim;
    [SerializeField]
    Animator leaderboardAnim;
    [SerializeField]
    Animator HighscoreAnim;
    [SerializeField]
    Animator GlowAnim;
    [SerializeField]
    Animator goldAnim;
    [SerializeField]
    GameObject Congratulations;
    [SerializeField]
    GameObject[] congratulationsText;
    [SerializeField]
    GameObject GoldObject;
    [SerializeField]
    GameObject finalScoreUI;
    [SerializeField]
    Transform bonusesUI;
    [SerializeField]
    Transform finalScoreLabelUI;
    [SerializeField]
    GameObject[] stars;
    [SerializeField]
    GameObject overAllScoreObj;

    [SerializeField]
    GameObject totalCubesUI;

    [SerializeField]
    Sprite[] starsSprites;

    [SerializeField]
    bool Highscore = false;

    /// <summary>
    /// Running total shown by the final-score counter; each stage counts from it to it plus that
    /// stage's points.
    /// </summary>
    int scoreNum = 0;

    /// <summary>
    /// Target of the running count; UpdateScore can move it while a count is in progress.
    /// </summary>
    int targetScore;

    /// <summary>
    /// True while IE_UpdateScore runs, which stops UpdateScore from starting a second counting
    /// coroutine.
    /// </summary>
    bool updatingScore;

    [SerializeField]
    float timeBetweenScores = 2f;

    /// <summary>
    /// While true, the stage counters respond and CancelAnimation can skip ahead. It turns false at
    /// the final stage or on cancel, and only ResetResultsScreen sets it back to true.
    /// </summary>
    [SerializeField]
    bool doItOnce = true;

    [SerializeField]
    private float duration = 0.2f;

    /// <summary>
    /// Chooses whether the gold panel appears between the final score and the leaderboard state.
    /// </summary>
    [SerializeField]
    bool isGoldBonus = true;

    /// <summary>
    /// Registers with Locator so other scripts can find this popup, writes fixed label texts into
    /// children found by path, and hides the leaderboard title and rows. Transform.Find returns
    /// null for a path that doesn't exist, so renaming any listed child makes Awake throw. The last
    /// step calls OnLevelComplete on the current Unity Android activity through the Java bridge.
    /// </summary>
    private void Awake() {
        Locator.Add(this);

        transform.Find("OverallScore/OverallText").GetComponent<Text>().text = "分数:";
        transform.Find("Congratulations/CongratulationText/CongratulationsText").GetComponent<Text>().text = "恭喜";
        transform.Find("Congratulations/CongratulationText/CongratulationsTextShadow").GetComponent<Text>().text = "恭喜";
        transform.Find("Points/PointsText").GetComponent<Text>().text = "总分";

        transform.Find("NavigationButtons/RetryButton").GetComponentInChildren<Text>().text = "重新开始";
        transform.Find("NavigationButtons/NextButton").GetComponentInChildren<Text>().text = "继续";

        transform.Find("Bonuses/NewHighscore/HighscoreText").GetComponentInChildren<Text>().text = "新纪录";

        transform.Find("Bonuses/FinalScore/FinalScoreText").GetComponentInChildren<Text>().text = "最终得分";


        transform.Find("Bonuses/DifficultyBonus/DifficultyText").GetComponentInChildren<Text>().text = "难度得分";
        transform.Find("Bonuses/TimeBonus/TimeText").GetComponentInChildren<Text>().text = "时间奖励";

        transform.Find("Bonuses/CubesCollected/CubesText").GetComponentInChildren<Text>().text = "立方体";

        transform.Find("Leaderboard/Title").gameObject.SetActive(false);
        transform.Find("Leaderboard/lb_row (0)").gameObject.SetActive(false);
        transform.Find("Leaderboard/lb_row (1)").gameObject.SetActive(false);
        transform.Find("Leaderboard/lb_player_row").gameObject.SetActive(false);

        AndroidJavaClass activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity.GetStatic<AndroidJavaObject>("currentActivity").Call("OnLevelComplete");
    }

    private void Start()
    {
        UIPointSystem = Locator.Get<UIPoitSystemController>();
    }

    /// <summary>
    /// Adds this popup to BackButton while enabled; OnDisable removes it again. The gift display
    /// runs only when a parent canvas is assigned.
    /// </summary>
    void OnEnable(){
        BackButton.AddPopup(this);
        if (parentCanvas != null){
            LoadCascadeSettings.ShowGift(parentCanvas.transform, null, null);
        }
    }

    /// <summary>
    /// Resetting on disable means the next Open starts with a zero counter, hidden badges and the
    /// default star sprites.
    /// </summary>
    void OnDisable(){
        ResetResultsScreen();
        BackButton.RemovePopup(this);
    }

    /// <summary>
    /// Cancelling first writes the final values and clears the flags, then the popup closes and
    /// LevelSelect loads.
    /// </summary>
    public void RemovePopup()
    {
        CancelAnimation();

        CloseResultsScreen();
        SceneManagement.Load("LevelSelect");
    }

    #region New Logic Methods

    /// <summary>
    /// Without a parent canvas nothing opens, no scores are copied and no sign-in starts.
    /// </summary>
    public void Open()
    {
        if (!parentCanvas) return;

        parentCanvas.SetActive(true);
        SetUIScores();
        leaderboard.LogIn();
    }

    public void SetUIScores()
    {
        if (UIPointSystem)
        {
            UIPointSystem.GetScores();
        }

        // SetScores runs 0.1 s of scaled time later, after GetScores has refreshed the snapshot.
        // If UIPointSystem is missing, the labels keep their previous text.
        Invoke("SetScores", 0.1f);
    }

    void SetScores()
    {
        if (UIPointSystem)
        {
            // The index mapping follows UIPoitSystemController.GetScores: 0 block points, 1 finish
            // bonus, 2 time bonus, 3 difficulty bonus, 4 total. The final score label starts at 0
            // because the stage counters build it up from scoreNum.
            pointsCollected.text = UIPointSystem.Scores[0].ToString();
            dificultyScore.text =  UIPointSystem.Scores[3].ToString();
            timeBonusScore.text = UIPointSystem.Scores[2].ToString();
            levelBonusScore.text =  UIPointSystem.Scores[1].ToString();
            finalScore.text = "0";
            cubesCollected.text = UIPointSystem.cubesCollected.ToString();
            goldText.text = UIPointSystem.gold.ToString();
            level.text = "关卡 " + UIPointSystem.level.ToString() + " 通关!";
            FinishedLevelLabel.text = "通过关卡 " + UIPointSystem.level.ToString();

            Highscore = UIPointSystem.highscoreFlag;

            OverAllScore.text = UIPointSystem.overAllScore.ToString();
        }
    }

    #endregion

    void UpdateLeaderboard(){
        if (!leaderboard) return;

        // A level outside 1 to 6 leaves leaderboardID unchanged.
        switch (UIPointSystem.level)
        {
            case 1: leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_1"; break;
            case 2: leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_2"; break;
            case 3: leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_3";break;
            case 4: leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_4";break;
            case 5: leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_5";break;
            case 6: leaderboard.leaderboardID = "LEADERBOARD_ID_LEVEL_6";break;
        }
    }

    #region Animation Systems

    /// <summary>
    /// Only sets the trigger; the counts themselves run when ScoreCounterTrigger forwards the stage
    /// calls below.
    /// </summary>
    public void StartCounters(){
        anim.SetTrigger("CollectingEnemyBlocks");
    }

    /// <summary>
    /// Each stage counts the label from scoreNum to scoreNum plus its points. Example: with 50,
    /// 300, 315 and 166 the label runs 0 to 50, 50 to 350, 350 to 665 and 665 to 831. If the
    /// previous count is still running, only the target moves, and that count keeps its own start
    /// while it carries on to the new sum.
    /// </summary>
    public void StartCollectingEnemyBlocksAnimation()
    {
        if (doItOnce)
        {
            GlowAnim.SetTrigger("glow");
            UpdateScore(scoreNum + UIPointSystem.Scores[0], duration, null, scoreNum, 0);
        }
    }

    public void StartLevelFinishBonusAnimation()
    {
        if (doItOnce)
        {
            GlowAnim.SetTrigger("glow");
            UpdateScore(scoreNum + UIPointSystem.Scores[1], duration, null, scoreNum, 0);
        }
    }

    public void StartTimeCompletionBonusAnimation()
    {
        if (doItOnce)
        {
            GlowAnim.SetTrigger("glow");
            UpdateScore(scoreNum + UIPointSystem.Scores[2], duration, null, scoreNum, 0);
        }
    }

    public void StartDifficultyBonusAnimation()
    {
        if (doItOnce)
        {
            GlowAnim.SetTrigger("glow");
            UpdateScore(scoreNum + UIPointSystem.Scores[3], duration, null, scoreNum, 0);
        }
    }

    /// <summary>
    /// Writes the total straight into both labels instead of counting. HighScoreAnim then clears
    /// doItOnce, which closes the stage counters.
    /// </summary>
    public void StartFinalScoreAnimation()
    {
        GlowAnim.SetTrigger("glow");
        finalScore.text = UIPointSystem.Scores[4].ToString();
        finalScoreFly.text = UIPointSystem.Scores[4].ToString();
        HighScoreAnim();
    }

    void StartHighScoreAnimation()
    {
        anim.SetTrigger("HighScore");
    }

    /// <summary>
    /// Both branches schedule the same next step after timeBetweenScores; the high-score flag only
    /// decides whether the badge is shown first.
    /// </summary>
    void HighScoreAnim()
    {
        doItOnce = false;
        if (Highscore)
        {
            HighscoreAnim.gameObject.SetActive(true);
            if (isGoldBonus)
            {
                Invoke("StartGoldBonusPoints", timeBetweenScores);
            }
            else
            {
                Invoke("StartLeaderboardAnimation", timeBetweenScores);
            }
        }
        else
        {
            if (isGoldBonus)
            {
                Invoke("StartGoldBonusPoints", timeBetweenScores);
            }
            else
            {
                Invoke("StartLeaderboardAnimation", timeBetweenScores);
            }
        }
    }

        /// <summary>
        /// Hides the badge, shows the gold panel and waits another timeBetweenScores, so with gold
        /// the leaderboard state comes two delays after the final score.
        /// </summary>
        void StartGoldBonusPoints(){
        HighscoreAnim.SetTrigger("reset");
        HighscoreAnim.gameObject.SetActive(false);
        GoldObject.SetActive(true);
        Invoke("StartLeaderboardAnimation", timeBetweenScores);
    }

    void StartLeaderboardAnimation(){
        HighscoreAnim.gameObject.SetActive(false);
        GetComponent<Animator>().SetTrigger("leaderboard");
        StarsAnimation();
    }

    /// <summary>
    /// UpdateScore takes the old overall score as its start before the total is added, so the label
    /// counts from the old value to the old value plus the total over one second. The new sum is
    /// then kept in UIPointSystem and stored through PointSystemManager when one is registered.
    /// </summary>
    public void SetOverAllScore()
    {
        overAllScoreObj.GetComponent<Animator>().enabled = true;
        UpdateScore(UIPointSystem.overAllScore + UIPointSystem.Scores[4], 1f, () => ItsDone(), UIPointSystem.overAllScore, 2);           //CREO QUE ANTES DE INCREMENTAR OVERALL SE PONE EN LA ETIQUETA
        UIPointSystem.overAllScore += UIPointSystem.Scores[4];
        var pointSystem = Locator.Get<PointSystemManager>();
        if (!pointSystem) return;
        pointSystem.SetOverallScore(UIPointSystem.overAllScore);
    }

    /// <summary>
    /// Clears the shown rows before loading all-time scores for the current leaderboardID.
    /// </summary>
    public void SetLeaderboardValues(){
        if (!leaderboard) return;

        leaderboard.ClearLeaderboard();
        leaderboard.LoadScores(LeaderboardTimeSpan.AllTime);
    }

    /// <summary>
    /// Difficulty 0 switches stars 1 and 2 to the second sprite, 1 switches only star 2, and any
    /// other value keeps the sprites set by ResetResultsScreen. Both coroutines run side by side,
    /// and their callbacks do nothing.
    /// </summary>
    void StarsAnimation(){
        StartCoroutine(CheckFinalScore(() => ItsDone())); //WAITS FOR SCORE
        switch (UIPointSystem.dificulty)
        {
            case 0:
                stars[1].GetComponent<Image>().sprite = starsSprites[1];
                stars[2].GetComponent<Image>().sprite = starsSprites[1];
                break;
            case 1:
                stars[2].GetComponent<Image>().sprite = starsSprites[1];
                break;
        }
        StartCoroutine(StarsAppearance(() => ItsDone()));                  //WAITS FOR STARS ANIMATION
    }

    public void ShowLeaderboard(){
        leaderboard.OnShowLeaderBoard();
    }

    void ItsDone(){
    }

    IEnumerator CheckFinalScore(Action onComplete)				//WAITS UNTIL FINAL SCORE TO SET STARS
    {
        // int.Parse reads the label every frame, so the label must hold a plain integer. The loop
        // rewrites the label until it equals the total, overriding any counter that is still
        // writing it.
        while (int.Parse(finalScore.text) != UIPointSystem.Scores[4]){
            finalScore.text = UIPointSystem.Scores[4].ToString();
            yield return null;
        }
        if (onComplete != null) onComplete();
    }

    IEnumerator StarsAppearance(Action onComplete)
    {
        // Stars switch on one by one, half a second of scaled time apart.
        for (var i = 0; i < stars.Length; i++){
            stars[i].SetActive(true);
            yield return new WaitForSeconds(.5f);
        }

        if (onComplete != null) onComplete();
    }

    /// <summary>
    /// Moves every display to its end state at once: the total goes into both labels, the badge and
    /// gold are reset, the leaderboard trigger fires and the stars start.
    /// </summary>
    void FinalPoints()
    {
        finalScore.text = UIPointSystem.Scores[4].ToString();
        finalScoreFly.text = UIPointSystem.Scores[4].ToString();
        resultScreenAnim.SetTrigger("leaderboard");
        HighscoreAnim.SetTrigger("reset");
        goldAnim.SetTrigger("reset");
        StarsAnimation();
    }

    /// <summary>
    /// Acts only before the final stage. StopAllCoroutines can halt a count part way, so
    /// updatingScore is cleared here, or no later UpdateScore could start a count.
    /// </summary>
    public void CancelAnimation()
    {
        if (doItOnce)
        {
            doItOnce = false;
            StopAllCoroutines();
            updatingScore = false;
            anim.SetTrigger("CancelAnimation");
            FinalPoints();
        }
        
    }

    #endregion

    #region Cubes Animations

    public void AddGoldCubes()
    {
        // Gold goes into BlockCurrency before the animation, so the balance is already final while
        // the label counts from the old balance to the new one with an "x " prefix.
        int cubesToBeAdded = UIPointSystem ? UIPointSystem.gold : 0;
        int initial = BlockCurrency.Balance;
        BlockCurrency.Add(cubesToBeAdded);
        UpdateScore(initial + cubesToBeAdded, 1f, () => ItsDone(), initial, 1);
        totalCubesUI.GetComponent<Animator>().enabled = true;
    }

    #endregion

    #region Update Value Animations

    /// <summary>
    /// Sets the shared target and starts a count only when none is running. Otherwise the running
    /// count picks up the new target, and this call's duration, callback, start value and UItarget
    /// are dropped.
    /// </summary>
    void UpdateScore(int target, float duration, Action onComplete, int scoreNumber, int UItarget=0)
    {
        targetScore = target;
        if (!updatingScore)	StartCoroutine(IE_UpdateScore(duration, onComplete, UItarget, scoreNumber));
    }

    /// <summary>
    /// Example: from 50 to 350 over 0.2 s, t grows by deltaTime/0.2 each frame and the cast
    /// truncates v. Once t reaches 1, Lerp returns exactly 350 and the loop ends; a duration of 0
    /// reaches the target on the first frame. UItarget 0 writes the final score label and scoreNum,
    /// 1 writes the cubes label, and any other value writes the overall score label.
    /// </summary>
    IEnumerator IE_UpdateScore(float duration, Action onComplete, int UItarget, int scoreNumber)
    {
        updatingScore = true;
        float start = scoreNumber;
        float v = scoreNumber;
        float t = 0;

        while (scoreNumber != targetScore)
        {
            t += Time.deltaTime / duration;
            v = Mathf.Lerp(start, targetScore, t);
            scoreNumber = (int)v;
            if (UItarget == 0)
            {
                scoreNum = scoreNumber;
                finalScore.text = scoreNumber.ToString();
            }
            else if (UItarget == 1)
            {
                CubesScore.text = "x " + scoreNumber.ToString();
            }
            else
            {
                OverAllScore.text = scoreNumber.ToString();
            }
            yield return null;		// wait a frame
        }

        if (onComplete != null) onComplete();
        updatingScore = false;
    }

    #endregion

    #region Listeners

    public void CloseResultsScreen()
    {
        gameObject.SetActive(false);
        parentCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// A time scale of 0 also stalls the Invoke and WaitForSeconds delays in this class, since both
    /// use scaled time; NextLevel sets it back to 1.
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = 0;
    }

    /// <summary>
    /// Falls back to a direct async load when there is no UIManager or it has no loader.
    /// </summary>
    public void GoHome()
    {
        var ui = Locator.Get<UIManager>();
        if (!ui || !ui.Loader) SceneManagement.LoadAsync("Menu");
        else ui.Loader.LoadAsync("Menu");
    }

    public void Retry()
    {
        var ui = Locator.Get<UIManager>();
      
        // Without a loader, the active scene reloads by build index and the canvas stays on. With
        // one, the canvas is hidden and the scene reloads by name.
        if (!ui || !ui.Loader) SceneManagement.LoadAsync(SceneManagement.Active.buildIndex);
        else
        {
            parentCanvas.SetActive(false);
            ui.Loader.LoadAsync(SceneManagement.Name);
        }
    }

    public void NextLevel()
    {
        Time.timeScale = 1;

        var ui = Locator.Get<UIManager>();
        var launchCtrlr = Locator.Get<LaunchController>();
        var nextLvl = SceneManagement.LevelIndex + 1;

        parentCanvas.SetActive(false);
        // Only while GameFinished is not 1 does this store the next level index and set
        // ComesFromMenu to 1. GameFinished is then set to 1, so every later call stores
        // ComesFromMenu 0 only.
        if (PlayerPrefs.GetInt("GameFinished") != 1)
        {
            PlayerPrefs.SetInt("LevelToZoom", nextLvl);
            PlayerPrefs.SetInt("ComesFromMenu", 1);
        }
        else
        {
            PlayerPrefs.SetInt("ComesFromMenu", 0);
        }

        PlayerPrefs.SetInt("GameFinished", 1);
        UIManager.LoadScene("LevelSelect");
    }

    #endregion

    /// <summary>
    /// Restores the counter, animator states, hidden panels and default star sprites, and sets
    /// doItOnce so the next Open can run the stages again. The main and bonuses animators get their
    /// reset trigger only once initialized.
    /// </summary>
    void ResetResultsScreen()
    {
        scoreNum = 0;
        var ctrl = GetComponent<Animator>();
        if (ctrl && ctrl.isInitialized) ctrl.SetTrigger("reset");

        if (anim.isInitialized) anim.SetTrigger("reset");
        if (leaderboardAnim.isInitialized) leaderboardAnim.SetTrigger("reset");
        leaderboardAnim.gameObject.SetActive(false);
        HighscoreAnim.SetTrigger("reset");
        HighscoreAnim.gameObject.SetActive(false);
        goldAnim.SetTrigger("reset");
        overAllScoreObj.GetComponent<Animator>().enabled = false;
        finalScoreUI.SetActive(false);

        // Puts the bonus panel and the final-score label back at fixed local positions.
        bonusesUI.localPosition = new Vector3(0, 0, 0);
        finalScoreLabelUI.localPosition = new Vector3(0, 14.47499f, 0);

        goldAnim.gameObject.SetActive(false);
        doItOnce = true;
        stars[1].GetComponent<Image>().sprite = starsSprites[0];
        stars[2].GetComponent<Image>().sprite = starsSprites[0];
        GoldObject.SetActive(false);
        totalCubesUI.GetComponent<Animator>().enabled = false;
    }

    void aim()
    {
        ItsDone();
    }
}
