/*
 * Persistent UI hub that stays alive across scene loads. The first instance relabels many elements
 * by hierarchy path, fills the loading tips, and registers itself and the gameplay panel with
 * Locator. On first run it also stores default sensitivities in PlayerPrefs. Scene changes decide
 * which canvas is visible: OnLevelWasLoaded switches among the menu, power-up and gameplay
 * canvases, and Update also turns gameplay on in level scenes. Static LoadScene sends loads
 * through the UILoading screen when one exists. It also converts health, ammo and stamina into bar
 * fractions and drives the invulnerability panel's show and close animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using GameData;

public class UIManager : MonoBehaviour
{

    /// <summary>
    /// Set only by the first Awake; LoadScene reads it to reach the loader.
    /// </summary>
    static UIManager instance;


    // GameObjects
    public GameObject m_GamePlayCanvas;
    public GameObject m_MenuCanvas;
    public GameObject m_PowerUpCanvas;
    public GameObject rateUsGameObject;
    public GameObject m_LevelCompleteCanvas;
    // UI Panel
    public UISaveMe saveMe;
    //UI Buttons
    public SaveLifeScript m_SaveLifeButton;
    public EarnAmmoScript m_EarnAmmoButton;
    // UI bars
    public Slider m_HealthBar;
    public Slider m_AmmoBar;
    public Slider m_StaminaBar;
    public GameObject m_GamePlayButtons;
    // Movement movement
    public UIMovementTouch m_CameraMovement;
    public Slider m_MovementSlider;
    public Slider m_CameraSlider;
    public Slider m_TipSlider;
    public Text m_LoadingText;
	LaunchController launchController;
    public CubePickupUI m_CubeUIManager;
    [SerializeField]
    UIGamePlay gameplay;
    [SerializeField]
    UILoading loader;
    [SerializeField]
    RateUsManager rateUs;
    [SerializeField]
    UIDifficultySelection difficultySelection;
    public UIRemoveAdsGameplay removeAds;
    [SerializeField]
    int adsCount;
	public GameObject invulnerabilityPanel;
    Text invulnerabilityCountText;

    public UIGamePlay GamePlay
    {
        get
        {
            return gameplay;
        }
    }
    public UILoading Loader
    {
        get
        {
            return loader;
        }
    }
    public RateUsManager RateUs
    {
        get
        {
            return rateUs;
        }
    }
    public UIDifficultySelection DifficultySelection
    {
        get
        {
            return difficultySelection;
        }
    }

    public int AdsCount
    {
        get
        {
            return adsCount;
        }
        set
        {
            adsCount = value;
        }
    }

    void Awake()
    {
        // Any later instance is destroyed immediately so only the first one persists.
        if (instance)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            // notBlack decides whether the AdIcon, play-icon and related label objects are shown,
            // and which earn-button text and PlayImage the power-up panel gets.
            bool notBlack = !LoadCascadeSettings.isBlack();
            // Each Find path must match the hierarchy exactly; if a child is renamed, Find returns
            // null and the chained call throws, which stops the rest of Awake.
            transform.Find("gameplay/gameplay_bars/health_bar/healht_bar_text").GetComponent<Text>().text = "血量:";
            transform.Find("gameplay/LevelNumber/level_txt").GetComponent<Text>().text = "关卡";
            m_MenuCanvas.transform.Find("leaderboard_button").gameObject.SetActive(false);
            m_GamePlayCanvas.transform.Find("earn_ammo_popup/free_ammo/free_ammo_txt").GetComponent<Text>().text = "获取免费弹药";
            m_GamePlayCanvas.transform.Find("earn_ammo_popup/free_ammo/earn_ammo_popup").GetComponent<Text>().text = "观看广告";
            m_GamePlayCanvas.transform.Find("earn_ammo_popup/free_ammo/earn_ammo_popup").gameObject.SetActive(notBlack);
            m_GamePlayCanvas.transform.Find("earn_ammo_popup/free_ammo/AdIcon").gameObject.SetActive(notBlack);
            m_GamePlayCanvas.transform.Find("save_me_popup/save_me_panel/save_me_title/save_me_title").GetComponent<Text>().text = "即将死亡";
            m_GamePlayCanvas.transform.Find("save_me_popup/save_me_panel/save_me_button/save_me_text").GetComponent<Text>().text = "复活";
            m_GamePlayCanvas.transform.Find("save_me_popup/save_me_panel/save_me_button/save_me_button_text").GetComponent<Text>().text = "观看广告";
            m_GamePlayCanvas.transform.Find("save_me_popup/save_me_panel/save_me_button/save_me_button_text").gameObject.SetActive(notBlack);
            m_GamePlayCanvas.transform.Find("save_me_popup/save_me_panel/save_me_button/save_me_playicon_Bg").gameObject.SetActive(notBlack);
            m_GamePlayCanvas.transform.Find("save_me_popup/save_me_panel/save_me_close_button/save_me_close_text").GetComponent<Text>().text = "不用复活";
            m_GamePlayCanvas.transform.Find("save_me_popup/save_me_panel/save_me_button/save_me_button_text").GetComponent<Text>().text = "观看广告";
            m_GamePlayCanvas.transform.Find("save_me_popup/save_me_panel/save_me_death_text").GetComponent<Text>().text = "警告：如果你死了，你将失去所有的特殊能力";
            m_GamePlayCanvas.transform.Find("save_me_popup/save_me_panel/save_me_timer_text").GetComponent<Text>().text = "这段消息将在15秒内消失";
            m_GamePlayCanvas.transform.Find("save_me_popup/save_me_panel/save_me_no_internet_text").GetComponent<Text>().text = "连接到网络才能复活";
            if (notBlack)
            {
                m_PowerUpCanvas.transform.Find("powerup_panel/power_up_earn_panel/powerup_earn_button/EarnTxt").GetComponent<Text>().text = "观看";
            }
            else
            {
                m_PowerUpCanvas.transform.Find("powerup_panel/power_up_earn_panel/powerup_earn_button/EarnTxt").GetComponent<Text>().text = "领取";
                m_PowerUpCanvas.transform.Find("powerup_panel/power_up_earn_panel/powerup_earn_button/PlayImage").gameObject.SetActive(false);
            }
            m_PowerUpCanvas.transform.Find("powerup_panel/power_up_earn_panel/powerup_close_button").GetComponent<Text>().text = "不,谢谢";
            m_PowerUpCanvas.transform.Find("powerup_panel/powerup_congratulations_panel/powerup_title (1)").GetComponent<Text>().text = "恭喜!";
            m_PowerUpCanvas.transform.Find("powerup_panel/powerup_congratulations_panel/PowerUp_Message_Txt").GetComponent<Text>().text = "这个特殊能力会持续到你死亡为止";
            m_PowerUpCanvas.transform.Find("powerup_panel/powerup_congratulations_panel/powerup_hint_text").GetComponent<Text>().text = "明天继续赢得新的特殊能力";
            transform.Find("settings/settings_panel/settings_header/settings_title_text").GetComponent<Text>().text = "设置";
            transform.Find("settings/settings_panel/settings_line (2)/settings_rate_us_button").gameObject.SetActive(false);
            transform.Find("settings/settings_panel/settings_line (2)/settings_policy_button").gameObject.SetActive(false);
            transform.Find("settings/settings_panel/settings_line (2)/settings_toggle_fps_button/toggle_fps_panel/toggle_fps_left/toggle_fps_on_text").GetComponent<Text>().text = "开";
            transform.Find("settings/settings_panel/settings_line (2)/settings_toggle_fps_button/toggle_fps_panel/toggle_fps_right/toggle_fps_off_text").GetComponent<Text>().text = "关";
            m_MenuCanvas.transform.Find("main_button_panel/play_button/play_button_text").GetComponent<Text>().text = "开始";
            transform.Find("LeaderboardPanel/LdrBrdLevel/LdrBrdLvLTtl/LdrBrdNavBtns/LdrBrdWeekBtn/LdrBrdNavBtnTxt").GetComponent<Text>().text = "周榜";
            transform.Find("loading/tip_main_panel/TitleBg/tips_loading_text").GetComponent<Text>().text = "正在加载";
            // Fourteen tips, each written into the Text under the child named tip (i), so tip (0)
            // gets the first; the loading panel needs one such child per entry.
            string[] tips = new string[]
            {
                "小贴士：如果有太多敌人在追你，就躲在墙后",
                "小贴士：完成第一个任务后才能进入新的关卡",
                "小贴士：完成第一个任务后才能进入新的关卡",
                "小贴士：用扫射对付闪避",
                "小贴士：如果弹药用尽，观看视频可以获得更多弹药",
                "小贴士：如果你不能射击，确保你有装备一把枪",
                "小贴士：瞄准头部以造成致命伤害",
                "小贴士：如果你受到很多伤害，快去找一个医疗包",
                "小贴士：从你杀死的敌人那里可以获得武器",
                "小贴士：一定要把你的武器装好，屏幕右侧有重新加载按钮",
                "小贴士：如果你的时间不够，试着在关卡里冲刺",
                "小贴士：用冲刺来躲避敌人，如果你精疲力竭，等几秒钟",
                "小贴士：当心敌人的狙击手，他们可以在你找到他们之前射杀你",
                "小贴士：规定时间内完成任务活动永久武器"
            };
            for (int i = 0; i < tips.Length; i++)
                transform.Find("loading/tip_main_panel/tip (" + i + ")").GetComponentInChildren<Text>().text = tips[i];
            // Other scripts, UILoading among them, get these through Locator rather than the
            // static field.
            Locator.Add<UIGamePlay>(gameplay);
            Locator.Add<UIManager>(this);
            instance = this;

            // The canvases, loader and settings outlive each scene, so the scene-change handlers
            // below must reset which canvases are shown.
            DontDestroyOnLoad(this);

            if (gameplay && gameplay.joystick)
            {
                gameplay.joystick.CreateVirtualAxes();
            }

            LoadCascadeSettings.ShowGift(transform, null, null);
        }
        // Runs on first launch only: a missing key reads as 0, so both sensitivities are stored
        // and set to 10, which the 0.1 factor below turns into 1.0.
        if (PlayerPrefs.GetInt("FirstTime")!=1)
        {
            PlayerPrefs.SetInt("FirstTime",1);
            PlayerPrefs.SetInt("Movement",10);
            PlayerPrefs.SetInt("Camera",10);
            m_CameraSlider.value = 10;
            m_MovementSlider.value = 10;
        }
        if(invulnerabilityPanel != null)
        {
            // Cached once here; UpdateInvulnerabilityShieldText writes through it.
            invulnerabilityCountText = invulnerabilityPanel.GetComponentInChildren<Text>();
            invulnerabilityPanel.SetActive(false);
        }
            
    }

    void Start()
    {
    }

    /// <summary>
    /// Initializes a PurchaseManager on this same object if one is attached, and logs the
    /// LaunchController purchase flags when a controller exists.
    /// </summary>
    void InitIAPvalues()
    {

        if (this.gameObject.GetComponent<PurchaseManager>())
        {
            Debug.Log("PurchaseManager found------------------------");
            this.gameObject.GetComponent<PurchaseManager>().Initialize();

        }
        else
        {
            Debug.Log("PurchaseManager not found------------------------");
        }

        // check for Launch Controller
        if (FindObjectOfType<LaunchController>())
        {
            LaunchController tempLC = FindObjectOfType<LaunchController>();
            Debug.LogFormat("------------------ No ads:{0}, FreeLife:{1}, FreeAmmo:{2}, FreeWeapons:{3}------------------", tempLC.NoAds,tempLC.IAPLife,tempLC.IAPAmmo,tempLC.IAPWeapons);
        }
        else
        {
            Debug.Log("Launch Controller not found------------------------");
        }
    }

   public void RestoreDefaults()
    {
        // Sets the sliders only; PlayerPrefs are written by CameraChange and MovementChange.
        m_CameraSlider.value = 10;
        m_MovementSlider.value = 10;
    }

    void InitSensitivity()
    {
        // Missing keys read as 0; Awake's first-run block stores 10 for both.
        m_MovementSlider.value = PlayerPrefs.GetInt("Movement");
        m_CameraSlider.value = PlayerPrefs.GetInt("Camera");

    }

    void Update()
    {
        // Checked every frame: in any scene whose name contains Level but not LevelSelect, for
        // example Level3, gameplay turns on the first frame its canvas is off. This branch needs a
        // HelpText in the scene.
        if (SceneManagement.Name.Contains("Level") && !m_GamePlayCanvas.activeSelf) {
            if(!SceneManagement.Name.Contains("LevelSelect"))
            {
                // switch gameplay screen on

                FindObjectOfType<HelpText>().gameObject.SetActive(false);

                m_GamePlayCanvas.SetActive(true);
                gameplay.joystick.enabled = true;

            }
        }
    }


    void OnLevelWasLoaded(int level)
    {

		// Looked up once and reused; if Locator has none, the level loop is skipped and the lookup
		// is tried again on the next load.
		if(!launchController) {
			launchController = Locator.Get<LaunchController>();
		}
		// Matches Level1 to LevelN with N equal to levelCount; with 10 levels, Level10 matches at
		// i = 9, and a level number beyond N leaves these canvases unchanged.
		for(int i=0; launchController && i<launchController.levelCount; i++) {
			if(SceneManagement.Name == "Level" + (i+1))
            {
                m_PowerUpCanvas.SetActive(false);
                m_GamePlayCanvas.SetActive(true);
                gameplay.joystick.enabled=true;
                // If the tap prompt is still showing, it is replaced by the crosshairs.
                if (gameplay.tapIcon.gameObject.activeSelf)
                {
                    gameplay.tapLabel.gameObject.SetActive(false);
                    gameplay.tapIcon.gameObject.SetActive(false);
                    gameplay.crosshairs.gameObject.SetActive(true);
                }

                invulnerabilityPanel.SetActive(false);
			}
		}

        if (SceneManagement.Name == "LevelSelect")
        {
            m_MenuCanvas.SetActive(false);
            m_GamePlayCanvas.SetActive(false);

            // While the loading screen is up, the power-up screen waits until UILoading's
            // OnDisable fires its close listeners; otherwise it opens at once.
            if (loader.gameObject.activeSelf)
            {
                loader.AddOnClose(OpenPowerUpScreen);
            }
            else
            {
                OpenPowerUpScreen();
            }
            
        }
        if (SceneManagement.Name == "Menu")
        {
            m_MenuCanvas.SetActive(true);
            m_GamePlayCanvas.SetActive(false);
            m_PowerUpCanvas.SetActive(false);
        }
    }

    void OpenPowerUpScreen()
    {
        m_PowerUpCanvas.SetActive(true);
        // Activating the canvas alone is not enough; its first child is switched on as well.
        m_PowerUpCanvas.transform.GetChild(0).gameObject.SetActive(true);
    }

    IEnumerator OpenPowerupOnLevelLoaded()
    {
        // Yields once per frame until the loading screen is inactive, then ends with no further
        // action.
        while (loader.gameObject.activeSelf)
        {
            yield return null;
        }

    }

    void CameraChange()
    {
        // Slider values are stored truncated to int, so 7.8 is saved as 7.
        PlayerPrefs.SetInt("Camera", (int)(m_CameraSlider.value));
    }

    void MovementChange()
    {
        PlayerPrefs.SetInt("Movement", (int)(m_MovementSlider.value));
    }

    public void SetStamina(float current, float max)
    {
        // Bars take a 0 to 1 fraction, so 15 of 30 gives 0.5; callers pass a nonzero max.
        m_StaminaBar.value = current / max;
    }

    public void SetAmmo(float current, float clipMax)
    {

        m_AmmoBar.value = current / clipMax;
    }

    public void SetHealth(float current, float healthMax)
    {
        // Overheal is clamped: 120 of 100 shows a full bar instead of 1.2.
        if (current > healthMax)
        {
            m_HealthBar.value = 1.0f;
        }
        else
        {
            m_HealthBar.value = current / healthMax;
        }
    }

    public void SetInvulnerabilityPanelStatus(bool invulnerabilityShield)
    {
        if (invulnerabilityShield)
        {
            // Switching the panel off and on restarts its Animator, so the show animation plays
            // again even if the panel was already visible.
            invulnerabilityPanel.SetActive(false);
            invulnerabilityPanel.SetActive(true);
        }
        else
        {
            // Closing only fires the animation trigger; the panel stays active until
            // DisableInvulnerabilityPanelEvent hides it.
            invulnerabilityPanel.GetComponent<Animator>().SetTrigger("CloseShieldTrigger");
        }
    }

    public void UpdateInvulnerabilityShieldText(string text)
    {
        invulnerabilityCountText.text = text;
    }
    public void DisableInvulnerabilityPanelEvent()
    {
        invulnerabilityPanel.SetActive(false);
    }

    public float GetMovementSensitivity()
    {
        // A slider value of 10 gives 1.0 and 5 gives 0.5.
        return m_MovementSlider.value*.1f;
    }
    public float GetCameraSensitivity()
    {
        return m_CameraSlider.value*.1f;
    }

    public static void LoadScene(string name)
    {
        // Uses the loading screen when the persistent instance has one; otherwise it loads
        // directly with no progress UI.
        if (instance && instance.loader)
        {
            instance.loader.LoadAsync(name);
            return;
        }
        SceneManagement.LoadAsync(name);
    }

    public static void LoadScene(string name, UnityEngine.Events.UnityAction call)
    {
        if (instance && instance.loader)
        {
            instance.loader.LoadAsync(name, call);
            return;
        }
        // Without the loader, the callback goes on the load operation's completed event instead of
        // UILoading's loaded listeners.
        SceneManagement.LoadAsync(name).completed += operation => call();
    }
	
	void MessageDialogShown(bool res) {
        // Adds 100 whether res is true or false, then refreshes the cube counter label as x
        // followed by the balance.
        BlockCurrency.Add(100);
        gameObject.transform.Find("cubes_panel/cubes_text").GetComponent<Text>().text ="x "+ BlockCurrency.Balance;
	}
}
