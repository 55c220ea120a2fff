/*
 * Registry of MonoBehaviour services held by a persistent singleton, so scripts can register
 * themselves and find each other by exact runtime type. The static members reach the list through
 * the singleton instance I, so the Locator's Awake must have run before they are used. Provide
 * refuses a second service of the same type unless overwrite replaces it, while Add appends with
 * no type check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Locator : SingletonBehaviour<Locator>
{
    static int Count
    {
        get
        {
            return I.service.Count;
        }
    }

    static List<MonoBehaviour> Service
    {
        get
        {
            return I.service;
        }
    }

    [SerializeField]
    [ReadOnly]
    List<MonoBehaviour> service = new List<MonoBehaviour>();

    void Awake()
    {
        // A second Locator destroys its whole GameObject, so only the first keeps its list across
        // scene loads.
        if (Exists)
        {
            Destroy(gameObject);
            return;
        }
        SetInstance();
        DontDestroyOnLoad(gameObject);
    }

    public static void Provide<T>(T service, bool overwrite = false) where T : MonoBehaviour
    {
        if (overwrite)
        {
            Overwrite(service);
            return;
        }
        // Rejects both the same object and any other object of exactly type T, keeping at most one
        // per type through this path.
        if ((!Service.Contains(service)) && (!ContainsTypeOf<T>()))
        {
            Service.Add(service);
        }
    }

    static private void Overwrite<T>(T service) where T : MonoBehaviour
    {
        if (!ContainsTypeOf<T>())
        {
            Service.Add(service);
            return;
        }
        int index = IndexOf<T>();
        if (index == -1)
        {
            return;
        }
        // The first entry of exactly type T is replaced in place, so its position in the list is
        // kept.
        Service[index] = service;
    }

    public static bool ContainsTypeOf<T>() where T : MonoBehaviour
    {
        if (null == Service)
        {
            return false;
        }
        foreach (MonoBehaviour i in Service)
        {
            if (i.GetType() == typeof(T))
            {
                return true;
            }
        }
        return false;
    }

    public static void Add<T>(T value, bool overwrite = false) where T : MonoBehaviour
    {
        // Destroyed entries are pruned before the new one is appended. overwrite is not read, so
        // several entries of one type can build up, and Get then returns the earliest.
        for (int n = 0; n < Count; n++)
        {
            if (null == Service[n])
            {
                Service.RemoveAt(n);
            }
        }
        Service.Add(value);
    }

    public static bool Contains<T>() where T : MonoBehaviour
    {
        if (null == Service)
        {
            return false;
        }
        T service;
        for (int n = 0; n < Service.Count; n++)
        {
            // The as cast together with Unity's null check skips destroyed entries and other
            // types. The exact-type comparison then excludes subclasses of T.
            service = Service[n] as T;
            if (!service)
            {
                continue;
            }
            if (service.GetType() == typeof(T))
            {
                return true;
            }
        }
        return false;
    }

    public static int IndexOf<T>() where T : MonoBehaviour
    {
        if (null == Service)
        {
            return -1;
        }
        T service;
        for (int n = 0; n < Service.Count; n++)
        {
            service = Service[n] as T;
            if (!service)
            {
                continue;
            }
            if (service.GetType() == typeof(T))
            {
                return n;
            }
        }
        return -1;
    }

    public static T Get<T>() where T : MonoBehaviour
    {
        if (null == Service)
        {
            return default(T);
        }
        T service;
        for (int n = 0; n < Count; n++)
        {
            service = Service[n] as T;
            if (!service)
            {
                continue;
            }
            if (service.GetType() == typeof(T))
            {
                return service;
            }
        }
        // Returns null when no live entry of exactly type T is registered, and callers such as
        // RewardAmmo check for that.
        return default(T);
    }

    public static void PrintAllServices(UnityEngine.Object requestedby)
    {
        if (null == Service)
        {
            Debug.Log("<color=cyan>I.PrintAllServices().services: EMPTY</color>\n", requestedby);
            return;
        }
        Debug.LogFormat(requestedby, "<color=cyan>I.PrintAllServices().requestedBy: {0}</color>\n", requestedby);
        for (int a = 0; a < Service.Count; a++)
        {
            // Each entry is passed as the log context, so selecting a console line highlights that
            // object.
            Debug.LogFormat(Service[a], "<color=blue>I.PrintAllServices().services: {0}</color>\n", Service[a]);
        }
    }
}
