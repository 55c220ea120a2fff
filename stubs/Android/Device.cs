// Stand-in for the Android device side reached through the Java bridge: one object per Java class, answering by method name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace AndroidDevice
{
    /// <summary>Routes bridge calls to the stand-in object of each Java class (not an engine API).</summary>
    public static class Device
    {
        static readonly Dictionary<string, object> classes = new Dictionary<string, object>();

        internal static object Static(string className, string field)
        {
            object statics = Instance(className);
            if (field == null) return statics;
            PropertyInfo p = statics.GetType().GetProperty(field);
            if (p == null) throw new MissingFieldException(className, field);
            return p.GetValue(statics);
        }

        /// <summary>The stand-in object of a Java class, made on first use.</summary>
        public static object Instance(string className)
        {
            if (!classes.TryGetValue(className, out object o))
            {
                switch (className)
                {
                    case "com.unity3d.player.UnityPlayer": o = new UnityPlayer(); break;
                    case "com.example.hunter2transition.TransitionProvider":
                    case "com.renvonix.transition.TransitionProvider": o = new TransitionProvider(); break;
                    default: throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
                }
                classes[className] = o;
            }
            return o;
        }

        /// <summary>Forgets every stand-in's state (a new device).</summary>
        public static void Reset() { classes.Clear(); }

        internal static object Invoke(object target, string methodName, object[] args)
        {
            MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new MissingMethodException(target.GetType().Name, methodName);
            return m.Invoke(target, args);
        }

        internal static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
            return (T)value;
        }

        internal static void Answer(AndroidJavaProxy proxy, string method, params object[] args)
        {
            if (proxy != null) proxy.Invoke(method, args);
        }
    }

    /// <summary>The game's activity: toasts, billing, confirmation dialogs, rewarded video, gifts and level hooks.</summary>
    public class UnityPlayer
    {
        AndroidJavaProxy rewardListener;

        public UnityPlayer currentActivity { get { return this; } }

        public void exitFromUnity() { Debug.Log("Device: exitFromUnity"); }
        public void ShowToast(string text) { Debug.Log("Device toast: " + text); }

        /// <summary>Billing: no purchase can be made here, so every order answers failed.</summary>
        public void BuyProduct(int fen, string product, AndroidJavaProxy result)
        {
            Debug.Log("Device: BuyProduct " + product + " (" + fen + ") -> failed");
            Device.Answer(result, "failed", "billing unavailable");
        }

        /// <summary>A confirmation dialog: the player confirms.</summary>
        public void ShowAlert(string message, AndroidJavaProxy result)
        {
            Debug.Log("Device alert: " + message + " -> confirmed");
            Device.Answer(result, "success");
        }

        public void SetReardListener(AndroidJavaProxy listener) { rewardListener = listener; }

        /// <summary>Stand-in hook, not a device call: whether a video is there to show (a run or test may take it away).</summary>
        public bool HasVideo = true;

        /// <summary>Plays the rewarded video and reports it watched to the listener; with no video, reports it failed.</summary>
        public void ShowVideo()
        {
            Debug.Log("Device: rewarded video " + (HasVideo ? "played" : "unavailable"));
            Device.Answer(rewardListener, HasVideo ? "Success" : "Failed");
        }

        /// <summary>Whether today's login gift is offered, and whether the device is on the list that gets no ads (set by a run or test).</summary>
        public bool LoginGift { get; set; } = true;
        public bool Black { get; set; }

        public bool ShowLoginGift() { return LoginGift; }
        public bool isBlack() { return Black; }
        public void OnGamePause() { Debug.Log("Device: OnGamePause"); }
        public void OnLevelFailed() { Debug.Log("Device: OnLevelFailed"); }
        public void OnLevelComplete() { Debug.Log("Device: OnLevelComplete"); }
    }

    /// <summary>The cross-app save provider: keeps each game's record in memory.</summary>
    public class TransitionProvider
    {
        sealed class Record
        {
            public bool finished;
            public string[] rewards;
        }

        readonly Dictionary<string, Record> games = new Dictionary<string, Record>();

        public TransitionProvider instance() { return this; }
        public void setContext(object context) { }

        public bool InsertGame(string appId)
        {
            if (!games.ContainsKey(appId)) games[appId] = new Record();
            return true;
        }

        public bool Level6Finished(string appId) { return Finish(appId, null); }
        public bool FinishGame(string appId, string coins) { return Finish(appId, new[] { coins }); }
        public bool SaveFinishedGame(string appId, string coins, string medals, string chest) { return Finish(appId, new[] { coins, medals, chest }); }

        bool Finish(string appId, string[] rewards)
        {
            if (!games.TryGetValue(appId, out Record r)) return false;
            r.finished = true;
            if (rewards != null) r.rewards = rewards;
            return true;
        }

        public string GetGame(string appId)
        {
            return (games.TryGetValue(appId, out Record r) && r.finished) ? "true" : "false";
        }
    }
}
