/*
 * Extends UIButton with a Toggle and an Image whose sprite follows the selection: Select and
 * Unselect set both, while ToggleValueChange copies the toggle state onto the sprite only.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDifficultyButton : UIButton
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private Toggle toggle;
    [SerializeField]
    private Sprite unselected;
    [SerializeField]
    private Sprite selected;

    public void Unselect()
    {
        toggle.isOn = false;
        SetSpriteUnselected();
    }

    public void Select()
    {
        toggle.isOn = true;
        SetSpriteSelected();
    }

    public void SetSpriteUnselected()
    {
        image.sprite = unselected;
    }

    public void SetSpriteSelected()
    {
        image.sprite = selected;
    }

    /// <summary>
    /// Leaves the toggle unchanged and only syncs the sprite to it.
    /// </summary>
    public void ToggleValueChange()
    {
        if (toggle.isOn)
        {
            SetSpriteSelected();
        }
        else
        {
            SetSpriteUnselected();
        }
    }
}
