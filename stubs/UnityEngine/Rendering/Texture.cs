// Stand-in for the engine's Texture base class (UnityEngine.Texture): its size in pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        private readonly int m_Width;
        private readonly int m_Height;

        protected Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }
}
