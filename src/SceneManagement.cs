using System.Linq;
using System;

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Helpers around the Active Scene and scene loading.
/// </summary>
public static class SceneManagement
{

    #region Current Accessors
    /// <summary>
    /// Returns index of the Active Scene
    /// </summary>
    public static int Index
    {
        get { return Active.buildIndex; }
    }

    /// <summary>
    /// Returns the level number read from the Active Scene name, or -1 if it is not a level
    /// </summary>
    public static int LevelIndex
    {
        get
        {
            if (!IsLevel)
                return -1;
            else
                return System.Int32.Parse(Name[5].ToString());
        }
    }

    /// <summary>
    /// Returns the number of scenes added in Build Settings
    /// </summary>
    public static int SceneCountInBuildSettings
    {
        get
        {
            return SceneManager.sceneCountInBuildSettings;
        }
    }

    /// <summary>
    /// Returns index of the Menu Scene
    /// </summary>
    public static int MenuIndex
    {
        get { return SceneManager.GetSceneByName("Menu").buildIndex; }
    }

    /// <summary>
    /// Returns the total number of scenes in the game
    /// </summary>
    public static int Count
    {
        get { return SceneManager.sceneCountInBuildSettings; }
    }

    /// <summary>
    /// Returns true if name has 5 char followed by a number
    /// </summary>
    public static bool IsLevel
    {
        get
        {
            if (Name.Length < 6)
                return false;
            return char.IsNumber(Name[5]);
        }
    }

    /// <summary>
    /// Returns true if the Active Scene is the tutorial
    /// </summary>
    public static bool IsTutorial
    {
        get { return "Tutorial" == Name; }
    }

    /// <summary>
    /// Returns Name of the Active Scene
    /// </summary>
    public static string Name
    {
        get { return Active.name; }
    }
    #endregion

    /// <summary>
    /// Returns the Active Scene structure
    /// </summary>
    public static Scene Active
    {
        get { return SceneManager.GetActiveScene(); }
    }

    /// <summary>
    /// Loads a scene by buildIndex.
    /// </summary>
    public static void Load(int sceneBuildIndex)
    {
        SceneManager.LoadScene(sceneBuildIndex);
    }

    /// <summary>
    /// Loads a scene by its name.
    /// </summary>
    public static void Load(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Loads a scene by buildIndex with an additive option. Useful for UI
    /// </summary>
    public static void Load(int sceneBuildIndex, LoadSceneMode mode)
    {
        SceneManager.LoadScene(sceneBuildIndex, mode);
    }

    /// <summary>
    ///  Loads a scene by its name with an additive option. Useful for UI
    /// </summary>
    public static void Load(string sceneName, LoadSceneMode mode)
    {
        SceneManager.LoadScene(sceneName, mode);
    }

    /// <summary>
    /// Loads a scene asynchronously by buildIndex.
    /// </summary>
    public static AsyncOperation LoadAsync(int sceneBuildIndex)
    {
        return SceneManager.LoadSceneAsync(sceneBuildIndex);
    }

    /// <summary>
    /// Loads a scene asynchronously by its name.
    /// </summary>
    public static AsyncOperation LoadAsync(string sceneName)
    {
        return SceneManager.LoadSceneAsync(sceneName);
    }

    /// <summary>
    /// Loads a scene asynchronously by buildIndex with an additive option. Useful for UI
    /// </summary>
    public static AsyncOperation LoadAsync(int sceneBuildIndex, LoadSceneMode mode)
    {
        return SceneManager.LoadSceneAsync(sceneBuildIndex, mode);
    }

    /// <summary>
    ///  Loads a scene asynchronously by its name with an additive option. Useful for UI
    /// </summary>
    public static AsyncOperation LoadAsync(string sceneName, LoadSceneMode mode)
    {
        return SceneManager.LoadSceneAsync(sceneName, mode);
    }
}
