// Stand-in for the engine's legacy screen text component (UnityEngine.GUIElement, GUIText); nothing is drawn.
namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
    }

    public sealed class GUIText : GUIElement
    {
        private Material m_Material;

        public string text { get; set; } = "";

        // As in the engine, a text with no material of its own gets the font's default text material.
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material(Shader.Find("GUI/Text Shader"));
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }
}
