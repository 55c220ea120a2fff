// Stand-in for the engine's Rigidbody component (UnityEngine.Rigidbody): velocities changed by forces as the engine computes them; each physics step moves the body by its velocity (no gravity or collisions).
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += Change(force, mode);
        }

        // The push changes the velocity as AddForce does; the turn it would give about the centre is not simulated.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
        }

        // The torque is taken in the body's own axes; the body's inertia is taken as its mass.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) angularVelocity += Change(transform.TransformDirection(torque), mode);
        }

        // The physics step: a body that is not kinematic moves by its velocity.
        internal void Move(float dt)
        {
            if (!isKinematic) transform.position += velocity * dt;
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        // Force and torque act over one physics step and are divided by the mass; impulses act at once.
        private Vector3 Change(Vector3 value, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return value * Time.fixedDeltaTime / mass;
                case ForceMode.Acceleration: return value * Time.fixedDeltaTime;
                case ForceMode.Impulse: return value / mass;
                default: return value;
            }
        }
    }
}
