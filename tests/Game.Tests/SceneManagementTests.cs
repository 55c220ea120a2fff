/*
 * Checks the scene helpers against scenes loaded by name: which kind of scene is active, its level
 * number, build index and scene count, and the menu's index. It also checks that an additive load
 * leaves the active scene and the menu index as they were. Finally it checks that an async load
 * holds at 0.9 progress until activation is allowed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scene helpers over the build list the start program sets.
public class SceneManagementTests : EngineTest
{
    [Fact]
    public void HelpersReadTheActiveScene()
    {
        LoadScene("Level4");

        Assert.True(SceneManagement.IsLevel);
        Assert.False(SceneManagement.IsTutorial);
        // Level4 has level number 4 but build index 6, so LevelIndex and Index are counted
        // differently.
        Assert.Equal(4, SceneManagement.LevelIndex);
        Assert.Equal(6, SceneManagement.Index);
        Assert.Equal(Program.Scenes.Length, SceneManagement.Count);
        // The menu isn't loaded while Level4 is, so its index reads -1.
        Assert.Equal(-1, SceneManagement.MenuIndex);

        LoadScene("Tutorial");
        Assert.True(SceneManagement.IsTutorial);
        Assert.False(SceneManagement.IsLevel);
        Assert.Equal(-1, SceneManagement.LevelIndex);
    }

    [Fact]
    public void MenuIndexIsKnownOnlyWhileTheMenuIsLoaded()
    {
        LoadScene("Menu");
        Assert.Equal(1, SceneManagement.MenuIndex);

        // An additive load adds Credits without making it active, so Menu stays the active scene.
        SceneManagement.Load("Credits", LoadSceneMode.Additive);
        EngineHost.Step();
        Assert.Equal("Menu", ActiveScene);
        Assert.Equal(1, SceneManagement.MenuIndex);
    }

    [Fact]
    public void LoadAsyncReportsProgressAndWaitsForActivation()
    {
        AsyncOperation op = SceneManagement.LoadAsync("LevelSelect");
        op.allowSceneActivation = false;
        EngineHost.Run(1f);

        // Unity holds async progress at 0.9 while allowSceneActivation is false, and the load is
        // not done.
        Assert.Equal(0.9f, op.progress, 3);
        Assert.False(op.isDone);
        Assert.Equal("Logo", ActiveScene);

        op.allowSceneActivation = true;
        // One step after activation is allowed finishes the load and switches the active scene.
        EngineHost.Step();
        Assert.True(op.isDone);
        Assert.Equal("LevelSelect", ActiveScene);
    }
}
