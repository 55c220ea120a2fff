// Stand-in for the engine's SpriteRenderer component (UnityEngine.SpriteRenderer): the sprite and tint it shows.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
