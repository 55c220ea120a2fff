using UnityEngine;

/// <summary>
/// This manages a weapons status and attachments.
/// </summary>
[System.Serializable]
public class UIWeapon : MonoBehaviour, IWeaponAttachment 
{
  public WeaponID id;

  [SerializeField]
  private bool unlocked;
  
  public SpriteRenderer locked;
  public SpriteRenderer lockedIcon;

  [SerializeField]
  private WeaponStats _stats;
  [SerializeField]
  private WeaponAttachmentManager attachmentManager;

  [SerializeField, HideInInspector]
  private Renderer[] renderer;

  #region Property Methods:

  /// <summary>
  /// Returns <c>true</c> if this weapon is unlocked.
  /// </summary>
  public bool Unlocked
  {
    get
    {
      return unlocked || Locator.Get<LaunchController>().GetABI(2);
    }
  }

  /// <summary>
  /// Gets the attachment manager.
  /// </summary>
  /// <value>The attachment manager.</value>
  public WeaponAttachmentManager AttachmentManager
  {
    get { return attachmentManager; }
  }

  /// <summary>
  /// Local position of the current weapon.
  /// </summary>
  public Vector3 localPosition
  {
    get
    {
      return transform.localPosition;
    }
    set
    {
      transform.localPosition = value;	
    }
  }

  /// <summary>
  /// Returns the stats attached with this weapon.
  /// </summary>
  /// <value>The stats.</value>
  public WeaponStats stats
  {
    get
    {
      return _stats;
    }
  }

  /// <summary>
  /// Returns an array of attachments for this weapon.
  /// </summary>
  /// <value>The attachment.</value>
  public WeaponAttachment[] attachment
  {
    get
    {
      return attachmentManager.Attachment;
    }
  }

  #endregion
  #region Monobehavior Methods:

  void Awake()
  {
    Load();
    attachmentManager.Set(id);
    attachmentManager.Initialize();
  }
  #endregion
  #region Methods:

  /// <summary>
  /// Sets the unlocked.
  /// </summary>
  /// <param name="unlocked">If set to <c>true</c> unlocked.</param>
  public void Set(bool unlocked)
  {
    //Unlock.
    this.unlocked = unlocked;

    //Save.
    Data.WeaponUnlocked(id, unlocked);

    ActiveLock();
  }

  /// <summary>
  /// Loads save data.
  /// </summary>
  public void Load()
  {
    //Retrieve.
    unlocked = Data.WeaponUnlocked(id);
  }

  /// <summary>
  /// Sets the attachment of a specified upgrade.
  /// </summary>
  /// <param name="upgradeID">Upgrade ID.</param>
  /// <param name="unlocked">If set to <c>true</c> unlocked.</param>
  /// <param name="on">If set to <c>true</c> on.</param>
  public void SetAttachment(WeaponUpgrade.ID upgradeID, bool unlocked, bool on)
  {
    attachmentManager.SetAttachment(upgradeID, unlocked, on);
  }

  /// <summary>
  /// Collects the renderers and the lock sprites of this weapon.
  /// </summary>
  public void Set()
  {
    if(null == transform)
      return;

    renderer = GetComponentsInChildren<Renderer>(true);

    SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();

    locked = sprites[0];
    lockedIcon = sprites[1];
  }

  public void ActiveLock()
  {
    Load();

    bool value = !Unlocked;

    locked.gameObject.SetActive(value);
    lockedIcon.gameObject.SetActive(value);
  }

  /// <summary>
  /// Sets the active state of the weapon.
  /// </summary>
  /// <param name="value">If set to <c>true</c> value.</param>
  public void SetActive(bool value)
  {
    gameObject.SetActive(value);
  }
  ///<summary>
  ///This will toggle between world space material and front end space material.
  ///</summary>
  public void SetMaterial(Material material)
  {
    bool is2D = false;

    for (int i = 0; i < renderer.Length; i++)
    {
      //Check if sprite renderer is attached.
      is2D = renderer[i].GetType() == typeof(SpriteRenderer);

      if(is2D)
      {
        //Is the material transparent?
        if (material.name.Contains ("Transparent"))
        {
          //Alpha 50%.
          ((SpriteRenderer)renderer[i]).color = new Color(1, 1, 1, 0.5f);
        }//Is the material opaque?
        else
        {
          //Alpha 100%.
          ((SpriteRenderer)renderer[i]).color = Color.white;
        }
      }//Probably a mesh renderer.
      else
      {
        renderer[i].material = material;
      }
    }
  }

  #endregion
}
