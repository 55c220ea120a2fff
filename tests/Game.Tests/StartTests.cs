/*
 * Runs the start program end to end and checks the launch controller and service locator it relies
 * on. It covers the logo-to-menu path with its prefs and log lines, and the studio settings loaded
 * from the shipped resource. It also checks that a second launch controller or locator removes
 * itself so the first stays registered.
 */
using UnityEngine;
using Xunit;

public class StartTests : EngineTest
{
    /// <summary>
    /// An empty component whose only use is as a service type to register with the locator.
    /// </summary>
    class Service : MonoBehaviour { }

    // The start program's path from the logo scene to the menu.
    [Fact]
    public void StartShowsTheLogoWritesPrefsAndReachesTheMenu()
    {
        // A zero exit code is expected, and the checks below read the scene, prefs, log and
        // locator state that Main leaves behind.
        Assert.Equal(0, Program.Main());

        Assert.Equal("Menu", ActiveScene);
        Assert.Equal(1, PlayerPrefs.GetInt("UnityPro"));
        Assert.Equal(1, PlayerPrefs.GetInt("MobileDevice"));
        Assert.Contains("Logo: studio " + StudioSettings.Instance.Name + ", sprite True, colour RGBA(0.000, 0.000, 0.000, 1.000)", Log);
        Assert.Contains("Internet: ", Log);
        Assert.NotNull(Locator.Get<LaunchController>());
        Assert.Equal(6, Locator.Get<LaunchController>().levelCount);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void StudioSettingsComeFromTheShippedResource()
    {
        Assert.Equal("Garreza Canada Studio", StudioSettings.Instance.Name);
        Assert.Equal("feedback@studio.example", StudioSettings.Instance.Email);
    }

    [Fact]
    public void ASecondLaunchControllerRemovesItself()
    {
        LaunchController first = Program.Start();
        LaunchController second = Create<LaunchController>("Again");

        // Unity's overloaded == reports a destroyed component as null, which is how the second
        // controller's self-removal shows.
        Assert.True(second == null);
        Assert.Same(first, Locator.Get<LaunchController>());
    }

    // The service locator as the managers use it.
    [Fact]
    public void LocatorFindsServicesByTypeAndDropsDestroyedOnes()
    {
        Create<Locator>("Locator");
        var first = new GameObject("First").AddComponent<Service>();
        var other = new GameObject("Other").AddComponent<Service>();
        Locator.Add(first);
        Locator.Provide(other);

        Assert.True(Locator.Contains<Service>());
        Assert.Same(first, Locator.Get<Service>());
        Assert.Equal(0, Locator.IndexOf<Service>());
        // Provide without the true flag left the first service in place; with it, the type's entry
        // is replaced.
        Locator.Provide(other, true);
        Assert.Same(other, Locator.Get<Service>());

        // Once the registered component is destroyed, lookups for its type report nothing and do
        // not fall back to the earlier service.
        Object.DestroyImmediate(other.gameObject);
        Assert.False(Locator.Contains<Service>());
        Assert.Null(Locator.Get<Service>());
        Assert.Equal(-1, Locator.IndexOf<Service>());
    }

    [Fact]
    public void ASecondLocatorDestroysItself()
    {
        Locator first = Create<Locator>("Locator");
        Locator second = Create<Locator>("Locator2");
        EngineHost.Step();

        Assert.True(second == null);
        Assert.Same(first, Locator.I);
    }
}
