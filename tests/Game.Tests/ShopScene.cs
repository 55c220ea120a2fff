/*
 * Builds in code the WeaponUpgrade scene's object tree, components and serialized fields, so tests
 * can drive the shop. Register hooks the engine host so that each load of that scene constructs a
 * new instance into Current. The constructor creates three inactive roots and, for each of the six
 * weapons, a prefab, stats, attachments and a carousel entry. It then builds the carousel page,
 * the upgrade screen with its slots and the popup, wiring them through Set. The roots are
 * activated only after a Finder listing screen, popup and page is added, so components wake with
 * their fields already set.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "WeaponUpgrade" scene as its scene file holds it: the shop screen with its upgrade slots, the weapon
/// carousel of the six shop weapons, the not-enough-cubes popup and the Finder the three are found through.
/// </summary>
sealed class ShopScene
{
    /// <summary>
    /// The six shop weapons in carousel order; index i here is Weapons[i] and the stats built for
    /// it.
    /// </summary>
    public static readonly WeaponID[] Ids = { WeaponID.TommyGun, WeaponID.SwatRifle, WeaponID.Crossbow, WeaponID.Glock, WeaponID.LaserCannon, WeaponID.ArmySniper };
    // What Upgrade1..3 hold, as the slots' titles name them (barrel, scope, muzzle).
    static readonly WeaponAttachType[] Types = { WeaponAttachType.Clip, WeaponAttachType.Scope, WeaponAttachType.Muzzle };
    /// <summary>
    /// Each upgrade costs 30 cubes; RewardedCubes is the screen's rewarded-video payout, which
    /// tests compare against the balance.
    /// </summary>
    public const int UpgradeCost = 30, RewardedCubes = 25;

    /// <summary>
    /// Replaced on every load of the scene, so a reload gives tests a new instance.
    /// </summary>
    public static ShopScene Current;

    public UIWeaponUpgradeScreen Screen;
    public WeaponWorldSpacePage Page;
    public UIWeaponUpgradePopup Popup;
    public UISwipe Swipe;
    public readonly UIWeapon[] Weapons = new UIWeapon[6];
    public readonly UIUpgradeSlot[] Slots = new UIUpgradeSlot[3];
    public readonly Slider[] Sliders = new Slider[3];
    public Text Name, Currency, Cost, BuyUpgradeText;
    public UIButton Buy, FreeCubes, Magic, WatchVideo, BuyUpgrade;
    public Animator BuyAnimator, CurrencyAnimator;

    /// <summary>Loading "WeaponUpgrade" creates the scene's objects, as the scene file does.</summary>
    public static void Register()
    {
        // Replaces any earlier SceneContent hook; loading any other scene name creates nothing.
        EngineHost.SceneContent = name => { if (name == "WeaponUpgrade") Current = new ShopScene(); };
    }

    ShopScene()
    {
        var finder = new GameObject("Finder");
        var world = new GameObject("WeaponWorldSpace");
        var canvas = new GameObject("Canvas");
        // All three roots stay inactive while components are added and fields serialized, so no
        // Awake or OnEnable runs on a half-wired object; they are switched on together at the end.
        finder.SetActive(false);
        world.SetActive(false);
        canvas.SetActive(false);
        // One 1x1 sprite serves as both the on and the off image of every slot.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);

        for (int i = 0; i < Ids.Length; i++)
        {
            var prefab = new GameObject("Weapon " + Ids[i]);
            prefab.SetActive(false);
            Weapon weapon = prefab.AddComponent<Weapon>();
            weapon.id = Ids[i];
            // Damage is 10 plus the index, so the TommyGun starts at 10, the Crossbow at 12 and
            // the Glock at 13, values the tests read off the sliders.
            weapon.values = new Weapon.Values { damage = 10 + i, fireRate = 0.5f, range = 40, fov = 60 };
            // As the tests read them, the Glock shows 13 + 5 = 18 damage with Upgrade1, and 40 +
            // 20 = 60 range with Upgrade2, whose fov comes out as 30.
            var upgrades = new[]
            {
                new WeaponUpgrade { id = WeaponUpgrade.ID.Upgrade1, values = new Weapon.Values { damage = 5 } },
                new WeaponUpgrade { id = WeaponUpgrade.ID.Upgrade2, values = new Weapon.Values { range = 20, fov = 30 } },
                new WeaponUpgrade { id = WeaponUpgrade.ID.Upgrade3, values = new Weapon.Values { fireRate = -0.1f } },
            };
            foreach (WeaponUpgrade u in upgrades) Set(u, "cost", UpgradeCost);
            var stats = ScriptableObject.CreateInstance<WeaponStats>();
            // Cost is 40 for the Glock, 5 for the Crossbow and 0 for the others; the tests see the
            // Glock's 40 as a cube price and the TommyGun priced in money.
            Set(stats, "_id", Ids[i], "cost", Ids[i] == WeaponID.Glock ? 40 : Ids[i] == WeaponID.Crossbow ? 5 : 0, "_weapon", weapon, "upgrade", upgrades);

            // Each carousel entry is a child of WeaponWorldSpace with Model, Locked and LockedIcon
            // children; the attachment parts hang under Model.
            Transform w = Node(world.transform, "Weapon" + i).transform;
            UIWeapon ui = Weapons[i] = w.gameObject.AddComponent<UIWeapon>();
            ui.id = Ids[i];
            Add<MeshRenderer>(w, "Model");
            ui.locked = Add<SpriteRenderer>(w, "Locked");
            ui.lockedIcon = Add<SpriteRenderer>(w, "LockedIcon");
            var attachments = new WeaponAttachment[3];
            for (int k = 0; k < 3; k++)
            {
                // Part k sits at Model/<type> and starts hidden; the tests see it shown once its
                // upgrade is bought and switched on.
                GameObject part = Node(w, "Model/" + Types[k]);
                part.SetActive(false);
                // Attachment k belongs to upgrade ID k + 1, so Clip pairs with Upgrade1, Scope
                // with Upgrade2 and Muzzle with Upgrade3.
                Set(attachments[k] = new WeaponAttachment(), "_upgradeID", (WeaponUpgrade.ID)(k + 1), "_type", Types[k], "_gameObject", part);
            }
            var manager = new WeaponAttachmentManager();
            Set(manager, "attachment", attachments);
            // Renderers are gathered including inactive ones, so the hidden attachment parts are
            // in the list too.
            Set(ui, "_stats", stats, "attachmentManager", manager, "renderer", w.GetComponentsInChildren<Renderer>(true));
        }

        Page = world.AddComponent<WeaponWorldSpacePage>();
        Swipe = Add<UISwipe>(canvas.transform, "Swipe");
        Set(Page, "scrollTime", 0.1f, "spacing", new Vector3(2, 0, 1), "swipe", Swipe, "weapon", Weapons,
            "diffuse", new Material((Shader)null) { name = "Diffuse" }, "transparent", new Material((Shader)null) { name = "Transparent" });

        Transform s = Node(canvas.transform, "WeaponUpgradeScreen").transform;
        Screen = s.gameObject.AddComponent<UIWeaponUpgradeScreen>();
        // These Text nodes are created at fixed paths without being passed to Set, so anything
        // that uses them has to find them by path.
        foreach (string path in new[] { "BgPanel/TitleBar/Weapons/TitleText", "BgPanel/WeaponStatus/Damage/DmgText", "BgPanel/WeaponStatus/RateOFire/RateText",
            "BgPanel/WeaponStatus/Range/RangeText", "BgPanel/BuyArea/UnlockButton/UnlockText", "BgPanel/BuyArea/WatchAdButton/FreeCubesText",
            "BgPanel/BuyArea/WatchAdButton/WatchVideoText" })
            Add<Text>(s, path);
        Add<RectTransform>(s, "BgPanel/BuyArea/WatchAdButton/FreeCubesText");
        Node(s, "BgPanel/BuyArea/WatchAdButton/IconImage");
        Node(s, "BgPanel/BuyArea/WatchAdButton/CurrencyIcon");
        Node(s, "BgPanel/BuyArea/UnlockButton/CurrencyIcon");
        // The WatchAdButton carries both a Button, whose click the tests use to open the packs
        // shop, and a UIButton.
        Add<Button>(s, "BgPanel/BuyArea/WatchAdButton");
        Add<UIButton>(s, "BgPanel/BuyArea/WatchAdButton");
        string[] status = { "Damage", "RateOFire", "Range" };
        // Slider k shows, in order, damage, fire rate and range, matching the tests' checks of
        // Sliders.
        for (int k = 0; k < 3; k++) Sliders[k] = Add<Slider>(s, "BgPanel/WeaponStatus/" + status[k] + "/Slider");

        for (int k = 0; k < 3; k++)
        {
            // Slot k is built for upgrade ID k + 1, the same pairing the attachments use.
            Transform t = Node(s, "BgPanel/UpgradeSlots/Upgrade" + (k + 1)).transform;
            t.gameObject.AddComponent<Button>();
            UIUpgradeSlot slot = Slots[k] = t.gameObject.AddComponent<UIUpgradeSlot>();
            var icons = new UIUpgradeSlot.Icon[3];
            // Every slot gets an icon for each of the three attachment types, named Icon plus the
            // type name.
            for (int j = 0; j < 3; j++) icons[j] = new UIUpgradeSlot.Icon { type = (WeaponAttachType)j, gameObject = Node(t, "Icon" + (WeaponAttachType)j) };
            var fx = new UIUpgradeSlot.FX();
            Set(fx, "animatorBuyable", Add<Animator>(t, "FxBuyable"), "animatorEquipped", Add<Animator>(t, "FxEquipped"));
            Set(slot, "_type", (WeaponUpgrade.ID)(k + 1), "icon", icons, "titleLabel", Add<Text>(t, "UpgNameText"), "infoLabel", Add<Text>(t, "UpgStateText"),
                "costLabel", Add<Text>(t, "CostText"), "cubeIcon", Add<Image>(t, "CubeIcon"), "image", Add<Image>(t, "Image"),
                "spriteOn", sprite, "spriteOff", sprite, "fx", fx);
        }
        // The slot manager sits on UpgradeSlots, the parent of the three slot objects, and is
        // given the BuyUpgrade button and its labels.
        var slots = Add<UIUpgradeSlotManager>(s, "BgPanel/UpgradeSlots");
        Set(slots, "slots", Slots, "buyUpgradeButton", BuyUpgrade = Add<UIButton>(s, "BgPanel/BuyUpgrade"), "buyUpgradeButtonText", BuyUpgradeText = Add<Text>(s, "BgPanel/BuyUpgrade/Text"),
            "buyUpgradeButtonCostText", Add<Text>(s, "BgPanel/BuyUpgrade/Cost"), "blockIcon", Add<Image>(s, "BgPanel/BuyUpgrade/Cube"));

        // The same Slots array goes to the slot manager and to the screen's toggleUpgrade, and the
        // same Sliders array the tests read.
        Set(Screen, "rewardedCubes", RewardedCubes, "weaponName", Name = Add<Text>(s, "BgPanel/WeaponName"), "UICurrency", Currency = Add<Text>(s, "BgPanel/Currency"),
            "UIWeaponCost", Cost = Add<Text>(s, "BgPanel/BuyArea/UnlockButton/CostText"), "closeButton", Add<UIButton>(s, "BgPanel/CloseButton"),
            "freeCubesButton", FreeCubes = Add<UIButton>(s, "BgPanel/FreeCubesButton"), "freeCubesText", Node(s, "BgPanel/FreeCubesButton/Text"),
            "buyWeaponButton", Buy = Add<UIButton>(s, "BgPanel/BuyArea/UnlockButton"), "magicButton", Magic = Add<UIButton>(s, "BgPanel/Currency/PlusButton"),
            "upgradeSlotManager", slots, "page", Page, "buyWeaponAnimator", BuyAnimator = Add<Animator>(s, "BgPanel/BuyArea/UnlockFx"),
            "maxValues", new Weapon.Values { damage = 50, fireRate = 1, range = 100 }, "toggleUpgrade", Slots, "statsSlider", Sliders,
            "currencyAnimator", CurrencyAnimator = Add<Animator>(s, "BgPanel/Currency"));

        Transform p = Node(canvas.transform, "UIWeaponUpgradePopup").transform;
        // The popup starts hidden; tapping Buy without enough cubes shows it.
        p.gameObject.SetActive(false);
        Popup = p.gameObject.AddComponent<UIWeaponUpgradePopup>();
        foreach (string path in new[] { "CantBuyPanel/BGImage/Titlebar/TitleText", "CantBuyPanel/BGImage/BodyText", "CantBuyPanel/BGImage/WatchVideosBtn/FreeCubesText",
            "CantBuyPanel/BGImage/WatchVideosBtn/WatchText" })
            Add<Text>(p, path);
        Node(p, "CantBuyPanel/BGImage/WatchVideosBtn/PlayImage");
        Node(p, "CantBuyPanel").SetActive(false);
        Popup.cantBuyPanel = Node(p, "CantBuyPanel");
        Popup.noInternetPanel = Node(p, "NoInternetPanel");
        // The popup shares the screen's currency animator.
        Set(Popup, "closeButton", Add<UIButton>(p, "CantBuyPanel/BGImage/CloseButton"), "wacthVideosButton", WatchVideo = Add<UIButton>(p, "CantBuyPanel/BGImage/WatchVideosBtn"),
            "currencyAnimator", CurrencyAnimator);

        // The Finder is set up before anything is active, so the screen, popup and page can be
        // found through it as soon as they wake.
        Set(finder.AddComponent<Finder>(), "item", new List<Object> { Screen, Popup, Page });
        // The Finder's root is activated first, so it is awake before the carousel and the canvas.
        finder.SetActive(true);
        world.SetActive(true);
        canvas.SetActive(true);
    }

    /// <summary>A tap on one of the screen's buttons: pointer down, then up.</summary>
    public static void Tap(UIButton button)
    {
        // Down then up with no pointer data, the pair a real tap delivers.
        button.OnPointerDown(null);
        button.OnPointerUp(null);
    }

    /// <summary>A child of the packs shop the screen made from the "shop" bundle.</summary>
    public T Shop<T>(string path) where T : Component
    {
        // IAP_SHOPS(Clone) is the name Unity gives an instantiated prefab; if that path is
        // missing, Find returns null and the GetComponent call throws.
        return Screen.transform.Find("IAP_SHOPS(Clone)/pop_up_bg/" + path).GetComponent<T>();
    }

    static GameObject Node(Transform root, string path)
    {
        // Walks the path one name at a time and creates each missing child, so calls that share a
        // prefix reuse the same objects.
        Transform t = root;
        foreach (string part in path.Split('/'))
        {
            Transform child = t.Find(part);
            if (child == null)
            {
                child = new GameObject(part).transform;
                // With worldPositionStays false, the new child keeps its zero local position and
                // sits at its parent's origin.
                child.SetParent(t, false);
            }
            t = child;
        }
        return t.gameObject;
    }

    static T Add<T>(Transform root, string path) where T : Component
    {
        // Adds a new component even when the node already has one of that type.
        return Node(root, path).AddComponent<T>();
    }

    /// <summary>Sets serialized fields, name then value, as the scene file does.</summary>
    static void Set(object target, params object[] fields)
    {
        // Takes names and values in pairs, two entries per field, and hands each pair to the
        // host's serializer.
        for (int i = 0; i < fields.Length; i += 2) EngineHost.Serialize(target, (string)fields[i], fields[i + 1]);
    }
}
