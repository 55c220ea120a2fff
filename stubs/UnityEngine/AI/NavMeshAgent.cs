// Stand-in for the engine's NavMeshAgent component (UnityEngine.AI.NavMeshAgent): goes straight to its destination at its speed (no navigation mesh).
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private bool m_HasPath;
        private Vector3 m_Velocity;
        private float m_BaseOffset;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public Vector3 velocity { get { return m_Velocity; } }

        // The agent's point on the ground: its transform stands baseOffset above it.
        private Vector3 groundPosition { get { return transform.position - new Vector3(0f, m_BaseOffset, 0f); } }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : groundPosition; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(groundPosition, m_Destination) : 0f; }
        }

        // Raising or lowering the offset moves the transform with it.
        public float baseOffset
        {
            get { return m_BaseOffset; }
            set
            {
                transform.position += new Vector3(0f, value - m_BaseOffset, 0f);
                m_BaseOffset = value;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void Stop()
        {
            isStopped = true;
        }

        public void Resume()
        {
            isStopped = false;
        }

        // Each frame: a step of speed * deltaTime toward the destination, turning toward it at angularSpeed degrees a second,
        // until it is within stoppingDistance.
        private void Update()
        {
            m_Velocity = Vector3.zero;
            if (!m_HasPath || isStopped || Time.deltaTime <= 0f) return;
            Vector3 ground = groundPosition;
            Vector3 toTarget = m_Destination - ground;
            float distance = toTarget.magnitude;
            if (distance <= stoppingDistance || distance <= 0f) return;
            Vector3 direction = toTarget / distance;
            float step = Mathf.Min(speed * Time.deltaTime, distance);
            transform.position = ground + direction * step + new Vector3(0f, m_BaseOffset, 0f);
            m_Velocity = direction * (step / Time.deltaTime);
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (flat.sqrMagnitude > 1e-6f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
            }
        }

        private void OnDisable()
        {
            m_HasPath = false;
            m_Velocity = Vector3.zero;
        }
    }
}
