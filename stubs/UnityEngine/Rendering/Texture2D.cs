// Stand-in for the engine's Texture2D (UnityEngine.Texture2D): a readable grid of pixels.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private readonly Color[] m_Pixels;

        public Texture2D(int width, int height) : base(width, height)
        {
            m_Pixels = new Color[width * height];
        }

        // Coordinates outside the texture wrap around, as with the engine's default Repeat wrap mode.
        public Color GetPixel(int x, int y)
        {
            return m_Pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            m_Pixels[Index(x, y)] = color;
        }

        private int Index(int x, int y)
        {
            x %= width;
            if (x < 0) x += width;
            y %= height;
            if (y < 0) y += height;
            return y * width + x;
        }
    }
}
