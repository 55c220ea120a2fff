/*
 * An ammunition box lying in the level (a "Usable" collider). FPSPlayer sends "PickUpItem" when
 * the player looks at it and presses use: ammoToAdd rounds go to the reserve of the selected
 * weapon, or, when that one takes no rounds (bare hands, a blade), of the first carried weapon
 * that does, and the box goes away. With no such weapon it stays. ammoPickupReticle marks it for
 * the crosshair.
 */
using UnityEngine;

public class AmmoPickupC17 : MonoBehaviour
{
    public int ammoToAdd = 30;
    public Sprite ammoPickupReticle;
    public AudioClip pickupSound;

    void PickUpItem()
    {
        PlayerWeapons weapons = Locator.Get<PlayerWeapons>();
        if (!weapons)
        {
            return;
        }

        Weapon target = TakesRounds(weapons.activeWeapon) ? weapons.activeWeapon : null;
        for (int i = 0; i < weapons.Count && !target; i++)
        {
            if (TakesRounds(weapons[i]))
            {
                target = weapons[i];
            }
        }
        if (!target)
        {
            return;
        }

        target.ammo += ammoToAdd;

        if (pickupSound)
        {
            AudioSource.PlayClipAtPoint(pickupSound, transform.position);
        }
        Destroy(gameObject);
    }

    static bool TakesRounds(Weapon weapon)
    {
        return weapon && weapon.unlocked && !weapon.unarmed && weapon.meleeSwingDelay == 0f && weapon.bulletsPerClip > 0;
    }
}
