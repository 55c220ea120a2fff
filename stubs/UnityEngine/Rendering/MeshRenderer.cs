// Stand-in for the engine's MeshRenderer component (UnityEngine.MeshRenderer).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
