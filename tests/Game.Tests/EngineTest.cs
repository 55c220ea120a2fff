using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a new engine, device and save folder, with the game's scene list.</summary>
public abstract class EngineTest : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    readonly StringWriter log = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    protected EngineTest()
    {
        EngineHost.Reset();
        Application.persistentDataPath = dataPath;
        AndroidDevice.Device.Reset();
        SceneManager.SetBuildScenes(Program.Scenes);
        ((List<IPopup>)typeof(BackButton).GetField("popup", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        Console.SetOut(log);
    }

    /// <summary>What the game logged so far.</summary>
    protected string Log { get { return log.ToString(); } }

    protected static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>Loads a scene as the game does and runs the frame that carries it out.</summary>
    protected static void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
        EngineHost.Step();
    }

    protected static T Create<T>(string name, Action<T> serialize = null) where T : Component
    {
        return Program.Create<T>(name, serialize ?? (c => { }));
    }

    protected static T Get<T>(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    public virtual void Dispose()
    {
        Console.SetOut(stdout);
        EngineHost.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
