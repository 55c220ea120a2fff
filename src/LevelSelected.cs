/*
 * Each level platform holds its level number and lock state. Clicking it asks
 * NewLevelSelectManager.instance to select that level, and GetState reports whether the level is
 * shown as locked.
 */
using UnityEngine;

public class LevelSelected : MonoBehaviour
{
    private UIManager UI;
    [SerializeField] private int level;
    [SerializeField] private bool isLocked = true;

    private void OnMouseDown()
    {
        if (!UI) UI = Locator.Get<UIManager>();
        // While m_PowerUpCanvas is active, clicks on the platform are ignored.
        if (UI && UI.m_PowerUpCanvas.activeSelf)
            return;
        
        SetLevelSelected();
    }

    private void SetLevelSelected()
    {
        NewLevelSelectManager.instance.SetLevel(level);
    }

    public void SetLevelSelected(int levelToZoom)
    {
        NewLevelSelectManager.instance.SetLevel(levelToZoom);
    }

    public void UnlockLevel()
    {
        isLocked = false;
    }

    public bool GetState()
    {
        // A locked level reports unlocked once the OPEN_ABI_LEVELS flag is true, and an unlocked
        // one returns false.
        if (isLocked)
        {
            if (Locator.Get<LaunchController>().GetABI(LInfo.SPater.OPEN_ABI_LEVELS))
            {
                return false;
            }
            return true;
        }
        else return isLocked;
    }
}
