/*
 * A weapon lying in the level (a "Usable" collider). FPSPlayer sends "PickUpItem" when the player
 * looks at it and presses use. A weapon the player does not carry is given and selected; when the
 * player already carries as many weapons as allowed, the selected one is dropped for it first (if
 * it can be dropped). A weapon the player already carries gives one clip of rounds to its reserve
 * instead, but only from a pickup that goes away on use (removeOnUse); a pickup that stays (a
 * rack) gives nothing more. weaponPickupReticle marks it for the crosshair.
 */
using UnityEngine;

public class WeaponPickupC17 : MonoBehaviour
{
    public WeaponID weaponID;
    public Sprite weaponPickupReticle;
    public bool removeOnUse = true;
    public AudioClip pickupSound;

    void PickUpItem()
    {
        PlayerWeapons weapons = Locator.Get<PlayerWeapons>();
        if (!weapons)
        {
            return;
        }

        Weapon carried = weapons[weaponID];
        if (carried && carried.unlocked)
        {
            if (!removeOnUse)
            {
                return;
            }
            carried.ammo += carried.bulletsPerClip;
        }
        else
        {
            Weapon source = weapons.Settings ? weapons.Settings[weaponID] : null;
            bool counts = carried ? carried.addsToTotalWeaps : source && source.addsToTotalWeaps;
            Weapon active = weapons.activeWeapon;
            if (counts && weapons.totalWeapons >= weapons.maxWeapons && active
                && weapons.currentWeaponID != WeaponID.Unarmed && active.droppable && !active.dropWillDupe)
            {
                weapons.DropWeapon(weapons.currentWeaponID);
            }

            Weapon weapon = weapons.SpawnWeapon(weaponID);
            if (!weapon)
            {
                return;
            }
            weapon.unlocked = true;
            weapons.UpdateTotalWeapons();
            weapons.SelectWeapon(weaponID);
        }

        if (pickupSound)
        {
            AudioSource.PlayClipAtPoint(pickupSound, transform.position);
        }
        if (removeOnUse)
        {
            Destroy(gameObject);
        }
    }
}
