/*
 * Checks what the device's back key does. Popups close from the top one down. With none left on
 * the menu, the app exits. Any other scene goes back to the scene given for it.
 */
using UnityEngine;
using Xunit;

// The device's back key, read by LaunchController.Update each frame.
public class BackButtonTests : EngineTest
{
    static void PressBack()
    {
        // The release comes first and then two frames run, so LaunchController.Update has a frame
        // in which to read it.
        Input.ReleaseKey(KeyCode.Escape);
        EngineHost.Step();
        EngineHost.Step();
    }

    [Fact]
    public void BackClosesOnlyTheTopPopupFirst()
    {
        Program.Start();
        EngineHost.RunUntil(() => ActiveScene == "Menu", 2f);
        UIRemoveAds lower = Create<UIRemoveAds>("Lower");
        // Upper is created last and is the popup the first press must close.
        UIRemoveAds upper = Create<UIRemoveAds>("Upper");

        PressBack();
        Assert.False(upper.gameObject.activeSelf);
        Assert.True(lower.gameObject.activeSelf);
        PressBack();
        Assert.False(lower.gameObject.activeSelf);
        Assert.Equal("Menu", ActiveScene);
        PressBack();
        Assert.Contains("Device: exitFromUnity", Log);
    }

    [Theory]
    [InlineData("Level3", "LevelSelect")]
    [InlineData("LevelSelect", "Menu")]
    [InlineData("Tutorial", "Menu")]
    public void BackLeavesTheSceneByItsName(string from, string to)
    {
        Program.Start();
        LoadScene(from);

        PressBack();

        Assert.Equal(to, ActiveScene);
    }
}
