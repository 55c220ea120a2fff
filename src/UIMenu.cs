/*
 * Main-menu screen that registers itself with Locator and routes button presses to scene loads and
 * ad calls. The UIButton "up" events are subscribed in OnEnable and removed in OnDisable, so each
 * handler is attached once per enable. Tutorial and weapon-upgrade loads go through UIManager and
 * then hide this menu.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIMenu : MonoBehaviour
{
    #region Fields
    
    UIManager UI;
    
    //Main Menu
    [SerializeField] private UIButton playButton;
    [SerializeField] private UIButton weaponButton;
    [SerializeField] private UIButton tutorialButton;

    [SerializeField] private GameObject trailerButton;
    [SerializeField] private GameObject trailerText;
    [SerializeField] private GameObject removeAdsButton;
    [SerializeField] private GameObject allLeaderboardsButton;

    #endregion
    
    /// <summary>
    /// Registering in Awake lets other components fetch this menu from Locator during their own
    /// Start.
    /// </summary>
    void Awake()
    {
        Locator.Add(this);
    }

    // Use this for initialization
    void Start()
    {
        // This is fetched in Start rather than Awake so the UIManager has had its Awake and can be
        // found. LoadTutorial and InternalLoadWeaponUpgrade dereference it.
        UI = Locator.Get<UIManager>();
    }
    
    void OnEnable()
    {
        InitializeButtons();
    }

    /// <summary>
    /// Removing the handlers here stops a later OnEnable from adding a second copy of each one.
    /// </summary>
    void OnDisable()
    {
        UnsetButtons();
    }

    private void InitializeButtons()
    {
        playButton.up += PlayButton;
        tutorialButton.up += LoadTutorial;
        weaponButton.up += LoadWeaponUpgrade;
    }

    private void UnsetButtons()
    {
        playButton.up -= PlayButton;
        tutorialButton.up -= LoadTutorial;
        weaponButton.up -= LoadWeaponUpgrade;
    }

    public void RestorePurchases()
    {
       
    }

    public void BuyNoAdsBtn()
    {
    }

    public void MoreGamesButton()
    {
        IronSourceAdManager.Instance.ShowInterstitial();
    }

    /// <summary>
    /// Writes ComesFromMenu as 0 before LevelSelect loads, so that scene reads the value set for
    /// this path.
    /// </summary>
    public void PlayButton()
    {
        PowerUp.WaitedForPlay();
        PlayerPrefs.SetInt("ComesFromMenu",0);
        SceneManagement.Load("LevelSelect");
    }
    
    public void TrailerButton()
    {
        IronSourceAdManager.Instance.ShowInterstitial();
    }

    public void CreditButton()
    {
        SceneManagement.Load("Credits");
    }

    /// <summary>
    /// Keeps the UIManager object active and switches from this menu to its GamePlay object while
    /// the Tutorial scene loads.
    /// </summary>
    public void LoadTutorial()
    {
        UIManager.LoadScene("Tutorial");
        gameObject.SetActive(false);
        UI.GamePlay.gameObject.SetActive(true);
    }

    public void LoadWeaponUpgrade()
    {
        UIManager.LoadScene("WeaponUpgrade", InternalLoadWeaponUpgrade);
    }

    /// <summary>
    /// Unlike the tutorial path, this hides the whole UIManager object along with the menu.
    /// </summary>
    void InternalLoadWeaponUpgrade()
    {
        gameObject.SetActive(false);
        UI.gameObject.SetActive(false);
    }
    
    void CreatePrefsForLevelSelect()
    {
        if(!PlayerPrefs.HasKey("ComesFromMenu"))
        {
            PlayerPrefs.SetInt("ComesFromMenu",0);

        }
        if(PlayerPrefs.HasKey("LevelToZoom"))
        {
            PlayerPrefs.SetInt("LevelToZoom",1);
        
        }
    }
}
