/*
 * Collects the gameplay HUD references, grouped into the Normal and Controls structs so they nest
 * in the inspector, and exposes each through a read-only property. While the component is enabled,
 * the next and previous buttons switch the player's weapon through PlayerWeapons, looked up via
 * Locator on each release. ActiveAllPopups shows or hides every object in the popup list at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class UIGamePlay : MonoBehaviour
{
    [SerializeField]
    private UIButton prevButton;
    [SerializeField]
    private UIButton nextButton;

    [SerializeField]
    private Normal _normal;
    [SerializeField]
    private Controls _controls;
    /// <summary>
    /// Objects toggled together by ActiveAllPopups; RateUsManager hides them while its popup is
    /// open.
    /// </summary>
    [SerializeField]
    private GameObject[] popup;

    /// <summary>
    /// Returns a copy of the struct, but its fields are references, so they still point at the same
    /// scene objects.
    /// </summary>
    public Normal normal
    {
        get
        {
            return _normal;
        }
    }

    public Controls controls
    {
        get
        {
            return _controls;
        }
    }

    public GameObject cubePanel
    {
        get
        {
            return _normal.cubePanel;
        }
    }

    public Image crosshairs
    {
        get
        {
            return _normal.crosshairs;
        }
    }

    public Image tapIcon
    {
        get
        {
            return _normal.tapIcon;
        }
    }

    public Text tapLabel
    {
        get
        {
            return _normal.tapLabel;
        }
    }
    
    public Sprite tapSprite
    {
        get
        {
            return _normal.tapSprite;
        }
    }
    
    public Sprite swapSprite
    {
        get
        {
            return _normal.swapSprite;
        }
    }
    
    public Sprite noPickupSprite
    {
        get
        {
            return _normal.noPickupSprite;
        }
    }
    
    //Controls
    public Joystick joystick
    {
        get
        {
            return _controls.joystick;
        }
    }
    
    public GameObject firePanel
    {
        get
        {
            return _controls.firePanel;
        }
    }
    
    public Image fireButtonImage
    {
        get
        {
            return _controls.fireButtonImage;
        }
    }
    
    public GameObject pauseButtonGameObject
    {
        get
        {
            return _controls.pauseButtonGameObject;
        }
    }

    #region Button Events
    void OnEnable ()
    {
        // Subscribed on enable and removed on disable, so each release calls one handler per
        // button.
        nextButton.up += SwitchNextWeapon;
        prevButton.up += SwitchPreviousWeapon;
    }

    void OnDisable ()
    {
        nextButton.up -= SwitchNextWeapon;
        prevButton.up -= SwitchPreviousWeapon;
    }

    void SwitchNextWeapon()
    {
        var playerWeapons = Locator.Get<PlayerWeapons>();
        playerWeapons.SwitchToNext();
    }
    void SwitchPreviousWeapon()
    {
        var playerWeapons = Locator.Get<PlayerWeapons>();
        playerWeapons.SwitchToPrevious();
    }
    #endregion


    public void ActiveAllPopups(bool value)
    {
        // Guards only a missing array; a null entry inside it would still throw.
        if (popup==null)
        {
            return;
        }

        for(int i=0; i<popup.Length; i++)
        {
            popup[i].SetActive(value);
        }
    }

    /// <summary>
    /// Serializable so the inspector can edit these fields inside the parent component.
    /// </summary>
    [System.Serializable]
    public struct Controls
    {
        public GameObject firePanel;
        public Image fireButtonImage;
        public Joystick joystick;
        public GameObject pauseButtonGameObject;
    }

    /// <summary>
    /// Read only through the outer class's properties, which return these fields directly.
    /// </summary>
    [System.Serializable]
    public struct Normal
    {
        public GameObject cubePanel;
        public Image crosshairs;
        public Image tapIcon;
        public Text tapLabel;
        public Sprite tapSprite;
        public Sprite swapSprite;
        public Sprite noPickupSprite;
    }
}
