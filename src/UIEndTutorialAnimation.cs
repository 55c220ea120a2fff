/*
 * Reports the tutorial finished to TutorialManager, then hides its own GameObject.
 */
using UnityEngine;

public class UIEndTutorialAnimation : MonoBehaviour
{
    public void Ended()
    {
        Locator.Get<TutorialManager>().FinishedTutorial();
        this.gameObject.SetActive(false);
    }
}
