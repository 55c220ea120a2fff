/*
 * Draws the immediate-mode overlay for the one screen chosen by level. A top banner acts as a back
 * button, and two bottom buttons play a click and show an interstitial ad. Each screen then adds
 * its own content: score with the timer-beaten weapon reward, game-over retry, credits with a
 * one-time rewarded ad, settings, or the level list. Start reads and seeds player preferences
 * once, OnGUI redraws on every GUI event, and every scene change goes through
 * SceneManagement.Load.
 */
using System;
using System.Collections;
using UnityEngine;

public class GuiTemp : MonoBehaviour
{
	/// <summary>
	/// Store has no case in OnGUI or OnBackButtonPressed, so that screen shows only the shared
	/// buttons.
	/// </summary>
	public enum Level
	{
		Menu = 0,
		Score = 1,
		Credits = 2,
		Settings = 3,
		LevelSelect = 4,
		GameOver = 5,
		Store = 6
	}

	/// <summary>
	/// Copied from the UnityPro preference; when true, the Score screen also sends LoadNextLevel to
	/// the LoadingObject.
	/// </summary>
	private bool UnityPro;

	public Texture[] imgs;

	public GuiTemp.Level level;

	public AudioClip ButtonClicked;

	public AudioClip FailSound;

	public int GoldSize;

	public int SliderSize;

	public int LoadingSize;

	public float sensitivitySlider;

	public string ProjectLeader;

	public string Designer;

	public string Programmer;

	/// <summary>
	/// Layout units are taken from Screen when the component starts. On a 1920x1080 screen,
	/// marg_x is 19.2, marg_y is 13.5, pos_x is 192 and pos_y is 135.
	/// </summary>
	private float marg_x;

	private float marg_y;

	private float pos_x;

	private float pos_y;

	private int width_x;

	private int height_y;

	private Rect defaultRect;

	private bool isLoading;

	private GameObject loadingObject;

	/// <summary>
	/// Until PowerUp.OfferStartPowerUp returns true, OnGUI draws only the top banner and returns
	/// early.
	/// </summary>
	private bool startingOffer = true;
	
	/// <summary>
	/// Makes the Credits rewarded ad show once per component lifetime, not on every OnGUI call.
	/// </summary>
	private bool creditAdShowed = false;

	/// <summary>
	/// Read once at Start, so the Score screen keeps announcing the new weapon for this visit even
	/// after OnGUI writes the key.
	/// </summary>
	private bool m_ClockAlreadyBeaten;

	public GUIStyle GameStyle;

	private void Start()
	{
		this.marg_x = Screen.width / 100f;
		this.marg_y = Screen.height / 80f;
		this.pos_x = Screen.width / 10f;
		this.pos_y = Screen.height / 8f;
		this.width_x = Screen.width;
		this.height_y = Screen.height;
		// Stored values other than 0 or 1 leave UnityPro at its default of false.
		if (PlayerPrefs.GetInt("UnityPro") == 1)
		{
			this.UnityPro = true;
		}
		if (PlayerPrefs.GetInt("UnityPro") == 0)
		{
			this.UnityPro = false;
		}
		// Other device types, such as consoles, leave the stored touch flag unchanged.
		if (SystemInfo.deviceType == DeviceType.Desktop)
		{
			PlayerPrefs.SetInt("touch", 0);
			PlayerPrefs.Save();
		}
		if (SystemInfo.deviceType == DeviceType.Handheld)
		{
			PlayerPrefs.SetInt("touch", 1);
			PlayerPrefs.Save();
		}
		this.sensitivitySlider = PlayerPrefs.GetFloat("Sensitivity");
		PlayerPrefs.SetInt("Pro", Convert.ToInt32(this.UnityPro));
		// A zero read means the key is absent or holds zero; the default of 3 is stored for other
		// readers, but this session's slider stays 0.
		if (this.sensitivitySlider == 0f)
		{
			PlayerPrefs.SetFloat("Sensitivity", 3f);
		}
		this.isLoading = false;
		this.loadingObject = GameObject.Find("LoadingObject");
		this.startingOffer = true;
		// The key is WeaponWon followed by the level index, for example WeaponWon3 for index 3.
		this.m_ClockAlreadyBeaten = PlayerPrefs.GetInt("WeaponWon" + TimeManager.Instance.m_LevelIndex) == 1;
	}

	private void OnGUI()
	{
		// Clearing backgroundColor to transparent leaves only the button textures visible.
		GUI.depth = 2;
        GUI.backgroundColor = new Color(0, 0, 0, 0);

		// Font size scales with width: 1920 pixels gives 64.
		GameStyle.fontSize = Screen.width / 30;
		// A banner spanning pos_x to 9*pos_x, 2*pos_x tall; passing false keeps the Menu case from
		// quitting.
		if(GUI.Button(new Rect(pos_x, marg_y, pos_x * 8, pos_x * 2), imgs[0]))
		{
			this.OnBackButtonPressed(false);
		}
		if (this.startingOffer)
		{
			if (PowerUp.OfferStartPowerUp())
			{
				this.startingOffer = false;
			}
			return;
		}
        // Bottom-left button: on 1920x1080 its left edge is 2*19.2+192 = 230.4 and its top edge is
        // 1080-13.5-192 = 874.5.
        if (GUI.Button(new Rect(marg_x + marg_x + pos_x, height_y - marg_y - pos_x, pos_x * 3, pos_x), imgs[5]))
        {
            base.GetComponent<AudioSource>().clip = this.ButtonClicked;
            base.GetComponent<AudioSource>().Play();
            IronSourceAdManager.Instance.ShowInterstitial();
        }
        // The right-hand mirror: its left edge is width - marg_x - 4*pos_x, which is 1132.8 on a
        // 1920-wide screen.
        if (GUI.Button(new Rect(width_x - marg_x - pos_x - (pos_x * 3), height_y - marg_y - pos_x, pos_x * 3, pos_x), imgs[6]))
		{
			base.GetComponent<AudioSource>().clip = this.ButtonClicked;
			base.GetComponent<AudioSource>().Play();
            IronSourceAdManager.Instance.ShowInterstitial();
        }
		switch (this.level)
		{
		case GuiTemp.Level.Menu:
			break;
		case GuiTemp.Level.Score:
		{
			// Every screen except Menu and LevelSelect hides the sibling Levels object on every
			// redraw.
			base.transform.parent.Find("Levels").gameObject.SetActive(false);
			GUI.Label(new Rect(this.pos_x * 2f, this.pos_y * 2.7f, this.pos_x * 6f, this.pos_x * 1.5f), this.imgs[10]);
			int killed = PlayerPrefs.GetInt("Killed");
			GUIStyle savedStyle = this.GameStyle;
			this.GameStyle.normal.textColor = Color.white;
			GUI.Label(new Rect(this.pos_x * 2.3f, this.pos_y * 4.2f, this.pos_x * 6f, this.pos_x), "You Killed " + killed.ToString() + " Enemies", this.GameStyle);
			// The first timer win writes the level's WeaponWon key and names the unlockableWeapon
			// entry at that index.
			if (TimeManager.Instance.CompletedInTime())
			{
				if (this.m_ClockAlreadyBeaten)
				{
					GUI.Label(new Rect(this.pos_x * 2.3f, this.pos_y * 4.55f, this.pos_x * 6f, this.pos_x), "And you beat the level's timer!", this.GameStyle);
				}
				else
				{
					Debug.LogFormat("<color=blue> GuiTemp.OnGUI.WeaponWon: {0} </color>", PlayerPrefs.GetInt("WeaponWon"));
					PlayerPrefs.SetInt("WeaponWon" + TimeManager.Instance.m_LevelIndex, 1);
					GUI.Label(new Rect(this.pos_x * 2.3f, this.pos_y * 4.55f, this.pos_x * 6f, this.pos_x), "And you beat the level's timer", this.GameStyle);

					GUI.Label(new Rect(this.pos_x * 2.3f, this.pos_y * 4.9f, this.pos_x * 6f, this.pos_x), "for the permanent weapon " + TimeManager.Instance.unlockableWeapon[TimeManager.Instance.m_LevelIndex] + "!", this.GameStyle);
				}
			}
			else
			{
				GUI.Label(new Rect(this.pos_x * 2.3f, this.pos_y * 5.1f, this.pos_x * 6f, this.pos_x), "but you failed to beat the timer for this level", this.GameStyle);
			}

			// Sits 1.9*pos_x above the bottom margin, higher than the ad buttons, and loads the
			// index stored under NextLevel.
			if (GUI.Button(new Rect(marg_x + marg_x + pos_x, height_y - marg_y - (pos_x * 1.9f), pos_x * 3, pos_x), this.imgs[13]))
			{
				this.isLoading = true;
				base.GetComponent<AudioSource>().PlayOneShot(this.ButtonClicked);
                int nextLevel = PlayerPrefs.GetInt("NextLevel");
                if (!this.UnityPro)
                {
                    SceneManagement.Load(nextLevel);
                }
                else if (this.UnityPro)
                {
                    this.loadingObject.SendMessage("LoadNextLevel", nextLevel);
                }
            }
            this.GameStyle = savedStyle;
			break;
		}
		case GuiTemp.Level.GameOver:
		{
			base.transform.parent.Find("Levels").gameObject.SetActive(false);
			GUI.Label(new Rect(this.pos_x * 2f, this.pos_y * 2.7f, this.pos_x * 6f, this.pos_x * 2f), this.imgs[12]);

			// Retry reloads the level index stored under CurrentLevel.
			if (GUI.Button(new Rect(marg_x + marg_x + pos_x, height_y - marg_y - (pos_x * 1.9f), pos_x * 3, pos_x), this.imgs[15]))
			{
                SceneManagement.Load(PlayerPrefs.GetInt("CurrentLevel"));
			}
			break;
		}
		case GuiTemp.Level.Credits:
		{
			base.transform.parent.Find("Levels").gameObject.SetActive(false);
			GUIStyle savedStyle = this.GameStyle;
			this.GameStyle.wordWrap = false;
			GUI.Label(new Rect(this.pos_x * 0.5f, this.pos_y * 3.25f, this.pos_x * 3.5f, this.pos_y * 1.3f), "Project Manager     -   " + this.ProjectLeader, this.GameStyle);
			GUI.Label(new Rect(this.pos_x * 0.5f, this.pos_y * 3.75f, this.pos_x * 3.5f, this.pos_y * 1.3f), "Designer     -   " + this.Designer, this.GameStyle);
			GUI.Label(new Rect(this.pos_x * 0.5f, this.pos_y * 4.25f, this.pos_x * 3.5f, this.pos_y * 1.3f), "Programmer    -   " + this.Programmer, this.GameStyle);
			this.GameStyle = savedStyle;

			if(!this.creditAdShowed)
			{
				IronSourceAdManager.Instance.ShowRewardedAd(null);
				this.creditAdShowed = true;
			}
			break;
		}
		case GuiTemp.Level.Settings:
		{
			base.transform.parent.Find("Levels").gameObject.SetActive(false);
			if (GUI.Button(new Rect(this.pos_x*3.2f, this.pos_y*4.25f, this.pos_x*3.5f, this.pos_y*1.3f), "Back To Menu", this.GameStyle))
			{
				SceneManagement.Load("Menu");
				return;
			}
			break;
		}
		case GuiTemp.Level.LevelSelect:
		{
			// LevelSelect is the only screen that shows Levels, and it checks that the object
			// exists first.
			Transform levels = base.transform.parent.Find("Levels");
			if (levels)
				levels.gameObject.SetActive(true);
			break;
		}
		}
	}

	/// <summary>
	/// Maps each screen to where back leads. Menu quits only when canExit is true, and Settings and
	/// Store have no case, so the banner does nothing there.
	/// </summary>
	private void OnBackButtonPressed(bool canExit)
	{
		switch (this.level)
		{
		case GuiTemp.Level.Menu:
			if (canExit)
			{
				Application.Quit();
			}
			break;
		case GuiTemp.Level.LevelSelect:
            SceneManagement.Load("Menu");
            return;
		case GuiTemp.Level.Score:
            SceneManagement.Load("LevelSelect");
            return;
		case GuiTemp.Level.GameOver:
            SceneManagement.Load("LevelSelect");
            return;
		case GuiTemp.Level.Credits:
            SceneManagement.Load("Menu");
            return;
		}
	}

	/// <summary>
	/// Plays the clip, then loads the scene after 80% of its length, so a one-second clip loads at
	/// 0.8 seconds; run it with StartCoroutine.
	/// </summary>
	private IEnumerator MyDelay(string levelName, AudioClip audioVar)
	{
		base.GetComponent<AudioSource>().clip = audioVar;
		base.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(base.GetComponent<AudioSource>().clip.length * 0.8f);
		SceneManagement.Load(levelName);
		yield break;
	}
}
