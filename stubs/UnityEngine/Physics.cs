// Stand-in for UnityEngine.Physics and the colliders (Unity engine): Raycast tests the axis-aligned bounds
// of the live, active, enabled colliders (from the transform's position and scale and the collider's own
// center/radius/height); a ray starting inside a collider does not hit it.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        /// <summary>
        /// Unity's direction setter normalizes the vector, but this auto-property stores it as
        /// given, so only the constructor normalizes.
        /// </summary>
        public Vector3 direction { get; set; }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider collider { get; }

        public Vector3 point { get; }

        public float distance { get; }

        /// <summary>
        /// Unity returns the attached Rigidbody's transform when there is one; this stub always
        /// uses the collider's transform.
        /// </summary>
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, -1);

        /// <summary>
        /// layerMask is ignored here, so any live, enabled collider can be hit; Unity tests only
        /// colliders on layers included in the mask.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var found = false;
            foreach (var go in Engine.LiveObjects)
            {
                if (go._destroyed || !go.activeInHierarchy)
                    continue;
                foreach (var component in go._components)
                    if (component is Collider collider && collider.enabled &&
                        collider.IntersectRay(ray, out var distance) && distance <= maxDistance &&
                        (!found || distance < hitInfo.distance))
                    {
                        hitInfo = new RaycastHit(collider, ray.GetPoint(distance), distance);
                        found = true;
                    }
            }
            return found;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalHalfSize => new Vector3(0.5f, 0.5f, 0.5f);

        /// <summary>Slab test against the world-space box; false when the ray starts inside or misses.</summary>
        internal bool IntersectRay(Ray ray, out float distance)
        {
            distance = 0f;
            var scale = transform.lossyScale;
            var center = transform.TransformPoint(LocalCenter);
            var half = Vector3.Scale(LocalHalfSize, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (var axis = 0; axis < 3; axis++)
            {
                var o = Axis(ray.origin, axis) - Axis(center, axis);
                var d = Axis(ray.direction, axis);
                var h = Axis(half, axis);
                if (Math.Abs(d) < 1e-9f)
                {
                    if (Math.Abs(o) > h)
                        return false;
                    continue;
                }
                var t1 = (-h - o) / d;
                var t2 = (h - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0f)
                return false;
            distance = near;
            return true;
        }

        private static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    /// <summary>Upright (along y) capsule.</summary>
    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 _center;
        [SerializeField] private float _radius = 0.5f;
        [SerializeField] private float _height = 2f;
        public Vector3 center { get => _center; set => _center = value; }
        public float radius { get => _radius; set => _radius = value; }
        public float height { get => _height; set => _height = value; }
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalHalfSize => new Vector3(radius, Math.Max(height / 2f, radius), radius);
    }
}
