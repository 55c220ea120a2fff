/*
 * Makes this block bob between minY and maxY every physics step, then swaps it for a particle
 * burst and a reward panel, either when clicked or after timeToWaitForRewards seconds, whichever
 * comes first. Clicking sets rewardsShown and stops the timed coroutine, so the timed path does
 * nothing afterwards. The panel opens 1.5 seconds after the burst, and this object is then
 * disabled.
 */
using UnityEngine;
using System.Collections;

public class EtherBlock : MonoBehaviour {
    public Animator animator;
    public TransitionAnimationsManager2 transitionAnimations;
    public GameObject etherParent;
    public GameObject etherParticles;
    private bool runFloat;
    /// <summary>
    /// Starts at 0 and overwrites the transform's y every step, so the block snaps to this value on
    /// the first physics step, whatever height it started at.
    /// </summary>
    private float yValue;
    public float timeToWaitForRewards;
    bool rewardsShown;

    bool goUp = true;
    public float maxY = 1;
    public float minY = -1;
    public float Yspeed = 1;

    void Start(){
        AfterFalling();
        StartCoroutine("AutomaticShowRewards");
    }

    void OnMouseDown(){
        ShowEtherParticles();
    }

    void ShowEtherParticles(){
        rewardsShown = true;
        StopCoroutine("AutomaticShowRewards");
        etherParticles.SetActive(true);
        etherParent.SetActive(false);
        Invoke("ShowRewardPanel", 1.5f);
    }

    public void AfterFalling(){
        Debug.Log("after falling");
        runFloat = true;
    }

    public void AfterFalling2(){
        animator.enabled = false;
    }

    void ShowRewardPanel(){
        transitionAnimations.ShowRewards();
        gameObject.SetActive(false);
    }

    void FixedUpdate () {
        if(runFloat){
            Floating();
            transform.position = new Vector3(transform.position.x, yValue, transform.position.z);
        }
    }

    /// <summary>
    /// With goUp true and Yspeed 1, y rises by the step time until it reaches maxY. It is then
    /// clamped there and falls back toward minY.
    /// </summary>
    void Floating(){
        if (goUp){
            yValue += Time.deltaTime * Yspeed;
            if(yValue >= maxY){
                yValue = maxY;
                goUp = false;
            }
        }
        else{
            yValue -= Time.deltaTime * Yspeed;
            if(yValue <= minY){
                yValue = minY;
                goUp = true;
            }
        }
    }

    IEnumerator AutomaticShowRewards(){
        yield return new WaitForSeconds(timeToWaitForRewards);
        if(!rewardsShown){
            ShowEtherParticles();
        }
    }
}
