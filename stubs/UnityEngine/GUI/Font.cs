// Stand-in for the engine's font asset (UnityEngine.Font); nothing is rendered.
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
