/*
 * Drives a single buy button that offers the next locked upgrade slot of a weapon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeSlotManager : MonoBehaviour 
{
  [SerializeField]
  private UIUpgradeSlot[] slots;

  [SerializeField]
  private Text buyUpgradeButtonText;

  [SerializeField]
  private Text buyUpgradeButtonCostText;

  [SerializeField]
  private Image blockIcon;

  [SerializeField]
  private UIButton buyUpgradeButton;

  private UIWeaponUpgradeScreen upgradeScreen;

  public void CheckUnlockedSlots(UIWeapon weapon, WeaponStats stats)
  {
    buyUpgradeButton.gameObject.SetActive(weapon.Unlocked);

    //Do nothing.
    if(!weapon.Unlocked){ return; }

    UIUpgradeSlot slot = null;

    // Slots are checked in array order and the first locked one drives the button; if every slot
    // is unlocked the button is hidden.
    for (int i = 0; i < slots.Length; i++)
    {
      slot = slots[i];

      if(!slot.Unlocked)
      {
        SetBuyUpgradeButton(slot, stats);
        return;
      }

    }//End of loop.

    buyUpgradeButton.gameObject.SetActive(false);
  }

  private void SetBuyUpgradeButton(UIUpgradeSlot slot, WeaponStats stats)
  {
    // The upgrade screen is looked up once and cached.
    if(!upgradeScreen)
    {
      upgradeScreen = Finder.Get<UIWeaponUpgradeScreen>();
    }

    buyUpgradeButton.gameObject.SetActive(true);
    buyUpgradeButtonText.text = "购买 " + slot.TitleLabel;
    buyUpgradeButtonCostText.text = slot.CostLabel;
    blockIcon.enabled = true;
    // Clearing first keeps one handler per call, so repeated checks never stack purchases of
    // earlier slots.
    buyUpgradeButton.ClearOnUp();
    buyUpgradeButton.AddOnUp(()=>
    {
      upgradeScreen.ToggleUpgrade(slot.id, true);
    });
  }
}
