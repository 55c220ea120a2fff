// Stand-in for the engine's scene management (UnityEngine.SceneManagement) and the obsolete Application level calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_Handle;
        internal string m_Name;
        internal int m_BuildIndex;

        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_Handle == 0 ? -1 : m_BuildIndex; } }
        public int handle { get { return m_Handle; } }
        public bool isLoaded
        {
            get
            {
                int handle = m_Handle;
                return handle != 0 && SceneManager.loaded.Any(s => s.m_Handle == handle);
            }
        }
        public bool IsValid() { return m_Handle != 0; }
        public override string ToString() { return m_Name; }
        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        internal static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<KeyValuePair<int, LoadSceneMode>> queue = new List<KeyValuePair<int, LoadSceneMode>>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static string[] buildScenes = new string[0];
        static Scene active;
        static int nextHandle;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        internal static Scene DontDestroyScene = new Scene { m_Handle = -1, m_Name = "DontDestroyOnLoad", m_BuildIndex = -1 };

        /// <summary>Sets the scene names in build order and makes the first one the loaded, active scene (not an engine API).</summary>
        public static void SetBuildScenes(params string[] names)
        {
            buildScenes = names;
            loaded.Clear();
            active = NewScene(0);
            loaded.Add(active);
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.m_Scene.m_Handle != DontDestroyScene.m_Handle) go.m_Scene = active;
        }

        internal static void Reset()
        {
            loaded.Clear();
            queue.Clear();
            operations.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            SetBuildScenes(buildScenes);
        }

        static Scene NewScene(int index)
        {
            return new Scene { m_Handle = ++nextHandle, m_BuildIndex = index, m_Name = index < buildScenes.Length ? buildScenes[index] : "" };
        }

        public static int sceneCountInBuildSettings { get { return buildScenes.Length; } }
        public static int sceneCount { get { return loaded.Count; } }

        public static Scene GetActiveScene() { return active; }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            active = scene;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            // Only an exact match on the name counts in this stub, while Unity also accepts the
            // scene's path.
            return loaded.FirstOrDefault(s => s.m_Name == name);
        }

        public static Scene GetSceneByBuildIndex(int index)
        {
            return loaded.FirstOrDefault(s => s.m_BuildIndex == index);
        }

        public static Scene GetSceneAt(int index) { return loaded[index]; }

        static int IndexOf(string name)
        {
            int index = Array.IndexOf(buildScenes, name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return index;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(IndexOf(sceneName), mode); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            // An index outside the build list is dropped here with no message, whereas Unity logs
            // an error for it. A name reaches this through IndexOf, which has already logged.
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Length) return;
            queue.Add(new KeyValuePair<int, LoadSceneMode>(sceneBuildIndex, mode));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(IndexOf(sceneName), mode); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Length) return null;
            var op = new AsyncOperation { m_BuildIndex = sceneBuildIndex, m_Mode = mode };
            operations.Add(op);
            return op;
        }

        /// <summary>Runs once a frame: advances async loads and carries out the loads queued since the last frame.</summary>
        internal static void ProcessLoads()
        {
            foreach (AsyncOperation op in operations.ToArray())
            {
                // In this stub, progress grows by a fixed 0.3 each frame and stops at 0.9, while
                // Unity's follows the real loading. From 0 it goes 0.3, 0.6, 0.9, so a load
                // completes on the third ProcessLoads at the earliest, and later if
                // allowSceneActivation is false.
                op.m_Progress = Mathf.Min(0.9f, op.m_Progress + 0.3f);
                if (op.m_Progress >= 0.9f && op.allowSceneActivation)
                {
                    operations.Remove(op);
                    Load(op.m_BuildIndex, op.m_Mode);
                    op.Complete();
                }
            }
            var pending = queue.ToArray();
            queue.Clear();
            foreach (var pair in pending) Load(pair.Key, pair.Value);
        }

        static void Load(int index, LoadSceneMode mode)
        {
            Scene scene = NewScene(index);
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in EngineHost.LiveObjects())
                    if (go.transform.parent == null && go.m_Scene.m_Handle != DontDestroyScene.m_Handle) EngineHost.DestroyNow(go);
                Scene[] old = loaded.ToArray();
                loaded.Clear();
                foreach (Scene s in old) sceneUnloaded?.Invoke(s);
                active = scene;
                Time.LevelLoaded();
            }
            loaded.Add(scene);
            Debug.Log("Scene loaded: " + scene.name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            Scene was = active;
            active = scene;
            EngineHost.SceneContent?.Invoke(scene.name);
            if (mode == LoadSceneMode.Additive) active = was;
            sceneLoaded?.Invoke(scene, mode);
            if (mode == LoadSceneMode.Single) EngineHost.Broadcast("OnLevelWasLoaded", index);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        internal int m_BuildIndex;
        internal LoadSceneMode m_Mode;

        public bool isDone { get; private set; }
        public float progress { get { return isDone ? 1f : m_Progress; } }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// This value is kept but never read. In this stub, async loads advance together and finish
        /// in the order they were started, while Unity uses priority to order them.
        /// </summary>
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }

    public static partial class Application
    {
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }

        [Obsolete("Use SceneManager.GetActiveScene().name")]
        public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }

        [Obsolete("Use SceneManager.GetActiveScene().buildIndex")]
        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
    }
}
