using System;
using System.Collections;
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
        ResetStatics();
        // The social platforms keep their players and scores in memory: a new run starts without them.
        Social.Active = null;
        typeof(GooglePlayGames.PlayGamesPlatform).GetField("s_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Console.SetOut(log);
    }

    static Dictionary<FieldInfo, object> initialStatics;

    /// <summary>The game's static fields go back to their values at the start of the program, as in a new run.</summary>
    static void ResetStatics()
    {
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(LaunchController).Assembly.GetTypes())
                if (!t.ContainsGenericParameters)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = Copy(f.GetValue(null));
        }
        foreach (var pair in initialStatics) pair.Key.SetValue(null, Copy(pair.Value));
    }

    static object Copy(object value)
    {
        return value is IList list && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType(), list) : value;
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
