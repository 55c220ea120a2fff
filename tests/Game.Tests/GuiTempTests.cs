/*
 * Drives the legacy GuiTemp menu one screen at a time. Screen builds a screen under a Menus
 * parent, next to a Levels node. Tap feeds one click into a single OnGUI pass, and Levels reads
 * whether that node is shown. Each test loads a level scene first. After its taps it checks the
 * scene the engine ends up on, the saved prefs and the game log, and it ends by expecting no
 * engine exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The legacy on-screen menu. Each screen is drawn by OnGUI, which the engine calls; a tap is a GUI click.
public class GuiTempTests : LevelTest
{
    static GuiTemp Screen(GuiTemp.Level level)
    {
        PlayerPrefs.SetInt("LastPowerUpDay", System.DateTime.Now.DayOfYear);
        var menus = new GameObject("Menus");
        Node(menus.transform, "Levels").SetActive(level != GuiTemp.Level.LevelSelect);
        var go = new GameObject("GuiTemp");
        // The object stays inactive while the level, the click clip and the sixteen 1x1 textures
        // are set, so the component's startup callbacks, which run on activation and the step
        // after it, already see those fields.
        go.SetActive(false);
        go.transform.SetParent(menus.transform);
        go.AddComponent<AudioSource>();
        GuiTemp gui = go.AddComponent<GuiTemp>();
        gui.level = level;
        gui.ButtonClicked = AudioClip.Create("click", 4410, 1, 44100, false);
        gui.imgs = Enumerable.Range(0, 16).Select(i => new Texture2D(1, 1)).ToArray();
        go.SetActive(true);
        EngineHost.Step();
        // A click at (-1,-1) hits no button, so this first draw lays the screen out without
        // pressing anything.
        Tap(gui, -1, -1);
        return gui;
    }

    static void Tap(GuiTemp gui, float x, float y)
    {
        // The click is held only for this one OnGUI call and cleared afterwards, so later draws
        // see no click.
        GUI.pendingClick = new Vector2(x, y);
        gui.SendMessage("OnGUI");
        GUI.pendingClick = null;
    }

    static bool Levels(GuiTemp gui) { return gui.transform.parent.Find("Levels").gameObject.activeSelf; }

    [Fact]
    public void ScoreScreenAwardsTheTimerWeaponAndGoesToTheNextLevel()
    {
        Game();
        RootUi.Build();
        LoadScene("Level1");
        Create<LevelLoader>("LoadingObject");
        PlayerPrefs.SetInt("NextLevel", 4);
        GuiTemp gui = Screen(GuiTemp.Level.Score);
        TimeManager.Instance.m_MinutesToTest = 2;
        TimeManager.Instance.m_SecondsToTest = 10;

        Tap(gui, 300, 750);
        Assert.False(Levels(gui));
        Assert.Equal(1, PlayerPrefs.GetInt("WeaponWon0"));
        // Half a second of engine time lets the pending load finish before the scene is checked;
        // Assert.Single on the log fails if the level was loaded twice.
        EngineHost.Run(0.5f);
        Assert.Equal("Level2", ActiveScene);
        Assert.Single(Log.Split('\n'), l => l == "Scene loaded: Level2");

        // With the loader off, the screen loads the next level itself, once.
        PlayerPrefs.SetInt("UnityPro", 0);
        PlayerPrefs.SetInt("NextLevel", 5);
        Tap(Screen(GuiTemp.Level.Score), 300, 750);
        EngineHost.Run(0.5f);
        Assert.Equal("Level3", ActiveScene);
        Assert.Single(Log.Split('\n'), l => l == "Scene loaded: Level3");
        Assert.Empty(EngineHost.Exceptions);
        Assert.DoesNotContain("no receiver", Log);
    }

    [Fact]
    public void OtherScreensAndTheirButtons()
    {
        Game();
        RootUi.Build();
        LoadScene("Level3");
        PlayerPrefs.SetInt("CurrentLevel", 5);
        GuiTemp gameOver = Screen(GuiTemp.Level.GameOver);
        Tap(gameOver, 300, 750);
        EngineHost.Step();
        // Unity's == is true for a destroyed object, so this checks that the game-over screen
        // removed itself during the step.
        Assert.True(gameOver == null);
        Assert.Equal("Level3", ActiveScene);

        LoadScene("Credits");
        GuiTemp credits = Screen(GuiTemp.Level.Credits);
        Tap(credits, -1, -1);
        Tap(credits, 1200, 900);
        // After the two taps on the credits screen, each ad placement must appear in exactly one
        // log line.
        Assert.Single(Log.Split('\n'), l => l.StartsWith("<color=blue>Ironsource ad placement: DefaultRewardedVideo"));
        Assert.Single(Log.Split('\n'), l => l.StartsWith("<color=blue>Ironsource ad placement: DefaultInterstitial"));
        Assert.Same(credits.ButtonClicked, credits.GetComponent<AudioSource>().clip);
        Tap(credits, 960, 100);
        EngineHost.Step();
        Assert.Equal("Menu", ActiveScene);

        GuiTemp select = Screen(GuiTemp.Level.LevelSelect);
        Tap(select, -1, -1);
        Assert.True(Levels(select));
        Tap(Screen(GuiTemp.Level.Settings), 700, 600);
        EngineHost.Step();
        Assert.Equal("Menu", ActiveScene);
        Assert.Empty(EngineHost.Exceptions);
    }
}
