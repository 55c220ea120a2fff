/*
 * Maps the selected studio value to its display name and contact addresses. Each property switches
 * on the enum and falls back to the same strings for any value it does not list.
 */
using UnityEngine;

public class StudioSettings : ScriptableObject
{
    public enum Studio
    {
        A_GarrezaCanadaStudio,
    }

    private static StudioSettings instance;

    /// <summary>
    /// Chosen in the asset; Name, Email and ContactEmail all derive their result from this value.
    /// </summary>
    public Studio studio;
    public string Name
    {
        get
        {
            switch (studio)
            {
                case Studio.A_GarrezaCanadaStudio:
                    {
                        return "Garreza Canada Studio";
                    }

                // Reached for any value not listed above, such as an integer cast to the enum, and
                // returns the same name.
                default:
                    {
                        return "Garreza Canada Studio";
                    }
            }
        }
    }

    public string Email
    {
        get
        {
            switch (studio)
            {
                case Studio.A_GarrezaCanadaStudio:
                    {
                        return "feedback@studio.example";
                    }

                default:
                    {
                        return "feedback@studio.example";
                    }
            }
        }
    }

    public string ContactEmail
    {
        get
        {
            switch (studio)
            {
                case Studio.A_GarrezaCanadaStudio:
                    {
                        return "feedback@studio.example";
                    }

                default:
                    {
                        return "feedback@studio.example";
                    }
            }
        }
    }


    public static StudioSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ScriptableObjectModifier.GetResourceInstance<StudioSettings>("_FPSProject/Scripts", "Resources", "StudioSettings", "asset");
            }
            return instance;
        }
    }
}
