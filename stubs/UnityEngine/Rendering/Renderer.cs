// Stand-in for the engine's Renderer component (UnityEngine.Renderer): the enabled flag and the materials, copied per renderer on first access as the engine does.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // Reading material gives this renderer's own copy, made from the shared one the first time.
        public Material material
        {
            get { return m_Materials.Length > 0 ? Instance(0) : null; }
            set { SetFirst(value); }
        }

        public Material[] materials
        {
            get
            {
                var result = new Material[m_Materials.Length];
                for (int i = 0; i < m_Materials.Length; i++) result[i] = Instance(i);
                return result;
            }
        }

        private void SetFirst(Material value)
        {
            if (m_Materials.Length == 0) m_Materials = new Material[1];
            m_Materials[0] = value;
        }

        private Material Instance(int i)
        {
            Material shared = m_Materials[i];
            if (shared == null || shared.m_Owner == this) return shared;
            var copy = new Material(shared);
            copy.name = shared.name + " (Instance)";
            copy.m_Owner = this;
            m_Materials[i] = copy;
            return copy;
        }
    }
}
