/*
 * A trigger that kills a Player-tagged collider by dealing one more than its maximum hit points
 * and destroys the object of any other collider that enters. Reset adds a trigger box collider
 * when the object has no collider.
 */
using UnityEngine;

public class InstantDeathCollider : MonoBehaviour {
    //Instant Death Plane Class
	
	void OnTriggerEnter( Collider col ) {
		//If the thing in the collider is the player
		if(col.gameObject.tag == "Player"){
			//Get their FPS Controller
			var thePlayer = col.GetComponent<FPSPlayer>();
			//Kill the player
			thePlayer.ApplyDamage( (int)(thePlayer.maximumHitPoints+1) );
		} else if (col.GetComponent<Rigidbody>()){
			//Destroy weapon pickup
			Destroy(col.GetComponent<Rigidbody>().gameObject);
		} else {
			//Destroy targets
			Destroy(col.gameObject);
		}
	}
	
	void Reset() {
		//Is there a collider object on this gameObject
		if(gameObject.GetComponent<Collider>() == null){
			//Add Box Collider
			gameObject.AddComponent<BoxCollider>();
			//Set Collider to trigger
			gameObject.GetComponent<Collider>().isTrigger = true;
		}
	}
}
