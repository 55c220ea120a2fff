/*
 * Tests two currencies. Gold is picked up in the level and spent at gun stands; it is stored under
 * the "Currency" PlayerPrefs key, and a stand's ownership and label are read again after a reset.
 * When an enemy dies it drops pooled cubes that fly to the player and add to
 * BlockCurrency.Balance, which stops at 9999. Each test builds only the components it needs and
 * drives them with SendMessage and EngineHost steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The world gun stand and gold; the cubes a destroyed enemy drops.
public class CurrencyTests : EngineTest
{
    /// <summary>
    /// 22050 samples at 44100 Hz makes a half-second coin sound. The other two clips last only a
    /// few milliseconds.
    /// </summary>
    static readonly AudioClip Coin = AudioClip.Create("coin", 22050, 1, 44100, false);
    static readonly AudioClip Register = AudioClip.Create("register", 100, 1, 44100, false);
    static readonly AudioClip Fail = AudioClip.Create("fail", 100, 1, 44100, false);

    static BuyGun Stand(string name, int cost)
    {
        return Create<BuyGun>(name, g =>
        {
            g.gameObject.AddComponent<AudioSource>();
            g.gunCost = cost;
            g.CashRegister = Register;
            g.FailSound = Fail;
        });
    }

    static string Label(BuyGun stand)
    {
        // OnGUI is sent so the stand fills in gunInfo, which is then read back.
        stand.gameObject.SendMessage("OnGUI");
        return Get<string>(stand, "gunInfo");
    }

    [Fact]
    public void GunStand_SellsForGoldPickedUpInTheLevel_AndStaysOwned()
    {
        Create<Camera>("Main Camera", c => c.gameObject.tag = "MainCamera");
        BuyGun stand = Stand("Crossbow Stand", 5);
        BuyGun dear = Stand("Rocket Stand", 100);
        _GoldPickup gold = Create<_GoldPickup>("Gold", g =>
        {
            g.gameObject.AddComponent<AudioSource>();
            g.gameObject.AddComponent<MeshRenderer>();
            g.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            g.GoldSound = Coin;
            g.GoldValue = 10;
        });
        Collider player = Create<BoxCollider>("Player", c => c.gameObject.tag = "Player");
        EngineHost.Step();
        Assert.Equal("5", Label(stand));

        // When the player enters the trigger, 10 gold is banked and the pickup is hidden at once.
        // It is destroyed within 0.6 s, just after the 0.5 s coin sound.
        gold.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.Equal(10, PlayerPrefs.GetInt("Currency"));
        Assert.False(gold.GetComponent<Renderer>().enabled);
        EngineHost.Run(0.6f);
        Assert.True(gold == null);

        // Buying the stand that costs 5 leaves 5 gold, plays the register sound and marks the
        // stand Owned. The stand that costs 100 then fails, the gold stays at 5, and its label
        // still shows the price.
        stand.gameObject.SendMessage("OnMouseDown");
        Assert.Equal(5, PlayerPrefs.GetInt("Currency"));
        Assert.Same(Register, stand.GetComponent<AudioSource>().clip);
        Assert.Equal("Owned", Label(stand));
        dear.gameObject.SendMessage("OnMouseDown");
        Assert.Equal(5, PlayerPrefs.GetInt("Currency"));
        Assert.Same(Fail, dear.GetComponent<AudioSource>().clip);
        Assert.Equal("100", Label(dear));

        // After the reset, a new stand with the same name reads Owned, so the purchase is kept.
        EngineHost.Reset();
        Create<Camera>("Main Camera", c => c.gameObject.tag = "MainCamera");
        stand = Stand("Crossbow Stand", 5);
        EngineHost.Step();
        Assert.Equal("Owned", Label(stand));
        Assert.Empty(EngineHost.Exceptions);
    }

    static GameObject Cube(Transform pool)
    {
        var cube = new GameObject("Cube");
        cube.SetActive(false);
        cube.transform.SetParent(pool);
        cube.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        cube.AddComponent<Rigidbody>().mass = 10;
        cube.AddComponent<BoxCollider>();
        cube.AddComponent<CubePickup>();
        return cube;
    }

    static Enemy Soldier(Texture2D skin)
    {
        return Create<Enemy>("Soldier", e => e.gameObject.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material((Shader)null) { mainTexture = skin });
    }

    [Fact]
    public void DestroyedEnemysCubes_TakeItsColours_FlyToThePlayer_AndCountUpTo9999()
    {
        // The balance starts 14 below the cap. The first drop of 10 reaches 9995; the second can
        // add only 4.
        BlockCurrency.Balance = 9985;
        new GameObject("Locator").AddComponent<Locator>();
        // The player's rig is not built here: only where the player stands counts.
        Create<FPSPlayer>("Player", p => { p.enabled = false; p.transform.position = new Vector3(0, 2, 0); });
        CubePickupManager cubes = Create<CubePickupManager>("CubePickupManager", m =>
        {
            m.gameObject.AddComponent<AudioSource>();
            m.poolTransform = new GameObject("Pool").transform;
            for (int i = 0; i < 4; i++) Cube(m.poolTransform);
            // The prefab lets the pool build more cubes than the four made here.
            m.CubePrefab = Cube(null);
        });
        CubesAmountText hud = Create<CubesAmountText>("CubesAmount", c => c.gameObject.AddComponent<Text>());
        CubePickupUI counter = Create<CubePickupUI>("CubePickupUI", u =>
        {
            u.label = u.gameObject.AddComponent<Text>();
            u.panel = u.gameObject.AddComponent<RectTransform>();
        });
        var skin = new Texture2D(64, 64);
        for (int x = 0; x < 64; x++)
            for (int y = 0; y < 64; y++) skin.SetPixel(x, y, y < 32 ? Color.red : Color.blue);
        EngineHost.Step();
        Assert.Equal("x 9985", hud.GetComponent<Text>().text);

        Soldier(skin).Die();
        CubePickup[] flying = cubes.pool.Where(c => c.gameObject.activeSelf).ToArray();
        Assert.Equal(10, flying.Length);
        Assert.All(flying, c => Assert.Contains(c.GetComponent<MeshRenderer>().material.color, new[] { Color.red, Color.blue }));
        Assert.True(EngineHost.RunUntil(() => cubes.pool.All(c => !c.gameObject.activeSelf), 1f));
        Assert.Equal(9995, BlockCurrency.Balance);

        Soldier(skin).Die();
        // The second death reuses the same ten pooled cubes, so the pool count stays at 10.
        Assert.Equal(10, cubes.pool.Count);
        EngineHost.RunUntil(() => cubes.pool.All(c => !c.gameObject.activeSelf), 1f);
        Assert.Equal(9999, BlockCurrency.Balance);
        EngineHost.Step();
        Assert.Equal("x 9999", hud.GetComponent<Text>().text);
        // The HUD text changes on the next frame. The pickup counter's label gets up to 3 s to
        // count up to the same total.
        Assert.True(EngineHost.RunUntil(() => counter.label.text == "x 9999", 3f));
        Assert.Empty(EngineHost.Exceptions);
    }
}
