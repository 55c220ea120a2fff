/*
 * Ends the reward transition: once the ether block has burst, ShowRewards opens the rewards panel.
 */
using UnityEngine;

public class TransitionAnimationsManager2 : MonoBehaviour
{
    [SerializeField]
    private GameObject rewardsPanel;

    public void ShowRewards()
    {
        rewardsPanel.SetActive(true);
    }
}
