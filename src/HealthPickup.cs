/*
 * A health pack lying in the level (a "Usable" collider). FPSPlayer sends "PickUpItem" when the
 * player looks at it and presses use: a hurt player is healed by healthToAdd and the pack goes
 * away; at full health it stays where it is. healthPickupReticle marks it for the crosshair.
 */
using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    public int healthToAdd = 25;
    public Sprite healthPickupReticle;
    public AudioClip pickupSound;

    void PickUpItem()
    {
        FPSPlayer player = Locator.Get<FPSPlayer>();
        if (!player || player.hitPoints >= player.maxHP)
        {
            return;
        }

        player.HealPlayer(healthToAdd);

        if (pickupSound)
        {
            AudioSource.PlayClipAtPoint(pickupSound, transform.position);
        }
        Destroy(gameObject);
    }
}
