/*
 * When a Player-tagged collider leaves this trigger, it shows the save-me UI through the UIManager
 * found at Start.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class KillOnExit : MonoBehaviour {


	UIManager UI;

	// Use this for initialization
	void Start () {
		UI = Locator.Get<UIManager>();

	}

    void OnTriggerExit(Collider other)
    {
        if ((other.CompareTag("Player")) && (UI))
        {
            UI.m_SaveLifeButton.FallingDown();
            UI.saveMe.gameObject.SetActive(true);
        }
    }
}
