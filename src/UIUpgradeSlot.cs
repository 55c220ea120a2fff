/*
 * One upgrade slot in a weapon upgrade list, showing the attachment's icon, title, cost and
 * equipped state and changing that state when released. Set copies an attachment's state in and
 * refreshes the labels and sprite. OnPointerUp either buys and equips a locked slot or toggles an
 * unlocked one, then reports the slot's id and new on state through onToggle. Awake must run
 * before Set, since SetIcon reads the active icon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class UIUpgradeSlot : MonoBehaviour, IPointerUpHandler 
{
  public delegate void OnToggle( WeaponUpgrade.ID type, bool on );


  [SerializeField, HideInInspector]
  private Icon[] icon;

  private Icon activeIcon;
  private Button button;

  /// <summary>
  /// Gates FXPlayBuyable so the buyable animation plays at most once until this is set back to
  /// true; BuyAndEquip also clears it.
  /// </summary>
  [HideInInspector]
  public bool playBuyable = true;
  public OnToggle onToggle;

  [SerializeField]
  private WeaponUpgrade.ID _type;
  [SerializeField]
  private bool unlocked;
  [SerializeField]
  private bool on;
  [SerializeField]
  private bool invert;

  [SerializeField]
  private Text titleLabel;
  [SerializeField]
  private Text costLabel;
  [SerializeField]
  private Text infoLabel;

  [SerializeField]
  private Image cubeIcon;
  [SerializeField]
  private Image image;
  
  [SerializeField, FormerlySerializedAs("equipped")]
  private Sprite spriteOn;
  
  [SerializeField, FormerlySerializedAs("notEquipped")]
  private Sprite spriteOff;

  [SerializeField]
  private FX fx;

  #region Property Methods:

  public bool On
  {
    get
    {
      return on;
    }
  }

  public bool interactable
  {
    get
    {
      return button.interactable;
    }
    set
    {
      button.interactable = value;
    }
  }

  public WeaponUpgrade.ID id
  {
    get
    {
      return _type;
    }
  }

  public string TitleLabel
  {
    get
    {
      return titleLabel.text;
    }
  }

  public string CostLabel
  {
    get
    {
      return costLabel.text;
    }
  }

  public bool Unlocked
  {
    get
    {
      return unlocked;
    }
  }
  #endregion
  #region MonoBehaviour Methods:

  void Awake()
  {
    button = GetComponent<Button>();
    // The first serialized icon starts as active so SetIcon has a current type to compare against.
    activeIcon = icon[0];
  }
  #endregion
  #region Methods:

  public void OnPointerUp (PointerEventData eventData)
  {
    if(!interactable){ return; }

    // A locked slot is unlocked and toggled in one release; an unlocked one only flips on.
    if(!unlocked)
    {
      BuyAndEquip();
    }
    else
    { //Look like we don't need to purchase.
      Toggle();
    }

    // Reported after the state change, so listeners receive the new on value.
    if(onToggle != null)
    {
      onToggle(id, on);
    }
  }

  public void Set(WeaponAttachment attach)
  {
    SetIcon(attach.type);

    // Titles come from the resolved icon's type; any other type keeps the previous title text.
    switch (activeIcon.type)
    {
      case WeaponAttachType.Clip:
        {
          titleLabel.text = "枪管";
        }
      break;
      case WeaponAttachType.Muzzle:
        {
          titleLabel.text = "枪口";
        }
      break;
      case WeaponAttachType.Scope:
        {
          titleLabel.text = "倍镜";
        }
      break;
    }

    on = attach.on;
    unlocked = attach.unlocked;

    SetInfo();
    SetSprite();
  }

  /// <summary>
  /// Buys and equips.
  /// </summary>
  public void BuyAndEquip()
  {
    unlocked = true;
    playBuyable = false;
    // Toggle flips rather than sets, so a slot whose on flag was already true ends up off.
    Toggle();
  }

  /// <summary>
  /// Toggle this instance on/off.
  /// </summary>
  public void Toggle()
  {
    on = !on;
    SetInfo();
    SetSprite();
  }

  /// <summary>
  /// A locked slot shows the upgrade prompt whatever on is; an unlocked slot shows one of two fixed
  /// equipped or unequipped texts.
  /// </summary>
  private void SetInfo()
  {
    if(!unlocked)
    {
      infoLabel.text = "升级"; //Must upgrade before equipping.
    }
    else
    {
      infoLabel.text = on ? "装备中" : "未装备";
    }
  }

  private void SetSprite()
  {  
    
    image.sprite = on ? spriteOn : spriteOff;
  }

  #region Cost:
  /// <summary>
  /// Sets the cost.
  /// </summary>
  /// <param name="text">Text.</param>
  public void SetCost(string text)
  {
    costLabel.text = text;
  }
  /// <summary>
  /// Sets the cost.
  /// </summary>
  /// <param name="cost">Cost.</param>
  public void SetCost(int cost)
  {
    costLabel.text = cost.ToString();
  }
  #endregion
  #region Icon:

  /// <summary>
  /// Sets the active cost and icon.
  /// </summary>
  /// <param name="value">If set to <c>true</c> value.</param>
  public void SetActiveCostAndIcon(bool value)
  {
    costLabel.gameObject.SetActive(value);
    cubeIcon.gameObject.SetActive(value);
  }
  #endregion
  #region Icon:
  /// <summary>
  /// Sets the icon.
  /// </summary>
  /// <param name="attType">Att type.</param>
  public void SetIcon(WeaponAttachType attType)
  {
    //No change is necessary.
    if(activeIcon.type == attType){ return; }

    if(activeIcon != null)
    {
      activeIcon.SetActive(false);
    }

    // When no icon matches, the previous icon stays hidden and activeIcon is left null.
    activeIcon = GetIcon(attType);

    if(activeIcon == null)
      return;

    activeIcon.SetActive(true);
  }

  /// <summary>
  /// This returns the icon based on the attachment type.
  /// </summary>
  /// <returns>The icon.</returns>
  /// <param name="attType">Att type.</param>
  public Icon GetIcon(WeaponAttachType attType )
  {
    Icon i = null;

    // Linear scan returning the first icon with the requested type, so later icons of the same
    // type are never used.
    for (int x = 0; x < icon.Length; x++)
    {
      i = icon[x];

      if( i.type == attType ) 
      {
        return i;
      }

    }//End of loop.

    return null;

  }//End of method.
  #endregion
  #region FX:

  public void FXPlayEquippable()
  {
    fx.PlayEquippable();
  }
  public void FXPlayBuyable()
  {
    if(!playBuyable){ return; }

    fx.PlayBuyable();
    playBuyable = false;

  }
  #endregion
  #endregion
  #region Custom Classes:
  [System.Serializable]
  public class Icon
  {
    /// <summary>
    /// Pairs an attachment type with the object shown for it; SetIcon enables one of these at a
    /// time.
    /// </summary>
    public WeaponAttachType type;
    public GameObject gameObject;
    public void SetActive(bool value)
    {
      gameObject.SetActive(value);
    }
  }

  /// <summary>
  /// FX for the slot.
  /// </summary>
  [System.Serializable]
  public class FX
  {
    /// <summary>
    /// Both animators are driven by a trigger named Play, one for the buyable effect and one for
    /// the equipped effect.
    /// </summary>
    [SerializeField]
    private Animator animatorBuyable;
    [SerializeField]
    private Animator animatorEquipped;

    public void PlayEquippable()
    {
      animatorEquipped.SetTrigger("Play");
    }

    public void PlayBuyable()
    {
      animatorBuyable.SetTrigger("Play");
    }
  }
  #endregion
}
