/*
 * Checks the small helpers directly, without scenes: index wrapping and clamping on arrays and
 * lists, random ranges under a fixed seed, a timer driven by engine time, log formatting, and
 * Finder's lookup of the objects listed on it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The small helpers the screens rest on.
public class HelperTests : EngineTest
{
    [Fact]
    public void IndexUtilityWrapsClampsAndLooksAround()
    {
        int[] items = { 10, 20, 30 };

        // With three items, adding past index 2 wraps to 0 and removing below 0 wraps to 2. Clamp
        // instead pins 3 to 2 and -1 to 0.
        Assert.Equal(0, IndexUtility.Add(2, items));
        Assert.Equal(2, IndexUtility.Remove(0, items));
        Assert.Equal(1, IndexUtility.Add(0, new List<int>(items)));
        Assert.Equal(2, IndexUtility.Clamp(items, 3));
        Assert.Equal(0, IndexUtility.Clamp(items, -1));
        Assert.True(IndexUtility.OutOfBounds(items, 3));
        Assert.False(IndexUtility.Left(items, 0));
        Assert.True(IndexUtility.Right(items, 1));
        Assert.False(IndexUtility.Right(items, 1, 2));
    }

    [Fact]
    public void RangesDrawFromTheirValues()
    {
        // A fixed seed makes the fifty draws repeat from run to run; Assert.InRange counts both
        // ends as inside.
        Random.InitState(7);
        for (int i = 0; i < 50; i++)
        {
            Assert.InRange(new FloatRange(2f, 3f).Get(), 2f, 3f);
            Assert.InRange(new IntRange(1, 4).Get(), 1, 4);
            Assert.Contains(new FloatGroupRange(0.5f, 8f).Get(), new[] { 0.5f, 8f });
        }
        Assert.Equal(0f, new FloatGroupRange().Get());
        Assert.Equal(new FloatGroupRange(1f, 2f), new FloatGroupRange(1f, 2f));
    }

    [Fact]
    public void TimerIsOverOnceItsTimeHasPassed()
    {
        var timer = new Timer(0.5f, 3);
        timer.Set();
        timer.SetFrame();

        Assert.False(timer.Over);
        Assert.False(timer.FrameOver);
        // 0.55 seconds is just past the 0.5-second span; once Over is true, the set flag is
        // expected to be false.
        EngineHost.Run(0.55f);
        Assert.True(timer.Over);
        Assert.False(timer.set);
        Assert.True(timer.FrameOver);
    }

    [Fact]
    public void FormatAndFinderServeTheScreens()
    {
        Assert.Equal("<color=#FF0000><b>hit 3</b></color>", Format.Log("hit {0}", true, Color.red, 3));

        var popup = new GameObject("Popup");
        // The popup is inactive, yet Finder.Get is expected to return its screen because the
        // screen is listed in Finder's item field.
        popup.SetActive(false);
        var screen = popup.AddComponent<UIWeaponUpgradePopup>();
        Finder finder = Create<Finder>("Finder", f => EngineHost.Serialize(f, "item", new List<Object> { screen }));
        Assert.Same(screen, Finder.Get<UIWeaponUpgradePopup>());
        Assert.Null(Finder.Get<UIWeaponUpgradeScreen>());
        Assert.Same(finder, Finder.Instance);
    }
}
