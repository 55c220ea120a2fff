/*
 * Animator state behaviour that starts the result screen's level-finish bonus animation on leaving
 * its state, finding the controller in the scene on entry if none was assigned.
 */
using UnityEngine;

public class CollectedEnemyCubesScore : StateMachineBehaviour
{
    [SerializeField] private ResultScreenController resultScreen;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!resultScreen)
        {
            resultScreen = FindObjectOfType<ResultScreenController>();
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!resultScreen)
        {
            return;
        }

        resultScreen.StartLevelFinishBonusAnimation();

    }
}
