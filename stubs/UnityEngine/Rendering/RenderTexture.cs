// Stand-in for the engine's RenderTexture (UnityEngine.RenderTexture): a render target of a given size (nothing is drawn).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }
    }
}
