// Stand-in for the engine's SkinnedMeshRenderer component (UnityEngine.SkinnedMeshRenderer).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
