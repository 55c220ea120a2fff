/*
 * When the player enters the trigger, plays the coin sound, adds GoldValue to the saved Currency,
 * hides the coin and destroys it once the clip ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class _GoldPickup : MonoBehaviour {
	public AudioClip GoldSound;
	public int GoldValue = 1;
	
	void OnTriggerEnter (Collider col) {
	if (col.gameObject.tag == "Player")
	{
			GetComponent<AudioSource>().PlayOneShot(GoldSound);
			
			int gold = PlayerPrefs.GetInt("Currency");
			
			PlayerPrefs.SetInt("Currency", gold + GoldValue);
			
			GetComponent<Renderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
			Destroy(gameObject, GoldSound.length);
	}
}	

}
