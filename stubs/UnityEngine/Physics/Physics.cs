// Stand-in for the engine's Physics queries (UnityEngine.Physics): rays and lines tested against the world bounds of the enabled colliders.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static readonly bool[,] s_IgnoredLayers = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            s_IgnoredLayers[layer1, layer2] = ignore;
            s_IgnoredLayers[layer2, layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return s_IgnoredLayers[layer1, layer2];
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 line = end - start;
            return Raycast(start, line, out hitInfo, line.magnitude, layerMask);
        }

        // The nearest enabled collider (triggers included, as the engine's default) on an active object of the mask's
        // layers that the ray enters within maxDistance. A collider the ray starts inside is not hit, as in the engine.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            float length = direction.magnitude;
            if (length <= 0f) return false;
            Vector3 dir = direction / length;
            bool found = false;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                Bounds box = collider.bounds;
                if (!Enter(origin, dir, box.min, box.max, out float distance, out Vector3 normal)) continue;
                if (distance > maxDistance || (found && distance >= hitInfo.m_Distance)) continue;
                found = true;
                hitInfo.m_Point = origin + dir * distance;
                hitInfo.m_Normal = normal;
                hitInfo.m_Distance = distance;
                hitInfo.m_Collider = collider;
            }
            return found;
        }

        // Where a ray from outside the box enters it (slab test), and the normal of the face it enters by.
        private static bool Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
        {
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            int axis = -1;
            float side = 0f;
            distance = 0f;
            normal = Vector3.zero;
            for (int a = 0; a < 3; a++)
            {
                if (Math.Abs(d[a]) < 1e-8f)
                {
                    if (o[a] < lo[a] || o[a] > hi[a]) return false;
                    continue;
                }
                float near = ((d[a] > 0f ? lo[a] : hi[a]) - o[a]) / d[a];
                float far = ((d[a] > 0f ? hi[a] : lo[a]) - o[a]) / d[a];
                if (near > enter)
                {
                    enter = near;
                    axis = a;
                    side = d[a] > 0f ? -1f : 1f;
                }
                if (far < exit) exit = far;
                if (enter > exit) return false;
            }
            if (axis < 0 || enter < 0f) return false;
            distance = enter;
            normal = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
            return true;
        }
    }
}
