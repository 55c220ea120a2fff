/*
 * Five public parameterless methods, numbered 0 to 4, forward to the block, finish, time,
 * difficulty and final-score stages of ResultScreenController. Each does nothing when Locator
 * returned no result screen at Start.
 */
using UnityEngine;

public class ScoreCounterTrigger : MonoBehaviour {

    private ResultScreenController resultScreen;

    void Start()
    {
        resultScreen = Locator.Get<ResultScreenController>();
    }

    public void triggerCounter0()
    {
        if (!resultScreen) return;
        resultScreen.StartCollectingEnemyBlocksAnimation();
    }

    public void triggerCounter1()
    {
        if (!resultScreen) return;
        resultScreen.StartLevelFinishBonusAnimation();
    }

    public void triggerCounter2()
    {
        if (!resultScreen) return;
        resultScreen.StartTimeCompletionBonusAnimation();
    }

    public void triggerCounter3()
    {
        if (!resultScreen) return;
        resultScreen.StartDifficultyBonusAnimation();
    }

    public void triggerCounter4()
    {
        if (!resultScreen) return;
        resultScreen.StartFinalScoreAnimation();
    }
}
