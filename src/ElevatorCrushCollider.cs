/*
 * A trigger that kills the player on entry by dealing one more than their maximum hit points and
 * plays a squish sound where they stand. Reset adds a trigger box collider when the object has no
 * collider.
 */
using UnityEngine;

public class ElevatorCrushCollider : MonoBehaviour {

	//Elevator Crush Collider Class

	public AudioClip squishSnd;

	/// <summary>
	/// Set after the first kill and never cleared, so later player entries do nothing.
	/// </summary>
	private bool fxPlayed = false;

	void OnTriggerEnter( Collider col ) {
		//If the thing in the collider is the player
		if(col.gameObject.tag == "Player"){
			//Get their FPS Controller
			FPSPlayer thePlayer = col.GetComponent<FPSPlayer>();
			//If the FPS Controller exists and we haven't played the crushed sound yet
			if(thePlayer && !fxPlayed){
				//Apply damage to to their FPS Controller equal to their maximum health + 1
				thePlayer.ApplyDamage( (int)(thePlayer.maximumHitPoints + 1) );
				//Play our sound
				AudioSource.PlayClipAtPoint(squishSnd, thePlayer.transform.position, 0.75f);
				//fxPlayed is now true
				fxPlayed = true;
			}
		}
	}
	
	/// <summary>
	/// An existing collider is left as it is, even if it is not a trigger.
	/// </summary>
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
