/*
 * Trigger zone whose references are looked up once at Start. The player case is ignored if either
 * reference was not found.
 */
using UnityEngine;

/// <summary>
/// Kills enemies that enter the trigger region and offers the player a save when they fall into it.
/// </summary>
public class Death : MonoBehaviour
{
	UIManager UI;

	public float damage = 0;
	
	
	
	public string methodName = "Damage";
		
	
	CharacterDamage NPCDamage = null;
	
	int numberOfDeaths = 0;


	FPSPlayer player;



	void Start()
	{
		UI = Locator.Get<UIManager>();
		player = Locator.Get<FPSPlayer>();
	}

	/// <summary>
	/// Enter is only called on the frame where the collider enters.
	/// </summary>
	public void OnTriggerEnter(Collider o)
	{
		if (o.CompareTag("Enemy"))
		{
			// DontRequireReceiver keeps enemies without a Die method from raising an error.
			o.SendMessage("Die", SendMessageOptions.DontRequireReceiver);
		}

		if (o.CompareTag("Player") && player && UI)
		{
			// Tells the save-life button about the fall, then shows the save popup.
			UI.m_SaveLifeButton.FallingDown();
			UI.saveMe.gameObject.SetActive(true);

            Debug.LogFormat(o, "<color=blue> Save popup actived it due to falling </color>");
        }
	}
}
