/*
 * The daily reward popup. PlayAnimation, beside it, calls ClosePopUp a while after the gift box
 * has opened.
 */
using UnityEngine;

public class DailyRewardManager : MonoBehaviour
{
    [SerializeField]
    private GameObject popUp;

    public void ClosePopUp()
    {
        popUp.SetActive(false);
    }
}
