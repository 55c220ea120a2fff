/*
 * Shared helpers of the masked value types; Random draws their secret keys.
 */
public static class DevXUnityTools
{
    public static readonly System.Random Random = new System.Random();
}
