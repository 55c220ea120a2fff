/*
 * Holds the iOS store ID in a settings asset that is loaded from Resources on first access to
 * Instance, or created empty when no such asset loads.
 */
using UnityEngine;

public class IOSAppSettings : ScriptableObject
{
    //Settings
    public string iOSStoreID = "Insert number here";

    static IOSAppSettings instance;

    public static IOSAppSettings Instance
    {
        get
        {
            if (instance == null)
            {
                // Only the resource name affects the lookup; GetResourceInstance ignores the path,
                // folder and extension arguments.
                instance = ScriptableObjectModifier.GetResourceInstance<IOSAppSettings>("_FPSProject/Scripts/iOS", "Resources", "iOSAppSettings", "asset");
            }

            return instance;
        }
    }
}
