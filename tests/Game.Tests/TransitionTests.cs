/*
 * Drives the end-of-game transition in two parts: the menu popup and the reward scene's ether
 * block. The popup appears only after level 6 is finished and stops appearing once its rewards are
 * saved. OpenMenu reloads the menu and rebuilds the popup on every call, so each call reads the
 * save system's current state. The save system is created once and reached through its static
 * instance throughout the test.
 */
using UnityEngine;
using Xunit;

public class TransitionTests : EngineTest
{
    /// <summary>
    /// Reassigned by every OpenMenu call, so the asserts always refer to the latest menu.
    /// </summary>
    GameObject menu, firstCanvas, mainCanvas, music;

    /// <summary>The menu's transition popup: the menu objects it hides and its two canvases and music, all closed.</summary>
    TransitionPopupManager OpenMenu()
    {
        LoadScene("Menu");
        menu = new GameObject("MenuCanvas");
        firstCanvas = new GameObject("FirstTransitionCanvas");
        mainCanvas = new GameObject("MainTransitionCanvas");
        music = new GameObject("Music");
        // Everything but the menu starts hidden, so the asserts can see which objects the popup
        // turns on.
        foreach (GameObject go in new[] { firstCanvas, mainCanvas, music }) go.SetActive(false);
        TransitionPopupManager popup = Create<TransitionPopupManager>("TransitionPopup", c =>
        {
            EngineHost.Serialize(c, "objectsToDisable", new[] { menu });
            EngineHost.Serialize(c, "firstTransitionCanvas", firstCanvas);
            EngineHost.Serialize(c, "mainTransitionCanvas", mainCanvas);
            EngineHost.Serialize(c, "musicPlayerThingy", music);
        });
        // One engine step lets the popup's startup code run before the caller checks the log and
        // the object states.
        EngineHost.Step();
        return popup;
    }

    // The game registers with the provider; once level 6 is finished the menu offers the transition.
    [Fact]
    public void FinishedGameOpensTheTransitionPopupUntilItsRewardsAreSaved()
    {
        Create<TransitionSaveSystem>("TransitionSaveSystem");
        OpenMenu();
        Assert.Contains("JUEGO NO TERMINADO", Log);
        Assert.True(menu.activeSelf);
        Assert.False(firstCanvas.activeSelf);

        TransitionSaveSystem.instance.Level6Finished();
        Assert.DoesNotContain("There was a problem", Log);
        TransitionPopupManager popup = OpenMenu();
        Assert.Contains("JUEGO TERMINADO", Log);
        Assert.False(menu.activeSelf);
        Assert.True(firstCanvas.activeSelf && music.activeSelf);

        popup.ClosePopUp();
        Assert.True(menu.activeSelf);
        Assert.False(firstCanvas.activeSelf || mainCanvas.activeSelf || music.activeSelf);
        Assert.Contains("Analytics.CustomEvent: Transition_PopUp_Closed", Log);

        // Saving the rewards sets the TransitionFinished pref, after which a freshly built menu
        // keeps the popup closed.
        TransitionSaveSystem.instance.SaveFinishedGame(5000, 3, "gold");
        Assert.Equal(1, PlayerPrefs.GetInt("TransitionFinished"));
        OpenMenu();
        Assert.True(menu.activeSelf);
        Assert.False(firstCanvas.activeSelf);

        TransitionSaveSystem.instance.LoadScene();
        // The scene change is only checked after a step has run.
        EngineHost.Step();
        Assert.Equal("Cinematic", ActiveScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The transition's reward scene: the ether block floats, bursts by itself or on a tap, then the rewards open.
    [Fact]
    public void EtherBlockFloatsBurstsAndOpensTheRewards()
    {
        LoadScene("Cinematic");
        GameObject panel = new GameObject("RewardsPanel"), particles = new GameObject("EtherParticles"), parent = new GameObject("Ether");
        panel.SetActive(false);
        particles.SetActive(false);
        TransitionAnimationsManager2 rewards = Create<TransitionAnimationsManager2>("TransitionAnimations", c => EngineHost.Serialize(c, "rewardsPanel", panel));
        EtherBlock block = Create<EtherBlock>("EtherBlock", c =>
        {
            c.transitionAnimations = rewards;
            c.etherParent = parent;
            c.etherParticles = particles;
            c.timeToWaitForRewards = 3f;
            c.maxY = 0.5f;
        });

        // The block rises at about one unit per second, so 0.4 s puts it near y = 0.4.
        EngineHost.Run(0.4f);
        Assert.InRange(block.transform.position.y, 0.35f, 0.45f);
        // After another 0.4 s it has reached maxY 0.5 at about 0.5 s, then fallen for about 0.3 s
        // to roughly 0.2.
        EngineHost.Run(0.4f);
        Assert.InRange(block.transform.position.y, 0.15f, 0.3f);   // turned at maxY
        // At 3.1 s in total the block has burst, with the particles on and the ether parent off,
        // but the rewards panel is still closed.
        EngineHost.Run(2.3f);
        Assert.True(particles.activeSelf);
        Assert.False(parent.activeSelf);
        Assert.False(panel.activeSelf);
        // By 4.6 s in total the rewards panel is open and the block itself is hidden.
        EngineHost.Run(1.5f);
        Assert.True(panel.activeSelf);
        Assert.False(block.gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }
}
