/*
 * Launch-time controller whose first instance survives scene loads and registers with Locator,
 * while later copies destroy themselves. It stores ability flags in PlayerPrefs under
 * oppo_abi_<index> and mirrors them in OPPO_ABI. It calls the Android activity for native alerts
 * and purchases, whose results come back through PayResult proxies. It also writes device flags,
 * handles Google Play sign-in, and one second after Start shows or hides the offer objects by
 * purchase flags when InternetPing reports a connection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Events;
using DG.Tweening;
using System;
using UnityEngine.Purchasing;

public class LaunchController : MonoBehaviour
{
    // Attributes

    private static LaunchController Instance;
    /// <summary>
    /// These values index both OPPO_ABI and the PlayerPrefs keys used by SaveABI and GetABI.
    /// </summary>
    public enum OPPO_ABILITY
    {
        FREE_REVIVE = 0,
        AMO_UNLIMITED = 1,
    }
    public enum Studio
    {
        TopGame = 0,
        FreeGame = 1,
        IxviNex = 2,
        SurvivalGame = 3,
    }
    /// <summary>
    /// Awake fills five slots: indices 0 to 3 are read from PlayerPrefs and the fifth is fixed at
    /// false. SaveABI writes through to both.
    /// </summary>
    public bool[] OPPO_ABI;
    public static bool ADS_ENABLED = true;
    public static bool OPPO_IAP = true;

    private int _autoWatchTime = 15;

    [Header("Master")]
    [SerializeField]
    private Studio _studio;
    [SerializeField]
    bool UnityPro = true;
    [SerializeField]
    bool desktop;
    [SerializeField]
    bool _noAds;
    [SerializeField]
    bool _iAPLife;
    [SerializeField]
    bool _iAPAmmo;
    [SerializeField]
    bool _iAPWeapons;
    [SerializeField]
    GameObject freeLife;
    [SerializeField]
    GameObject freeLifeAmmo;
    [SerializeField]
    GameObject freeAll;
    [SerializeField]
    private GameObject noInternetGameObject;

    [SerializeField]
    private int _levels;
    AndroidJavaObject jo;
    // Getters

    public int levelCount
    {
        get { return _levels; }
    }

    public int autoWatchTime
    {
        get
        {
            return _autoWatchTime;
        }
    }

    public bool NoAds
    {
        get
        {
            return _noAds;
        }
        set
        {
            _noAds = value;
        }
    }

    public Studio studio
    {
        get
        {
            return _studio;
        }
    }

    public bool IAPLife
    {
        get
        {
            return _iAPLife;
        }
        set
        {
            _iAPLife = value;
        }
    }
    public bool IAPAmmo
    {
        get
        {
            return _iAPAmmo;
        }
        set
        {
            _iAPAmmo = value;
        }
    }
    public bool IAPWeapons
    {
        get
        {
            return _iAPWeapons;
        }
        set
        {
            _iAPWeapons = value;
        }
    }

    // Functions

    void Awake()
    {
        // Destroying a duplicate and returning keeps it from replacing Instance or registering a
        // second copy with Locator.
        if (Instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        OPPO_ABI = new bool[]
        {
            GetABI((int)OPPO_ABILITY.FREE_REVIVE),
            GetABI((int)OPPO_ABILITY.AMO_UNLIMITED),
            GetABI(2),
            GetABI(3),
            false
        };

        // The current Android activity is fetched once here and reused by Buy and ShowAlert.
        jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        Locator.Add<LaunchController>(this);

        DontDestroyOnLoad(gameObject);
    }

    public void Start()
    {
        // When desktop is set MobileDevice is stored as 0, otherwise as 1. Save then flushes both
        // keys.
        PlayerPrefs.SetInt("UnityPro", UnityPro ? 1 : 0);

        int value;

        if (desktop)
        {
            value = 0;
        }
        else
        {
            value = 1;
        }

        PlayerPrefs.SetInt("MobileDevice", value);
        PlayerPrefs.Save();

        // InternetAvailable runs once, one second later, and is not scheduled again.
        Invoke("InternetAvailable", 1f);
    }

	void Update () {
		BackButton.Update ();
	}

    public void GooglePlayLogout()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    public void GooglePlayLogIn()
    {
        PlayGamesPlatform.Activate();

        if (!Social.localUser.authenticated)
        {
            // The sign-in result is only logged; nothing here acts on success.
            Social.localUser.Authenticate((bool success) => {
                Debug.LogFormat("GooglePlayLogin.success: {0} ------------------------------------------------------", success );
            });
        }
    }


    public string Email
    {
        get
        {
            // The branch is chosen by the enum's name, and an unmatched studio falls back to the
            // first address.
            if (studio.ToString() == "TopGame")
            {
                return "team.one@studio.example";
            }

            if (studio.ToString() == "FreeGame")
            {
                return "team.two@studio.example";
            }

            if (studio.ToString() == "IxviNex")
            {
                return "team.three@studio.example";
            }

            if (studio.ToString() == "SurvivalGame")
            {
                return "team.five@studio.example";
            }
            else
            {
                return "team.one@studio.example";
            }
        }
    }


    public void InternetAvailable()
    {
        if (InternetPing.Instance.m_InternetAvailable)
        {
            // All four objects must be assigned, or nothing changes. Each offer shows only while
            // its purchase flag is false, and the no-internet object is hidden.
            if (freeLife && freeLifeAmmo && freeAll && noInternetGameObject)
            {
                Debug.Log("-----------IAP check---------------");

                if (!IAPLife)
                {
                    freeLife.SetActive(true);
                }
                else
                {
                    freeLife.SetActive(false);
                }

                if (!IAPAmmo)
                {
                    freeLifeAmmo.SetActive(true);
                }
                else
                {
                    freeLifeAmmo.SetActive(false);
                }

                if (!IAPWeapons)
                {
                    freeAll.SetActive(true);
                }
                else
                {
                    freeAll.SetActive(false);
                }

                noInternetGameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Java callback proxy: the native side calls success, cancel or failed by name. Only success
    /// acts, invoking success_event if one is attached.
    /// </summary>
    public class PayResult : AndroidJavaProxy {
        public Action success_event;
        public PayResult () : base ("com.selvelin.empty.IPayResult") {
        }
        public void success()
        {
            if (success_event != null)
            {
                success_event();
            }
        }
        public void cancel()
        {
        }
        public void failed(string str)
        {
        }
    }  

    public void Buy(int amount, string productName, PayResult callBack)
    {
        // Hands the amount, product name and proxy to the activity's BuyProduct method. The
        // outcome arrives later through callBack.
        jo.Call("BuyProduct", amount, productName, callBack);
    }

    public void ShowAlert(string msg, PayResult callBack)
    {
        jo.Call("ShowAlert", msg, callBack);
    }

    public void SaveABI(int index, bool enabled)
    {
        // The index must lie within OPPO_ABI (0 to 4). The value is stored as 1 or 0, and the
        // cached slot is updated too.
        PlayerPrefs.SetInt("oppo_abi_" + index, enabled ? 1 : 0);
        OPPO_ABI[index] = enabled;
    }

    public bool GetABI(int index)
    {
        // Reads PlayerPrefs directly rather than the OPPO_ABI cache. A missing key defaults to 0,
        // which means false.
        return PlayerPrefs.GetInt("oppo_abi_" + index, 0) == 1;
    }
}
