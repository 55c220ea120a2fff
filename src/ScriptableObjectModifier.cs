/*
 * Loads a ScriptableObject of type T from Resources by name, or creates a fresh in-memory instance
 * when nothing loads or the asset has a different type.
 */
using UnityEngine;

public static class ScriptableObjectModifier
{
    public static T GetResourceInstance<T>(string settingsPathExceptFinalFolder, string settingsFinalFolder, string resourceName, string extension) where T : ScriptableObject
    {
        // The "as T" cast yields null for a resource of another type, which falls through to
        // CreateInstance.
        T loaded = Resources.Load(resourceName) as T;

        if (loaded == null)
        {
            loaded = ScriptableObject.CreateInstance<T>();
        }

        return loaded;
    }
}
