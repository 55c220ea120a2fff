/*
 * Root of the on-screen touch controls. The save-me and remove-ads popups hide it while they are
 * open. A button held when the controls are hidden never gets its pointer-up, so on disable every
 * button below is released, and the player does not keep firing or running behind the popup.
 */
using UnityEngine;

public class TouchController : MonoBehaviour
{
    void OnDisable()
    {
        UIButton[] buttons = GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].m_Status = false;
        }
    }
}
