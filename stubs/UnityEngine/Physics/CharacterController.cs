// Stand-in for Unity's CharacterController (UnityEngine): Move moves the transform; a solid collider reaching above the
// capsule's centre that the move walks into stops its horizontal part (no sliding along it); it stands on the top of a
// solid collider found under the capsule (snapping up onto it) and reports the colliders it touches. No other resolution.
using System.Collections.Generic;

namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float skinWidth { get; set; } = 0.08f;
        public bool isGrounded { get; private set; }

        internal override Bounds WorldBounds()
        {
            return Capsule(center, radius, height);
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!live)
            {
                return CollisionFlags.None;
            }
            Bounds from = bounds;
            transform.position += motion;
            var hits = new List<Collider>();
            foreach (Collider c in all.ToArray())
            {
                // A wall: a solid collider, reaching above the capsule's centre, that this move walks into.
                if (Solid(c) && c.bounds.max.y > bounds.center.y && c.bounds.Intersects(bounds) && !c.bounds.Intersects(from))
                {
                    transform.position -= new Vector3(motion.x, 0f, motion.z);
                    hits.Add(c);
                    break;
                }
            }
            isGrounded = false;
            Bounds me = bounds;
            Bounds reach = me;
            reach.Encapsulate(me.min - Vector3.up * (skinWidth + 0.01f));
            float top = float.NegativeInfinity;
            foreach (Collider c in all.ToArray())
            {
                if (!Solid(c) || hits.Contains(c))
                {
                    continue;
                }
                Bounds b = c.bounds;
                if (b.Intersects(reach))
                {
                    hits.Add(c);
                    float y = b.max.y;
                    if (motion.y <= 0f && y <= me.center.y)
                    {
                        top = Mathf.Max(top, y);
                    }
                }
            }
            if (top > float.NegativeInfinity)
            {
                isGrounded = true;
                if (top > me.min.y)
                {
                    transform.position += Vector3.up * (top - me.min.y);
                }
            }
            me = bounds;
            foreach (Collider c in hits)
            {
                Vector3 point = c.bounds.ClosestPoint(me.center);
                Vector3 normal = (me.center - point).normalized;
                var hit = new ControllerColliderHit { collider = c, point = point, normal = normal == Vector3.zero ? Vector3.up : normal, moveDirection = motion.normalized };
                Physics.Deliver(gameObject, "OnControllerColliderHit", hit);
            }
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }

        // A collider this controller collides with: enabled, not a trigger, not its own, not ignored.
        bool Solid(Collider c)
        {
            return c.live && !c.isTrigger && !Own(c) && !Physics.Ignored(this, c);
        }

        bool Own(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (t == transform)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }

    public enum CollisionFlags { None = 0, Below = 4 }
}
