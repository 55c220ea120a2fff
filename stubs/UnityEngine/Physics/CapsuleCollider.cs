// Stand-in for the engine's CapsuleCollider component (UnityEngine.CapsuleCollider): a capsule of a centre, radius, height and axis.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        // The axis of the height: 0 = X, 1 = Y, 2 = Z.
        public int direction { get; set; } = 1;

        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            float across = radius * 2f;
            float along = Mathf.Max(height, across);
            center = this.center;
            size = new Vector3(direction == 0 ? along : across, direction == 1 ? along : across, direction == 2 ? along : across);
        }
    }
}
