/*
 * Moves the object up and down forever along world Y, between its starting height and the height
 * of pointB. Start runs as a coroutine that takes one step each frame.
 */
using UnityEngine;
using System.Collections;

public class MovingElevator : MonoBehaviour {
	
	//Moving Elevator Class
	
	//Points
	public Transform pointB; //Point B transform
	private Vector3 pointA; //Point A position

	//Speed
	public float speed = 1.0f; //Speed
	private float direction = 1.0f; //What direction we are moving in (-1 for down, 1 for up)

	// Use this for initialization
	IEnumerator Start () {
		pointA = transform.position;
	
		while(true) { //Run Forever!

			//If we are at our highest point
			if(transform.position.y > pointA.y){
				direction = -1.0f; //Move down
			} else if (transform.position.y < pointB.position.y){ //Otherwise if we are are lowest point
				direction = 1.0f; //Move up
			}

			// At 60 fps deltaTime is about 0.0167, which gives 1, so speed is in units per frame
			// at 60 fps.
			float newTimeScale = Time.deltaTime * 60;

			//Move in direction we want
			transform.Translate( 0 , (direction*speed*newTimeScale) , 0 , Space.World); //Move my transform
			yield return 0; //Wait a frame
		}
	}
}
