/*
 * On entering its animator state, finds the ResultScreenController if unset and starts adding gold
 * cubes; exiting the state only repeats the null check.
 */
using UnityEngine;

public class GoldEarnedScore:StateMachineBehaviour
{
    [SerializeField]private ResultScreenController resultScreen;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!resultScreen)
            resultScreen = FindObjectOfType<ResultScreenController>();
        // Runs on every entry, so each time the state is re-entered AddGoldCubes is called again.
        resultScreen.AddGoldCubes();
        Debug.Log("Starting add Gold Cubes");
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!resultScreen)
        { return; }
    }
}
