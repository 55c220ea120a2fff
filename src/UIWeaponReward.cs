using UnityEngine;

[System.Serializable]
public struct UIWeaponReward
{
  [SerializeField] private PlayerWeaponSettings settings;
  [SerializeField] private Element[] element;

  public void SetWeaponsID(WeaponID[] ids)
  {

    for (int i = 0; i < ids.Length; i++)
    {
      if(i >= element.Length){ break; }

      element[i].id = ids[i];

    }//End of loop.
				
  }//End of method.
            
  public Sprite GetSprite(int level)
  {
    return GetElement(level).GetSprite();
  }

  public Element GetElement(int level)
  {
    WeaponID id = settings.Unlockables[level];
    Element e = new Element();

    for (int i = 0; i < element.Length; i++)
    {
      if (element[i].id == id)
      {
        return element[i];
      }

    }//End of loop.

    return e;

  }//End of method.

  [System.Serializable]
  public struct Element
  {
    public WeaponID id;
    public Sprite sprUnlock;
    public Sprite sprLock;

    /// <summary>
    /// Gets the sprite.
    /// </summary>
    /// <returns>The sprite.</returns>
    public Sprite GetSprite()
    {
      bool unlocked = Data.WeaponUnlocked(id);
      return unlocked ? sprUnlock : sprLock;

    }//End of method.
  }
}
