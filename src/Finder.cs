/*
 * Keeps one scene-wide Finder whose serialized list holds Unity objects, so callers can register
 * objects and fetch one by its exact runtime type. Every static member goes through the current
 * instance, so Awake must have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class Finder : MonoBehaviour
{
    private static Finder instance = null;

    [SerializeField]
    List<UnityEngine.Object> item = new List<Object>();

    public static bool Exists
    {
        get
        {
            return instance != null;
        }
    }

    public static Finder Instance
    {
        get
        {
            return instance;
        }
    }

    public static List<Object> Item
    {
        get
        {
            return instance.item;
        }
    }

    void Awake()
    {
        if (Exists)
        {
            // Destroy receives the old Finder component, not its GameObject, and the newer Finder
            // takes over.
            Destroy(instance);
        }
        instance = this;
    }

    public static void Add<T>(T value) where T : Object
    {
        // Destroyed objects compare equal to null and are pruned. Walking backward keeps each
        // removal from shifting indices not yet visited.
        for (int n = Item.Count - 1; n >= 0; n--)
        {
            if (null == Item[n])
            {
                Remove<Object>(Item[n]);
            }
        }
        // Contains checks by type T, not by identity, so a value is skipped if any entry's runtime
        // type equals T.
        if (Contains(value))
        {
            return;
        }
        Item.Add(value);
    }

    public static void Remove<T>(T value) where T : Object
    {
        Item.Remove(value);
    }

    public static T Get<T>() where T : Object
    {
        for (int n = 0; n < Item.Count; n++)
        {
            // The comparison is exact, so an object of a subclass of T is not returned.
            if (Item[n].GetType() == typeof(T))
            {
                return Item[n] as T;
            }
        }
        return default(T);
    }

    public static void Clear()
    {
        Item.Clear();
    }

    public static bool Contains<T>(T value) where T : Object
    {
        for (int n = 0; n < Item.Count; n++)
        {
            if (Item[n].GetType() == typeof(T))
            {
                return true;
            }
        }
        return false;
    }
}
