/*
 * Moves the object back and forth forever in a coroutine Start, one step per frame, reversing once
 * its world Z passes pointA's or pointB's Z. pointA is expected to have the lower Z.
 */
using UnityEngine;
using System.Collections;

public class MovingPlatform : MonoBehaviour {
	
	//Points
	public Transform pointB; //Point B transform
	public Transform pointA; //Point A transform

	//Speed
	public float speed = 1.0f; //Speed
	private float direction = 1.0f; //What direction we are moving in (-1 towards point A, 1 towards point B)
	
	// Use this for initialization
	IEnumerator Start () {

		while(true) { //Run Forever!
			if(transform.position.z < pointA.position.z){ //If we are past point A
				direction = 1.0f; //Move towards point B
			} else if (transform.position.z > pointB.position.z){ //Otherwise if we are past point B
				direction = -1.0f; //Move towards point A
			}
			
			float newTimeScale = Time.deltaTime * 60;

			//Move in direction we want
			transform.Translate( direction*-speed*newTimeScale , 0 , direction*speed*newTimeScale , Space.World); //Move my transform
			yield return 0; //Wait a frame
		}
	}
}
