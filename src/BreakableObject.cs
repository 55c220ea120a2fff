/*
 * Lets an object take damage through ApplyDamage. The first time its hit points reach zero or
 * below, it hides its mesh, disables its box collider and plays its AudioSource if it has one. The
 * broken flag keeps these break effects from repeating.
 */
using UnityEngine;

public class BreakableObject : MonoBehaviour {
	
	private bool broken; //Has breakable broken yet?
	public float hitPoints = 150; //Hit Points
	private Transform myTransform;
	
	// Use this for initialization
	void Start () {
		//Initialize Variables
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(broken){
		}
	}
	//Apply damage for external functions
	public void ApplyDamage(float damage){
		hitPoints -= damage; //Apply damage to hit points
		// Hit points keep dropping after the break, but the break effects run only once. With 150
		// hit points, hits of 100 and 60 break it on the second hit, leaving -10.
		if(hitPoints <=0 && !broken){ //Is my hit points less than or equal to zero, and has my Breakable NOT broken?
			if(gameObject.GetComponent<AudioSource>()){ //If I have an Audio Source
				//Play sound of breaking
				gameObject.GetComponent<AudioSource>().pitch = Random.Range((0.95f*Time.timeScale), (1*Time.timeScale));
				gameObject.GetComponent<AudioSource>().Play();
			}
			// Needs a MeshRenderer and a BoxCollider on this object, and Start must have set
			// myTransform first.
			myTransform.GetComponent<MeshRenderer>().enabled = false; //Disable my mesh
			myTransform.GetComponent<BoxCollider>().enabled = false; //Disable collider so it doesn't get it's action running twice
			broken = true; //Broken
		}
	}
}
