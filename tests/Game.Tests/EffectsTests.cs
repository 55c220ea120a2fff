/*
 * Drives the effect, daily-reward and fader scripts through host frames and checks the transforms,
 * material parameters, timers and callback order that result. Objects are made inactive where a
 * script must get its fields before Awake, or must run OnEnable at a chosen moment. EngineMessage
 * calls by reflection the handlers that only the engine would invoke. The one test that freezes
 * Time.timeScale sets it back to 1.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : EngineTest
{
    /// <summary>A message only the engine sends (a camera's OnRenderImage, OnGUI).</summary>
    static void EngineMessage(Component c, string message, params object[] args)
    {
        // Searches public and non-public instance methods, since such message handlers may be
        // private; an unknown name makes GetMethod return null, and the call then throws.
        c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(c, args);
    }

    /// <summary>
    /// Leaves the object inactive, so a spawner template stays out of play and components added
    /// later get OnEnable only when the test activates them.
    /// </summary>
    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    // The effect scripts run over frames.
    [Fact]
    public void EffectsAnimateScaleSpinFadeAndClearThemselves()
    {
        // At 90 degrees per second, 0.75 s turns it to 67.5 on y.
        Spin spin = Create<Spin>("Spin", c => c.speed = 90f);
        MuzzleFX muzzle = Create<MuzzleFX>("Muzzle");
        // Starting at (1, -1, 1), the scale is expected to read (1.75, -1.75, 1.75) after 0.75 s:
        // each axis grows in magnitude and keeps its sign.
        PingPongScaler pulse = Create<PingPongScaler>("Star", c => c.transform.localScale = new Vector3(1f, -1f, 1f));
        SineScaler sine = Create<SineScaler>("Title", c => { c.gameObject.AddComponent<RectTransform>(); c.rate = 1f; c.midScale = 1f; c.ratio = 2f; });
        var fire = Create<fireParticleFX>("Fire");
        // With two seconds to destroy, it is still active at 1.5 s and inactive by 2 s.
        var explosion = Create<ExplosionDestroy>("Explosion", c => EngineHost.Serialize(c, "secondsToDestroy", 2f));
        GameObject spark = Inactive("Spark"), smoke = Inactive("Smoke");
        Transform at = new GameObject("At").transform;
        at.position = new Vector3(1f, 2f, 3f);
        TwirlEffect twirl = Create<TwirlEffect>("Camera", c => c.angle = 90f);
        VortexEffect vortex = twirl.gameObject.AddComponent<VortexEffect>();
        FPSDisplay fps = Create<FPSDisplay>("LaunchController");
        // Spark spawns at 0.5 s and smoke at 1.2 s, each at `at` and removed 1 s later. So at 0.75
        // s only the spark exists, and at 1.5 s smoke exists while the spark (0.5 + 1) is gone.
        _UIParticleSpawner spawner = Create<_UIParticleSpawner>("Spawner", c =>
        {
            c.particleList = new[] { spark, smoke };
            c.particleSpawnTime = new[] { 0.5f, 1.2f };
            c.particleDestroyTime = new[] { 1f, 1f };
            c.customPositions = new[] { at, at };
        });

        EngineHost.Run(0.75f);
        Assert.Equal(67.5f, spin.transform.eulerAngles.y, 1);
        Assert.InRange(muzzle.transform.localScale.x, 0.5f, 1.5f);
        Assert.InRange(muzzle.transform.localEulerAngles.z, 0f, 45f);
        Assert.Equal(new Vector3(1.75f, -1.75f, 1.75f).ToString(), pulse.transform.localScale.ToString());
        Assert.Equal(Mathf.Pow(2f, Mathf.Sin(Time.time)), sine.transform.localScale.x, 4);
        GameObject sparkClone = spawner.particleInternalList[0];
        Assert.Equal("Spark(Clone)", sparkClone.name);
        Assert.Equal(at.position, sparkClone.transform.position);
        Assert.Null(spawner.particleInternalList[1]);

        EngineHost.Run(0.75f);
        Assert.Equal(1.5f, pulse.transform.localScale.x, 1);    // on its way back from MaxSize
        Assert.False(fire.gameObject.activeSelf);
        Assert.True(explosion.gameObject.activeSelf);
        Assert.Equal("Smoke(Clone)", spawner.particleInternalList[1].name);
        // Uses == because the engine's overloaded equality reports a destroyed object as null even
        // though the reference itself is not.
        Assert.True(sparkClone == null);
        EngineHost.Run(0.5f);
        Assert.False(explosion.gameObject.activeSelf);
        EngineMessage(fps, "OnGUI");
        // The expected text matches frames of 1/60 s.
        Assert.Equal("16.7 ms (60 fps)", Get<string>(fps, "text"));

        var frame = new RenderTexture(8, 8, 0);
        EngineMessage(twirl, "OnRenderImage", frame, frame);
        EngineMessage(vortex, "OnRenderImage", frame, frame);
        // The 90-degree angle reaches the shader in radians; the centre and radius vectors come
        // from the effects themselves, since the test sets neither.
        Assert.Equal(Mathf.PI / 2f, Get<Material>(twirl, "m_Material").GetFloat("_Angle"), 5);
        Assert.Equal(new Vector4(0.5f, 0.5f, 0.3f, 0.3f), Get<Material>(twirl, "m_Material").GetVector("_CenterRadius"));
        Assert.Equal(new Vector4(0.5f, 0.5f, 0.4f, 0.4f), Get<Material>(vortex, "m_Material").GetVector("_CenterRadius"));

        // With time frozen, the muzzle's scale must stay the same over a frame; timeScale is
        // restored because Time is shared.
        Time.timeScale = 0f;
        Vector3 frozen = muzzle.transform.localScale;
        EngineHost.Step();
        Assert.Equal(frozen, muzzle.transform.localScale);
        Time.timeScale = 1f;
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GiftBoxOpensPlaysItsSoundAndClosesTheDailyReward()
    {
        GameObject popUp = new GameObject("DailyRewardPopUp");
        GameObject chest = Inactive("Chest");
        AudioSource sound = chest.AddComponent<AudioSource>();
        sound.clip = AudioClip.Create("Chest", 44100, 1, 44100, false);
        chest.AddComponent<PlayAudio>();
        Animator box = new GameObject("Box").AddComponent<Animator>();
        var counter = Inactive("Cubes").AddComponent<Animation>();
        counter.AddClip(new AnimationClip(1f), "CubesAmount");
        counter.gameObject.AddComponent<CurrencyScaleAnimation>();
        PlayAnimation play = Create<PlayAnimation>("DailyReward", c =>
        {
            EngineHost.Serialize(c, "timeToClose", 2f);
            EngineHost.Serialize(c.gameObject.AddComponent<DailyRewardManager>(), "popUp", popUp);
        });
        EngineHost.Step();

        // Clicking sets GiftOpen, DisableAnimation clears it and EnableBox sets Open; activating
        // the chest and the counter then starts their sound and animation.
        box.gameObject.AddComponent<BoxOpen>().OnMouseDown(box);
        Assert.True(box.GetBool("GiftOpen"));
        play.DisableAnimation(box);
        Assert.False(box.GetBool("GiftOpen"));
        play.EnableBox(box);
        chest.SetActive(true);
        counter.gameObject.SetActive(true);
        Assert.True(box.GetBool("Open"));
        Assert.True(sound.isPlaying);
        Assert.True(counter.IsPlaying("CubesAmount"));

        // The checks at 1.9 s and 2.1 s bracket the timeToClose of 2 s.
        EngineHost.Run(1.9f);
        Assert.True(popUp.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(popUp.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FaderFadesInRunsTheActionsThenFadesOut()
    {
        // The Locator exists first so that the fader can register with it; a second UIFader is
        // gone after one frame.
        new GameObject("Locator").AddComponent<Locator>();
        Image image = null;
        UIFader fader = Create<UIFader>("Fader", c =>
        {
            c.gameObject.AddComponent<GraphicRaycaster>();
            image = c.gameObject.AddComponent<Image>();
            EngineHost.Serialize(c, "speed", 2f);
            EngineHost.Serialize(c, "fadeInColor", Color.black);
            EngineHost.Serialize(c, "fadeOutColor", Color.black);
            EngineHost.Serialize(c, "image", image);
        });
        Assert.Same(fader, Locator.Get<UIFader>());
        UIFader second = Create<UIFader>("Second");
        EngineHost.Step();
        Assert.True(second == null);
        string order = "";

        // At speed 2, alpha is expected near 0.6 at 0.3 s and the in action runs by 0.6 s. By 1.2
        // s the image is clear, the out action has run and the raycaster is disabled.
        fader.Fade(() => order += "in ", () => order += "out");
        fader.FadeIn(() => order += "twice ");   // ignored while a fade-in runs
        EngineHost.Run(0.3f);
        Assert.InRange(image.color.a, 0.5f, 0.7f);
        Assert.Equal("", order);
        EngineHost.Run(0.3f);
        Assert.Equal("in ", order);
        EngineHost.Run(0.6f);
        Assert.Equal(Color.clear, image.color);
        Assert.Equal("in out", order);
        Assert.False(fader.GetComponent<GraphicRaycaster>().enabled);

        fader.Fade(() => order += " again");   // a second fade runs as the first did
        EngineHost.Run(0.3f);
        Assert.InRange(image.color.a, 0.5f, 0.7f);
        EngineHost.Run(0.9f);
        Assert.Equal("in out again", order);
        Assert.Equal(Color.clear, image.color);
        Assert.Empty(EngineHost.Exceptions);
    }
}
