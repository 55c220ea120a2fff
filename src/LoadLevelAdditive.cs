/*
 * Loads the UIPointSystem scene additively on start, keeping the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class LoadLevelAdditive : MonoBehaviour
{
	void Start ()
	{
		SceneManager.LoadScene("UIPointSystem", LoadSceneMode.Additive);
	}

	void Update ()
	{
		
	}
}
