// Stand-in for the engine's RaycastHit (UnityEngine.RaycastHit): where a ray met a collider.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public float distance { get { return m_Distance; } }
        public Collider collider { get { return m_Collider; } }
        // The body the collider belongs to: on its object or a parent.
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.GetComponentInParent<Rigidbody>() : null; } }
    }
}
