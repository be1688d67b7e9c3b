// Stand-in for Unity's colliders (UnityEngine): plain shapes whose world bounds (an axis-aligned box from the
// transform's position and lossy scale) are what the queries and contacts of Physics test.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();

        public Collider()
        {
            all.Add(this);
        }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public Bounds bounds { get { return WorldBounds(); } }

        /// <summary>
        /// A collider counts for queries and contacts only while this is true; an inactive or
        /// disabled one is skipped.
        /// </summary>
        internal bool live { get { return this && enabled && !gameObject.held && gameObject.activeInHierarchy; } }

        internal virtual Bounds WorldBounds()
        {
            return Box(Vector3.one);
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            // Gives the closest point on the axis-aligned bounds, unlike Unity, which uses the
            // collider's own sphere, capsule or box shape.
            return bounds.ClosestPoint(position);
        }

        /// <summary>
        /// World bounds here use position and scale but not rotation, unlike Unity, whose bounds
        /// enclose the rotated shape.
        /// </summary>
        internal Bounds Box(Vector3 size)
        {
            Vector3 s = transform.lossyScale;
            return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), size.z * Mathf.Abs(s.z)));
        }

        internal Bounds Capsule(Vector3 center, float radius, float height)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
            return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, Mathf.Max(height * Mathf.Abs(s.y), 2f * r), 2f * r));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds()
        {
            return Box(size);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Bounds(transform.position, Vector3.one * 2f * r);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Bounds WorldBounds()
        {
            return Capsule(center, radius, height);
        }
    }
}
