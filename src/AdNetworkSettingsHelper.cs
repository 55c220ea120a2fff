/*
 * Loads a settings ScriptableObject by resource name from any Resources folder, and creates a
 * default in-memory instance when none is found. The path and extension arguments do not affect
 * the lookup.
 */
using UnityEngine;
public static class AdNetworkSettingsHelper {



       public static T GetResourceInstance<T>(string settingsPathExceptFinalFolder, string settingsFinalFolder, string resourceName, string extension) where T : ScriptableObject
        {
            T settings = Resources.Load(resourceName) as T;

            // The fallback is never null, so callers can read its fields directly, but it holds
            // only the field defaults.
            if (settings == null)
            {

       // You can create a temporary ScriptableObject at runtime according to the documentation page, but you cannot save it.

           settings = ScriptableObject.CreateInstance<T>();
          
            }
            return settings;
        }
      
    
}
