using UnityEngine;

public class UIEndTutorialAnimation : MonoBehaviour
{
    public void Ended()
    {
        var tutorialManager = Locator.Get<TutorialManager>();
        tutorialManager.FinishedTutorial();
        this.gameObject.SetActive(false);
    }
}
