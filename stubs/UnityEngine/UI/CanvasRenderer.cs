// Stand-in for the engine's canvas renderer component (UnityEngine.CanvasRenderer); referenced as a field type only.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
    }
}
