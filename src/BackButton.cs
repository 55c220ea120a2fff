/*
 * Handles the Escape key as a back button; being static, its Update must be called every frame by
 * another script. Press closes the most recently added popup if any is open. Otherwise it leaves a
 * level for level select, or navigates according to the current scene name. Popups register with
 * AddPopup and unregister with RemovePopup.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BackButton
{
	static List<IPopup> popup = new List<IPopup>();

	/// <summary>
	/// Throws on an empty list, so it is read only after the count check.
	/// </summary>
	private static IPopup TopPopup => popup[popup.Count - 1];

    public static void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
			Press();
	}

	public static void Press()
	{

		if (popup.Count > 0)
		{
			TopPopup.RemovePopup();
			// One press closes only one popup.
			return;
		}

		if (SceneManagement.IsLevel)
		{
			SceneManagement.Load("LevelSelect");
			return;
		}
		
		switch (SceneManagement.Name)			
		{
			case "Menu":

					// On the menu, calls the Android activity's exitFromUnity method.
					AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
					unityActivity.Call("exitFromUnity");

				break;
			case "Tutorial":
				
					TutorialManager manager = Locator.Get<TutorialManager>();
							
					if (manager)
						manager.SkipWithBackButton();
						
				SceneManagement.Load("Menu");
				break;
			case "LevelSelect":
				SceneManagement.Load("Menu");
				break;
			case "WeaponUpgrade":
				Locator.Get<UIWeaponUpgradeScreen>().Close();
				SceneManagement.Load("Menu");
				break;
		}
		
	}

	public static void AddPopup(IPopup value)
	{
		popup.Add(value);
	}

	public static void RemovePopup(IPopup value)
	{
		popup.Remove(value);
	}
}
