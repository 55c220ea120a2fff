// Stand-in for the engine's Collision (UnityEngine.Collision): what OnCollisionEnter receives about the other collider.
namespace UnityEngine
{
    public class Collision
    {
        private readonly Collider m_Collider;

        // Stand-in constructor for whoever plays the engine's part and sends OnCollisionEnter.
        public Collision(Collider collider)
        {
            m_Collider = collider;
        }

        public Collider collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider.gameObject; } }
    }
}
