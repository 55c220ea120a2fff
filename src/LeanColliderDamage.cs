/*
 * A collider that stands for part of the player's body (it moves with the player's lean). Hits on
 * it hurt the player: the FPSPlayer above it, or the one registered with Locator.
 */
using UnityEngine;

public class LeanColliderDamage : MonoBehaviour
{
    private FPSPlayer player;

    public void ApplyDamage(float damage)
    {
        if (!player)
        {
            player = GetComponentInParent<FPSPlayer>();
        }
        if (!player)
        {
            player = Locator.Get<FPSPlayer>();
        }
        if (player)
        {
            player.ApplyDamage((int)damage);
        }
    }
}
