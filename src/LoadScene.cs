/*
 * Loads a scene on click; when no name is set, the GameObject's own name selects the scene.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{
	public string LevelToLoad;

	private void Start()
	{
		if (string.IsNullOrEmpty(this.LevelToLoad))
		{
			this.LevelToLoad = base.gameObject.transform.name;
		}
	}

	private void OnClick()
	{
		SceneManagement.Load(this.LevelToLoad);
	}
}
