// Stand-in for the engine's Material asset (UnityEngine.Material): shader, main colour, main texture and named shader values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // The renderer that made this copy through Renderer.material (the engine tracks the same).
        internal Renderer m_Owner;

        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float value) ? value : 0f; }

        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }

        public Vector4 GetVector(string name) { return m_Vectors.TryGetValue(name, out Vector4 value) ? value : new Vector4(0f, 0f, 0f, 0f); }
    }
}
