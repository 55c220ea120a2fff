/*
 * Deals periodic damage to what stays in the trigger: the player found through Locator at Start,
 * and layer-13 objects with a CharacterDamage. Both share one timer, so at most one hit lands per
 * delay seconds across all occupants.
 */
using UnityEngine;

public class DamageZone : MonoBehaviour {
    //Damage in the zone
    public float damage = 1.0f;

    //Time between damage applied
    public float delay = 1.75f;

    //Time for next damage
    private float damageTime = 0.0f;

    //Internal
    private FPSPlayer player;
    private CharacterDamage enemy;

    void Start () {
        player = Locator.Get<FPSPlayer>();
    }

    void OnTriggerStay (Collider o) {
        // On a Player tag the damage goes to the located player, not to the touching collider.
        if (o.CompareTag("Player") && player && damageTime < Time.time) {
            // Truncated to an int, so a damage of 1.9 deals 1.
            player.ApplyDamage((int)damage);
            damageTime = Time.time + delay;
        }
        if (o.gameObject.layer == 13) { //If the thing we touched is an Enemy		
            //Get their character damage
            enemy = o.GetComponent<CharacterDamage>();
            //If the time is right and the thing we touched is still there
            if( damageTime < Time.time && enemy ) {
                //Apply damage
                enemy.ApplyDamage(damage, Vector3.zero, transform.position);
                //Determine when we can apply damage again
                damageTime = Time.time + delay;
            }
        }
    }
}
