/*
 * Drives the weapon shop screen. Awake loads a shop prefab from an asset bundle, rewrites the
 * labels and reroutes the watch-ad button to open that shop. While enabled, the screen handles
 * button, weapon-selection and upgrade-slot events, and most of them end in UpdateSelectedWeapon,
 * which refreshes the price, slots and sliders. Glock and Crossbow are bought with BlockCurrency.
 * Other weapons and the four bundle offers go through launchController.Buy, which unlocks the item
 * in a success callback. Rewarded ads hook GiveReward into LoadCascadeSettings events, and
 * GiveReward, NoInternetPanel and OnDestroy each remove both handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIWeaponUpgradeScreen : MonoBehaviour, AdStatusCallback
{
    /// <summary>
    /// The amount GiveReward adds, both after an ad and when ads are disabled.
    /// </summary>
    public int RewardedCubes
    {
        get { return rewardedCubes; }
    }

    [SerializeField]
    private int rewardedCubes;
    [SerializeField]
    private Text weaponName;
    [SerializeField]
    private Text UICurrency;
    [SerializeField]
    private Text UIWeaponCost;

    [SerializeField]
    private UIButton closeButton;
    [SerializeField]
    private UIButton freeCubesButton;
    [SerializeField]
    private GameObject freeCubesText;
    [SerializeField]
    private UIButton buyWeaponButton;
    [SerializeField]
    private UIButton magicButton;
    [SerializeField]
    private UIUpgradeSlotManager upgradeSlotManager;
    [SerializeField]
    private WeaponWorldSpacePage page;
    [SerializeField]
    private Animator buyWeaponAnimator;
    [SerializeField]
    private Weapon.Values maxValues;

    [SerializeField]
    private UIUpgradeSlot[] toggleUpgrade;
    [SerializeField]
    private Slider[] statsSlider;
    [SerializeField]
    private Animator currencyAnimator;

    /// <summary>
    /// Found in Awake under UnlockButton; it is shown only for the two weapons priced in cubes.
    /// </summary>
    private GameObject currencyIcon;

    private LaunchController launchController;
    private IronSourceAdManager adManager;
    private UIWeaponUpgradePopup popup;

    /// <summary>
    /// positionCube is the cost label's authored position, and positionRmb is the same point 3
    /// units further left. For example, x = 10 gives x = 7, which is used when the price text
    /// carries a "¥ " prefix.
    /// </summary>
    private Vector3 positionCube, positionRmb;
    /// <summary>
    /// array and array_price are both indexed by (int)weapon id minus 21. An id of 21 reads element
    /// 0 and an id of 26 reads element 5; ids outside 21 to 26 throw IndexOutOfRangeException.
    /// </summary>
    private string[] array;
    private string[] array_price = new string[] { "6", "2", "弩", "格洛克手枪", "15" , "10" };

    /// <summary>
    /// Static, so the bundle is loaded at most once per process and shared by every instance; Unity
    /// refuses a second LoadFromFile of a bundle that is already loaded.
    /// </summary>
    static AssetBundle abShop;
    private GameObject iap_shop;
    private GameObject updateSlots;

    private void Awake()
    {
        Locator.Add(this);
        array = new string[] { "汤姆逊冲锋枪", "特警步枪", "弩", "格洛克手枪", "激光炮", "陆军狙击步枪" };
        launchController = Locator.Get<LaunchController>();
        if(abShop == null)
        {
            abShop = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/shop");
        }
        // The shop prefab becomes a child of this screen; init_iap_shop must follow immediately
        // because it hides the shop and wires its buttons.
        iap_shop = Instantiate(abShop.LoadAsset<GameObject>("IAP_SHOPS"), transform);

        init_iap_shop();

        // transform.Find returns null for a missing path, so any renamed child in these lookups
        // makes the access throw NullReferenceException.
        currencyIcon = transform.Find("BgPanel/BuyArea/UnlockButton/CurrencyIcon").gameObject;
        positionCube = UIWeaponCost.transform.position;
        positionRmb = new Vector3(positionCube.x-3, positionCube.y, positionCube.z);
        updateSlots = transform.Find("BgPanel/UpgradeSlots").gameObject;

        //更新UI
        transform.Find("BgPanel/TitleBar/Weapons/TitleText").GetComponent<Text>().text = "商店";
        transform.Find("BgPanel/WeaponStatus/Damage/DmgText").GetComponent<Text>().text = "伤害";
        transform.Find("BgPanel/WeaponStatus/RateOFire/RateText").GetComponent<Text>().text = "射速";
        transform.Find("BgPanel/WeaponStatus/Range/RangeText").GetComponent<Text>().text = "射程";
        transform.Find("BgPanel/UpgradeSlots/Upgrade1/UpgNameText").GetComponent<Text>().text = "枪管";
        transform.Find("BgPanel/UpgradeSlots/Upgrade1/UpgStateText").GetComponent<Text>().text = "升级";
        transform.Find("BgPanel/UpgradeSlots/Upgrade2/UpgNameText").GetComponent<Text>().text = "倍镜";
        transform.Find("BgPanel/UpgradeSlots/Upgrade2/UpgStateText").GetComponent<Text>().text = "升级";
        transform.Find("BgPanel/UpgradeSlots/Upgrade3/UpgNameText").GetComponent<Text>().text = "枪口";
        transform.Find("BgPanel/UpgradeSlots/Upgrade3/UpgStateText").GetComponent<Text>().text = "升级";
        transform.Find("BgPanel/BuyArea/UnlockButton/UnlockText").GetComponent<Text>().text = "购买武器";
        transform.Find("BgPanel/BuyArea/WatchAdButton/FreeCubesText").GetComponent<Text>().text = "特殊功能大礼包";
        transform.Find("BgPanel/BuyArea/WatchAdButton/WatchVideoText").GetComponent<Text>().text = "观看广告";
        // Zeroing both offsets makes the text rect match its anchors, letting it fill the space of
        // the hidden icon and video text.
        transform.Find("BgPanel/BuyArea/WatchAdButton/FreeCubesText").GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
        transform.Find("BgPanel/BuyArea/WatchAdButton/FreeCubesText").GetComponent<RectTransform>().offsetMin = new Vector2(0,0);
        transform.Find("BgPanel/BuyArea/WatchAdButton/IconImage").gameObject.SetActive(false);
        transform.Find("BgPanel/BuyArea/WatchAdButton/CurrencyIcon").gameObject.SetActive(false);
        transform.Find("BgPanel/BuyArea/WatchAdButton/WatchVideoText").gameObject.SetActive(false);

        var watchAdButton = transform.Find("BgPanel/BuyArea/WatchAdButton").GetComponent<Button>();
        // With the UIButton removed and the runtime listeners cleared, the only click action left
        // is the one added below.
        Destroy(transform.Find("BgPanel/BuyArea/WatchAdButton").gameObject.GetComponent<UIButton>());
        watchAdButton.onClick.RemoveAllListeners();
        // Shows the shop and hides the weapon page and upgrade slots; the shop's close button
        // wired in init_iap_shop reverses this.
        watchAdButton.onClick.AddListener(() =>
        {
            iap_shop.active = true;
            iap_shop.GetComponent<Animator>().Play("RemoveAds");
            page.gameObject.active = false;
            updateSlots.gameObject.active = false;
        });
    }

    /// <summary>
    /// Every handler added here is removed in OnDisable, so enabling the screen repeatedly never
    /// stacks duplicate handlers.
    /// </summary>
    private void OnEnable()
    {
        AnalyticsEnter();

        UpdateBlockCurrencyText();

        buyWeaponButton.up += BuyWeapon;
        page.onWeaponSelected += OnWeaponSelected;

        for (int i = 0; i < toggleUpgrade.Length; i++)
        {
            toggleUpgrade[i].onToggle += ToggleUpgrade;
        }

        closeButton.up += Close;
        freeCubesButton.up += FreeCubesAd;
        magicButton.up += AddCubes;

        // Slider maxima come from maxValues, so the values written by SetSliders share one scale.
        statsSlider[0].maxValue = maxValues.damage;
        statsSlider[1].maxValue = maxValues.fireRate;
        statsSlider[2].maxValue = maxValues.range;

        UpdateFreeCubesButton();
    }

    private void Start()
    {
        // These are resolved in Start, after the first OnEnable, so OpenPopup depends on Start
        // having run.
        adManager = FindObjectOfType<IronSourceAdManager>();
        popup = Finder.Get<UIWeaponUpgradePopup>();
    }

    private void OnDisable()
    {
        for (int i = 0; i < toggleUpgrade.Length; i++)
        {
            toggleUpgrade[i].onToggle -= ToggleUpgrade;
        }

        closeButton.up -= Close;
        freeCubesButton.up -= FreeCubesAd;
        magicButton.up -= AddCubes;
        buyWeaponButton.up -= BuyWeapon;

        page.onWeaponSelected -= OnWeaponSelected;
    }

    /// <summary>
    /// Bound to magicButton: adds a fixed 100 cubes, then refreshes the balance and the selected
    /// weapon.
    /// </summary>
    private void AddCubes()
    {
        BlockCurrency.Add(100);

        UpdateBlockCurrencyText();
        UpdateFreeCubesButton();
        UpdateSelectedWeapon(page.Selected);
    }

    private void RemoveCubes()
    {
        BlockCurrency.Add(100);

        UpdateBlockCurrencyText();
        UpdateFreeCubesButton();
        UpdateSelectedWeapon(page.Selected);
    }

    private void AnalyticsEnter()
    {
        UnityEngine.Analytics.Analytics.CustomEvent("EnterWeaponUpgradeSystem");
    }

    private void AnalyticsBuy()
    {
        UnityEngine.Analytics.Analytics.CustomEvent("BuyWeaponWeaponUpgradeSystem");
    }

    private void AnalyticsUpgrade()
    {
        UnityEngine.Analytics.Analytics.CustomEvent("BuyUpgradeWeaponUpgradeSystem");
    }

    private void AnalyticsFreeCubes()
    {
        UnityEngine.Analytics.Analytics.CustomEvent("WeaponUpgradesFreeCubes");
    }

    private void AnalyticsPlusButton()
    {
        UnityEngine.Analytics.Analytics.CustomEvent("WeaponUpgradesPlusButton");
    }

    public void Close()
    {
        Locator.Get<UIManager>().gameObject.SetActive(true);

        // InternalClose is handed to LoadScene as the callback that re-enables UIMenu.
        UIManager.LoadScene("Menu", InternalClose);
    }
    
    private void InternalClose()
    {
        Locator.Get<UIMenu>().gameObject.SetActive(true);
    }
    
    public void UpdateBlockCurrencyText()
    {
        UICurrency.text = BlockCurrency.Balance.ToString();
    }

    public void UpdateFreeCubesButton()
    {
        var weaponCost = page.Selected.stats.WeaponCost;
        var unlocked = page.Selected.Unlocked;
    }

    private void OnWeaponSelected(UIWeapon selected)
    {
        UpdateSelectedWeapon(selected);
    }
    
    /// <summary>
    /// Central refresh. For each non-null upgrade it finds the slot with the same id, sets the cost
    /// and decides whether the slot is interactable. A locked weapon or missing attachments
    /// disables the slot; an owned attachment enables it; an unowned one is enabled only when
    /// affordable.
    /// </summary>
    public void UpdateSelectedWeapon(UIWeapon selected)
    {
        WeaponStats selectedStats = selected.stats;

        buyWeaponButton.gameObject.SetActive(!selected.Unlocked);

        weaponName.text = array[(int)selected.id - 21];

        for (int i = 0; i < selectedStats.Upgrade.Length; i++)
        {
            WeaponUpgrade u = selectedStats.Upgrade[i];

            if (u != null)
            {
                UIUpgradeSlot toggle = GetToggleButton(u.id);

                if (toggle)
                {
                    toggle.SetCost(u.Cost);
                    ToggleUpdatePrice(u.id, selected.AttachmentManager);

                    WeaponAttachment[] attachments = selected.AttachmentManager.Get(u.id);

                    //万一枪械属性文件里面没有该属性,那么长度就为空,会报错,这里锁住按钮不让点击,可以大幅度减小报错的可能
                    if (attachments == null || attachments.Length == 0 || !selected.Unlocked)
                    {
                        toggle.interactable = false;
                    }
                    else
                    {
                        if (attachments[0].unlocked)
                        {
                            toggle.interactable = true;
                        }
                        else
                        {
                            // Example: a cost of 50 with a balance of 40 disables the slot, while
                            // a balance of 50 enables it and flags playBuyable.
                            toggle.interactable = u.Cost <= BlockCurrency.Balance;

                            if (toggle.interactable)
                            {
                                toggle.playBuyable = true;
                            }
                        }

                        toggle.Set(attachments[0]);
                    }

                    if(toggle.interactable && !toggle.Unlocked)
                    {
                        toggle.FXPlayBuyable();
                    }
                }
            }
        }

        upgradeSlotManager.CheckUnlockedSlots(selected, selected.stats);

        // Cube-priced weapons show WeaponCost next to the cube icon. The rest show a "¥ " price
        // from array_price, with the label shifted to positionRmb.
        if(selectedStats.id == WeaponID.Glock || selectedStats.id == WeaponID.Crossbow)
        {
            currencyIcon.active = true;
            UIWeaponCost.text = selectedStats.WeaponCost.ToString();
            UIWeaponCost.transform.position = positionCube;
        }
        else
        {
            currencyIcon.active = false;
            UIWeaponCost.text = "¥ " + array_price[(int)selected.id - 21];
            UIWeaponCost.transform.position = positionRmb;
        }

        SetSliders(selectedStats);
        UpdateFreeCubesButton();
    }
    
    /// <summary>
    /// Does nothing if the stats are missing or the weapon is already unlocked. Externally paid
    /// weapons are unlocked only in the success callback. Cube weapons open the popup when the
    /// balance is short, and otherwise unlock and deduct immediately.
    /// </summary>
    private void BuyWeapon()
    {
        WeaponStats selectedStats = page.Selected.stats;

        if (selectedStats == null || page.Selected.Unlocked) 
        {
            return;
        }

        if (selectedStats.id != WeaponID.Crossbow && selectedStats.id != WeaponID.Glock)
        {
            Debug.Log("=================");
            LaunchController.PayResult pr = new LaunchController.PayResult
            {
                success_event = () =>
                {
                    BuyWeaponSuccess();
                }
            };
            // The price string is parsed and multiplied by 100; for example, "15" becomes 1500.
            launchController.Buy(int.Parse(array_price[(int)selectedStats.id - 21]) * 100,"解锁" + array[(int)selectedStats.id - 21], pr);
            return;
        }

        if (BlockCurrency.Balance < selectedStats.WeaponCost)
        {
            OpenPopup();
            return;
        }

        // The weapon is unlocked before UpdateSelectedWeapon runs, so that refresh hides the buy
        // button and lets the upgrade slots become interactable.
        page.Selected.Set(true);

        BlockCurrency.Remove(selectedStats.WeaponCost);

        UpdateBlockCurrencyText();
        UpdateSelectedWeapon(page.Selected);

        Data.LastWeapon(selectedStats.weapon.id);

        buyWeaponAnimator.SetTrigger("Play");

        AnalyticsBuy();
    }
    
    /// <summary>
    /// The attachment is set before SetSliders because GetValues reads the AttachmentManager.
    /// Without that order, the sliders would lag one purchase behind.
    /// </summary>
    public void BuyUpgrade(WeaponUpgrade.ID id, WeaponStats stats)
    {
        UIWeapon uiWeapon = page.Selected;

        if (BlockCurrency.Balance < stats.GetUpgrade(id).Cost)
        {
            OpenPopup();
            return;
        }

        uiWeapon.AttachmentManager.SetAttachment(id, true, true);

        SetSliders(stats);

        BlockCurrency.Remove(stats.GetUpgrade(id).Cost);
        UpdateBlockCurrencyText();

        ToggleUpdatePrice(id, uiWeapon.AttachmentManager);
        GetToggleButton(id).FXPlayEquippable();

        UpdateSelectedWeapon(uiWeapon);

        AnalyticsUpgrade();
    }
    
    /// <summary>
    /// Tapping an unowned attachment buys it; tapping an owned one equips or unequips it according
    /// to on.
    /// </summary>
    public void ToggleUpgrade(WeaponUpgrade.ID id, bool on)
    {
        WeaponStats stats = page.Selected.stats;
        UIWeapon uiWeapon = page.Selected;

        if (stats == null || !uiWeapon.Unlocked)
        {
            return;
        }

        WeaponAttachment[] attachments = uiWeapon.AttachmentManager.Get(id);

        if (attachments == null || attachments.Length == 0)
        {
            return;
        }

        if (!attachments[0].unlocked)
        {
            BuyUpgrade(id, stats);
        }
        else
        {
            uiWeapon.SetAttachment(id, true, on);
            UpdateSelectedWeapon(uiWeapon);
        }
    }
    
    private UIUpgradeSlot GetToggleButton(WeaponUpgrade.ID type)
    {
        for (int i = 0; i < toggleUpgrade.Length; i++)
        {
            if (toggleUpgrade[i].id == type)
            {
                return toggleUpgrade[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// Fire rate is drawn inverted as 1 minus the value; for example, 0.25 fills the bar to 0.75.
    /// </summary>
    public void SetSliders(WeaponStats weaponStats)
    {
        Weapon.Values values = weaponStats.GetValues(weaponStats.weapon.values, page.Selected.AttachmentManager);

        statsSlider[0].value = values.damage;
        statsSlider[1].value = 1 - values.fireRate;
        statsSlider[2].value = values.range;
    }

    public void ToggleUpdatePrice(WeaponUpgrade.ID type, WeaponAttachmentManager attachManager)
    {
        WeaponAttachment[] attachments = attachManager.Get(type);

        // True only when attachments exist and the first is not yet owned; otherwise the cost and
        // icon are hidden.
        var haventbuy = attachments != null && attachments.Length != 0 && !attachments[0].unlocked;

        GetToggleButton(type).SetActiveCostAndIcon(haventbuy);
    }

    public void OpenPopup()
    {
        popup.gameObject.SetActive(true);
        popup.cantBuyPanel.SetActive(true);
    }

    private void FreeCubesAd()
    {
        AnalyticsFreeCubes();

        ShowAd();
    }

    private void PlusButtonAd()
    {
        AnalyticsPlusButton();

        ShowAd();
    }

    /// <summary>
    /// With ads disabled, this calls ShowToast on the current Android activity and grants the
    /// reward at once. Otherwise it subscribes both handlers and then requests the ad.
    /// </summary>
    private void ShowAd()
    {

        if (!LaunchController.ADS_ENABLED)
        {
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("ShowToast", "暂无广告,直接发放奖励");
            GiveReward();
            return;
        }


        // These are added on every call and removed in GiveReward or NoInternetPanel, so one ad
        // pays out once and a later ad does not pay twice.
        LoadCascadeSettings.instance.RewardDelegateEvent += GiveReward;
        LoadCascadeSettings.instance.NoInternetEvent += NoInternetPanel;

        LoadCascadeSettings.instance.ShowAd(true);
    }

    /// <summary>
    /// Unsubscribing first keeps a payout to one reward per ad request. The null check covers the
    /// disabled-ads path, which never subscribed.
    /// </summary>
    private void GiveReward()
    {
        if (LoadCascadeSettings.instance != null)
        {
            LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
        }

        BlockCurrency.Add(rewardedCubes);

        UpdateBlockCurrencyText();
        UpdateSelectedWeapon(page.Selected);

        currencyAnimator.SetTrigger("Play");
    }

    private void OnDestroy()
    {
        // Reuses NoInternetPanel to drop both handlers, so LoadCascadeSettings events never reach
        // a destroyed screen.
        NoInternetPanel();
    }

    private void NoInternetPanel()
    {
        if (LoadCascadeSettings.instance != null)
        {
            LoadCascadeSettings.instance.RewardDelegateEvent -= GiveReward;
            LoadCascadeSettings.instance.NoInternetEvent -= NoInternetPanel;
        }
    }
    /// <summary>
    /// Empty AdStatusCallback members; ad rewards in this class arrive through GiveReward instead.
    /// </summary>
    public void onVideoAdWatched(VideoResult result)
    {
    }

    public void onVideoFailed()
    {
    }

    /// <summary>
    /// Success callback for externally paid weapons. No cubes are removed, because payment happened
    /// through launchController.
    /// </summary>
    private void BuyWeaponSuccess()
    {
        WeaponStats selectedStats = page.Selected.stats;

        page.Selected.Set(true);
        UpdateBlockCurrencyText();
        UpdateSelectedWeapon(page.Selected);

        Data.LastWeapon(selectedStats.weapon.id);

        buyWeaponAnimator.SetTrigger("Play");

        AnalyticsBuy();
    }

    /// <summary>
    /// Hides the shop and wires its close button. After a bundle purchase has set needReload, the
    /// button reloads the current level; otherwise it restores the page and slots and hides the
    /// shop.
    /// </summary>
    void init_iap_shop()
    {
        iap_shop.active = false;

        iap_shop.transform.Find("pop_up_bg/save_me_button (1)").GetComponent<Button>().onClick.AddListener(() => {
            if (needReload)
            {
                Application.LoadLevel(Application.loadedLevelName);
                return;
            }
            page.gameObject.active = true;
                updateSlots.gameObject.active = true;
                iap_shop.gameObject.active = false;
        });

        UpdateIapInfo();

    }

    /// <summary>
    /// Set only after offer 2 or the full bundle succeeds, because those unlock every weapon
    /// through BuyAllWeapons.
    /// </summary>
    bool needReload = false;
    /// <summary>
    /// Looks up the offers at paths "offer10" to "offer13". Listeners are cleared first because
    /// success callbacks call this method again. Owned offers are marked; unowned ones show their
    /// price, add it to totalPrice and buy at price times 100.
    /// </summary>
    void UpdateIapInfo()
    {
        int[] private_ary = { 18, 18, 16, 18 };
        string[] name_ary = new string[4] { "血量翻倍礼包", "无限弹药礼包", "枪械大礼包", "关卡解锁礼包" };

        var b_completed = true;
        int totalPrice = 0;
        for (int i = 0; i < 4; i++)
        {
            var offer = iap_shop.transform.Find("pop_up_bg/offers/offer1" + i);
            offer.GetComponent<Button>().onClick.RemoveAllListeners();
            if (launchController.GetABI(i))
            {
                offer.Find("price_tag/price_text").GetComponent<Text>().text = "已解锁";
            }
            else
            {
                b_completed = false;
                // tmp gives each closure its own index. Captured directly, the shared for-loop
                // variable would read 4 and overrun both arrays.
                int tmp = i;
                totalPrice += private_ary[i];
                offer.Find("price_tag/price_text").GetComponent<Text>().text = "￥ " + private_ary[i];
                offer.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    LaunchController.PayResult pr = new LaunchController.PayResult
                    {
                        success_event = () =>
                        {
                            launchController.SaveABI(tmp, true);
                            if (tmp == 2)
                            {
                                BuyAllWeapons();

                                needReload = true;
                            }
                            UpdateIapInfo();
                        }
                    };

                    launchController.Buy(private_ary[tmp] * 100, name_ary[tmp], pr);
                });
            }
        }

        var NoAdsButton = iap_shop.transform.Find("pop_up_bg/save_me_button").GetComponent<Button>();
        // Stays true only when GetABI reports all four offers owned.
        if (b_completed)
        {
            NoAdsButton.GetComponentInChildren<Text>().text = "您已解锁全部功能";
            NoAdsButton.onClick.RemoveAllListeners();
            NoAdsButton.onClick.AddListener(() => launchController.ShowAlert("您已解锁全部游戏功能", new LaunchController.PayResult()));
        }
        else
        {
            NoAdsButton.onClick.RemoveAllListeners();
            // With nothing owned, the total is 18+18+16+18 = 70, the label shows 35 and the Buy
            // amount is 3500. If only offer 2 is owned, the total is 54 and the label shows 27.
            NoAdsButton.GetComponentInChildren<Text>().text = totalPrice / 2 + "元5折解锁完整游戏礼包";
            NoAdsButton.onClick.AddListener(() =>
            {
                LaunchController.PayResult pr = new LaunchController.PayResult
                {
                    success_event = () =>
                    {
                        // The full bundle saves all four flags, unlocks every weapon and sets
                        // needReload before rebuilding the offers.
                        launchController.SaveABI(0, true);
                        launchController.SaveABI(1, true);
                        launchController.SaveABI(2, true);
                        launchController.SaveABI(3, true);

                        BuyAllWeapons();
                        needReload = true;

                        UpdateIapInfo();

                    }
                };

                launchController.Buy(totalPrice/2 * 100, "完整游戏功能大礼包", pr);
            });
        }
    }

    /// <summary>
    /// Calls Set(true) on each entry in page.WeaponUpgrade.
    /// </summary>
    void BuyAllWeapons()
    {
        foreach (var item in page.WeaponUpgrade)
        {
            item.Set(true);
        }
    }
}
