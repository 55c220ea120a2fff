/*
 * Heals the player by heal every delay seconds while they stay in the trigger. With hasALimit, the
 * hit points at entry, less what the zone gave on earlier visits, are recorded. Healing stops once
 * they reach that value plus limit, or the player is at maximum. The hit points are then clamped,
 * and the zone may destroy itself.
 */
using UnityEngine;

public class HealZone : MonoBehaviour {
	
	//Heal in the zone
	public float heal = 1.0f;
	
	//Time between heal applied
	public float delay = 0.175f;
	
	//Time for next heal
	private float healTime = 0.0f;

	//Player
	private FPSPlayer player;

	//Limit
	private float hitPointsAtStart;
	private bool hasEntered;
	private bool limitReached;

	//Limit Options
	public bool hasALimit = true; //Set bool for healzones with limit and without limit
	public float limit = 50f; //Maximum amount of health this zone can give
	public bool removeAfterUse = true;
	
	void Start () {
		//Set Player Reference
		player = Locator.Get<FPSPlayer>();
	}
	
	//Update on trigger stay
	void OnTriggerStay( Collider col) {
		//If the thing touching me is the player
		if(col.gameObject.tag == "Player"){
			// hasEntered is reset when the player leaves, so health changed away from me moves the starting value.
			if (hasALimit && !hasEntered) {
				hitPointsAtStart += player.hitPoints; //Current hp at start, less what I gave before
				hasEntered = true;
			}
			if (hasALimit) {
				//Once, when the player reaches the start hp plus my limit, or is at max hp
				if(!limitReached && (player.hitPoints >= (hitPointsAtStart + limit) || player.hitPoints == player.maxHP)) {
					limitReached = true; //I have reached the limit
					// With a maximum of 100 and a limit of 50, entering at 30 ends at 80. Entering
					// at 70 ends at 100, because 120 exceeds the maximum.
					player.hitPoints = Mathf.Min(player.hitPoints, hitPointsAtStart + limit); //Trim the player's hp to the maximum I can give them
					//If healing to the max
					if(hitPointsAtStart + limit > player.maxHP) {
						player.hitPoints = player.maxHP; //Set the player's hp to max
					}
					//Remove after use
					if(removeAfterUse){
						//Remove after my limit has been reached
						Destroy(this.gameObject);
					}
				}
			}
			//If the time is right and I haven't reached my limit
			if( healTime < Time.time && !limitReached ) {
				// Healing happens on the first qualifying frame, then waits delay seconds; at
				// 0.175 that is under six heals per second.
				player.HealPlayer (heal); //HEAL
				healTime = Time.time + delay; //Wait a certain amount of time until healing again (more accurately sets healtime to time + delay)
			}
		}
	}

	//Keep only what I have given while the player is away
	void OnTriggerExit( Collider col) {
		if(col.gameObject.tag == "Player" && hasEntered){
			hitPointsAtStart -= player.hitPoints;
			hasEntered = false;
		}
	}
}
