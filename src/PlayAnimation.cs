/*
 * Sets the GiftOpen and Open flags on animators passed in by callers. EnableBox also starts a
 * coroutine that waits timeToClose seconds and then closes the popup of the DailyRewardManager
 * found on this same object in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayAnimation : MonoBehaviour
{
    [SerializeField]
    private float timeToClose;
    private DailyRewardManager dailyRewardManager;

    void Start()
    {
        dailyRewardManager = GetComponent<DailyRewardManager>();
    }

    public void EnableAnimation(Animator anim)
    {
        anim.SetBool("GiftOpen", true);
        Debug.Log("PlayAnimation.EnableAnimation");
    }

    public void DisableAnimation(Animator anim)
    {
        anim.SetBool("GiftOpen", false);
        Debug.Log("PlayAnimation.DisableAnimation");
    }

    public void EnableBox(Animator anim)
    {
        anim.SetBool("Open", true);
        StartCoroutine("ClosePanel");
        Debug.Log("PlayAnimation.EnableBox");
    }

    public void DisableBox(Animator anim)
    {
        anim.SetBool("Open", false);
        Debug.Log("PlayAnimation.DisableBox");
    }

    IEnumerator ClosePanel()
    {
        // Uses scaled time, so the wait stretches if Time.timeScale is lowered.
        yield return new WaitForSeconds(timeToClose);
        dailyRewardManager.ClosePopUp();

    }
}
