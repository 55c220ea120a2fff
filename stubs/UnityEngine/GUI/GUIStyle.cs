// Stand-in for the engine's GUI style (UnityEngine.GUIStyle, GUIStyleState): stored settings only.
namespace UnityEngine
{
    [System.Serializable]
    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    [System.Serializable]
    public sealed class GUIStyle
    {
        private GUIStyleState m_Normal = new GUIStyleState();
        private Font m_Font;
        private int m_FontSize;
        private FontStyle m_FontStyle;
        private bool m_WordWrap;

        /// <summary>
        /// No setter here, unlike the engine's GUIStyle.normal; only the existing state's fields
        /// can be changed.
        /// </summary>
        public GUIStyleState normal
        {
            get { return m_Normal; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }

        public bool wordWrap
        {
            get { return m_WordWrap; }
            set { m_WordWrap = value; }
        }
    }
}
