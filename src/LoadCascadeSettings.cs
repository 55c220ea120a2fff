/*
 * Loads an ad cascade configuration and connects rewarded video ads to the Android activity, plus
 * a gift popup that pays currency after an ad. Awake keeps one persistent instance, loads the gift
 * prefab from an asset bundle and registers a Proxy so Java callbacks reach ReceiveReward or
 * NoAdAvailable, which raise the two events. Start downloads JSON for the app identifier; an empty
 * or unparsable response falls back to the last saved download, or else to a bundled Resources
 * asset. ShowGift subscribes one-shot handlers to those events before each ad it shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadCascadeSettings : MonoBehaviour
{
    #region INTERNET CONNECTION PROPERTIES
    public delegate void RewardDelegate();
    public event RewardDelegate RewardDelegateEvent;
    public delegate void NoInternet();
    public event NoInternet NoInternetEvent;

    /// <summary>
    /// Set by the first Awake; the static ShowGift relies on it and on currentActivity, so that
    /// Awake must have run first.
    /// </summary>
    public static LoadCascadeSettings instance;
    private string[] adNetworksOrder;
    private string dataPath;
    private string currentBundleId;

    private int methodType;
    private int adNetworkCounter;
    private bool finishedCascade;

    private List<string> adnetworks = new List<string>();
    public const string NewAdSettingsFileName = "new-cascade-settings";

    [SerializeField]
    private string herbyURL = "http://203.0.113.10/api/cascade/com.elveno.americanblocksnipersurvival";
    public static string CascadeHost = "http://203.0.113.10/";

    #endregion

    static AndroidJavaObject currentActivity;
    static AssetBundle abGift;
    public static GameObject gift;
    static Proxy proxy;

    void Awake()
    {
        // Later copies, such as one created when a scene holding this object loads again, destroy
        // themselves, so the bundle and listener are set up once.
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            abGift = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/gift");
            gift = abGift.LoadAsset<GameObject>("Gift");

            currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            proxy = new Proxy(this);
            
            currentActivity.Call("SetReardListener", proxy);           
        }
        else
        {
            Destroy(gameObject);
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        adNetworkCounter = 0;
        currentBundleId = Application.identifier;

        StartCoroutine(DownloadData());
    }

    private IEnumerator DownloadData()
    {
        // dataPath must be set here before either parse path runs, because SaveData and
        // GetSavedData both read it.
        dataPath = Application.persistentDataPath + "/" + NewAdSettingsFileName + ".json";
        herbyURL = string.Format(CascadeHost + "api/cascade/{0}", currentBundleId);

        WWW wwwDataFromURL = new WWW(herbyURL);
        yield return wwwDataFromURL;

        // An empty body, as a failed request gives, means no fresh settings, so cached or bundled
        // ones are used.
        if (wwwDataFromURL.text.CompareTo(string.Empty) == 0)
        {
            GetSavedData();
        }
        else
        {
            GetRetrievedData(wwwDataFromURL.text);
        }
    }

    public void ShowAd(bool rewarded)
    {
        currentActivity.Call("ShowVideo");
    }

    public void ReceiveReward()
    {     
        if (RewardDelegateEvent != null) RewardDelegateEvent();
    }

    public void NoAdAvailable()
    {
        if (NoInternetEvent != null) NoInternetEvent();
    }

    

    void GetRetrievedData(string jsonData)
    {
        Dictionary<string, object> itemJSON = MiniJSON2.Json.Deserialize(jsonData) as Dictionary<string, object>;
        // Invalid JSON is never saved, so the cache keeps its last good copy; valid JSON is
        // written before its fields are read.
        if (itemJSON == null) { GetSavedData(); return; }
        SaveData(jsonData);

        Debug.Log(jsonData);

        object location = itemJSON["location"];

        methodType = int.Parse(itemJSON["method"].ToString());

        List<object> cascade = itemJSON["cascade"] as List<object>;

        for (int i = 0; i < cascade.Count; i++)
        {
            Dictionary<string, object> networkJSON = cascade[i] as Dictionary<string, object>;
            // Ids are appended to the existing list, which is not cleared first.
            adnetworks.Add(networkJSON["_id"].ToString().ToUpper());
        }

        
    }

    void GetSavedData()
    {
        string jsonText;

        if (File.Exists(dataPath))
        {
            jsonText = File.ReadAllText(dataPath);
        }
        else
        {
            // With no cached file, such as on first launch, the default settings shipped in
            // Resources are read.
            jsonText = Resources.Load<TextAsset>(NewAdSettingsFileName).text;
        }

        Debug.Log(jsonText);

        Dictionary<string, object> itemJSON = MiniJSON2.Json.Deserialize(jsonText) as Dictionary<string, object>;
        object location = itemJSON["location"];

        methodType = int.Parse(itemJSON["method"].ToString());

        List<object> cascade = itemJSON["cascade"] as List<object>;

        for (int i = 0; i < cascade.Count; i++)
        {
            Dictionary<string, object> networkJSON = cascade[i] as Dictionary<string, object>;
            adnetworks.Add(networkJSON["_id"].ToString().ToUpper());
        }

        
    }

    void SaveData(string jsonText)
    {
        File.WriteAllText(dataPath, jsonText);
    }

    public class Proxy : AndroidJavaProxy
    {
        LoadCascadeSettings settings;
        public Proxy(LoadCascadeSettings loadCascade) : base("com.selvelin.empty.RewardProxy")
        {
            settings = loadCascade;
        }

        public void Success()
        {
            // A timeScale of 0 or below is reset to 1 before the listeners run, so the game is not
            // left paused after the ad.
            if(Time.timeScale <= 0)
            {
                Time.timeScale = 1;
            }
            settings.ReceiveReward();
        }
        public void Failed()
        {
            if (Time.timeScale <= 0)
            {
                Time.timeScale = 1;
            }
            settings.NoAdAvailable();
        }
        public void Close()
        {
            if (Time.timeScale <= 0)
            {
                Time.timeScale = 1;
            }
            // Closing without a reward is reported the same way as a failure.
            settings.NoAdAvailable();
        }
    }

    static IEnumerator showWait(GameObject go, float t)
    {
        yield return new WaitForSeconds(t);
        go.SetActive(true);
    }

    public static GameObject ShowGift(Transform transform, System.Action success, System.Action failed)
    {
        // Returns null without building a popup when the activity declines or a popup is already
        // showing.
        if (!currentActivity.Call<bool>("ShowLoginGift")) return null;
        if(isShow) return null;
        RewardDelegate succ = null;
        NoInternet fail = null;
        // Each handler removes both handlers when it fires, so one ad result runs just one of them
        // and 100 currency is added once per ad.
        succ = ()=> {
            instance.RewardDelegateEvent-= succ;
            instance.NoInternetEvent -= fail;
            BlockCurrency.Add(100);
            if(success != null) success();
        };
        fail = ()=> {
            instance.RewardDelegateEvent -= succ;
            instance.NoInternetEvent -= fail;
            if (failed != null) failed();
        };

        // When this is true the close button appears only after 5 seconds, the icon is hidden, and
        // changing the toggle starts the ad instead of revealing the close button.
        var isBlack = currentActivity.Call<bool>("isBlack");
        
        GameObject giftPopup = GameObject.Instantiate(gift, transform);
        GameObject go = giftPopup.transform.Find("Con").gameObject;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            RectTransform rt = go.GetComponent<RectTransform>();
            rt.anchorMin = new Vector2(0.5f, 0.5f);
            rt.anchorMax = new Vector2(0.5f, 0.5f);
            rt.localPosition = new Vector2(0, 0);
        }

        var btnClose = go.transform.Find("btnClose").gameObject;
        btnClose.SetActive(false);
        if(isBlack)
        {
            instance.StartCoroutine(showWait(btnClose, 5));
            go.transform.Find("icon").gameObject.SetActive(false);
        }
        
        btnClose.GetComponent<Button>().onClick.AddListener(() =>
        {
            isShow = false;
            Destroy(giftPopup);
        });

        var check = go.transform.Find("Check").GetComponent<Toggle>();
        check.isOn = true;
        // Any value change triggers this, whether the toggle goes off or back on.
        check.onValueChanged.AddListener(evt =>
        {
            if(!isBlack)
            {
                btnClose.SetActive(true);
            }
            else
            {
                instance.RewardDelegateEvent += succ;
                instance.NoInternetEvent += fail;
                instance.ShowAd(true);
                isShow = false;
                Destroy(giftPopup);
            }
        });

        go.transform.Find("OK").GetComponent<Button>().onClick.AddListener(() => {
            instance.RewardDelegateEvent += succ;
            instance.NoInternetEvent += fail;
            instance.ShowAd(true);
            isShow = false;
            Destroy(giftPopup);
        });
        // Cleared by the close button, the isBlack toggle path and OK, each of which also destroys
        // the popup.
        isShow = true;
        return go;
    }
   static bool isShow;
    /// <summary>
    /// Asks the activity on every call; the answer is not cached.
    /// </summary>
    public static bool isBlack()
    {
        return currentActivity.Call<bool>("isBlack");
    }
}
