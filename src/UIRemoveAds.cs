/*
 * Popup that registers with BackButton while active, so a back press hides it through RemovePopup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRemoveAds : MonoBehaviour, IPopup
{
    void OnEnable()
    {
        BackButton.AddPopup(this);
    }

    void OnDisable()
    {
        BackButton.RemovePopup(this);
    }

    public void RemovePopup()
    {
        gameObject.SetActive(false);
    }
}
