// Stand-in for the engine's font style enum (UnityEngine.FontStyle).
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1
    }
}
