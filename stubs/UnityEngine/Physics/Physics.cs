// Stand-in for Unity's Physics and RaycastHit (UnityEngine): plain geometry. Casts and overlaps test the bounds of the
// live colliders; after each fixed step rigidbodies move and trigger/collision messages are sent for overlapping pairs.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();
        static readonly int[] ignoredLayers = new int[32];
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.afterFixedUpdate += Step;
            EngineLoop.onReset += Clear;
        }

        static void Clear()
        {
            Collider.all.Clear();
            Rigidbody.all.Clear();
            ignoredPairs.Clear();
            System.Array.Clear(ignoredLayers, 0, 32);
            touching.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore)
            {
                ignoredPairs.Add((collider1, collider2));
                ignoredPairs.Add((collider2, collider1));
            }
            else
            {
                ignoredPairs.Remove((collider1, collider2));
                ignoredPairs.Remove((collider2, collider1));
            }
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                ignoredLayers[layer1] |= 1 << layer2;
                ignoredLayers[layer2] |= 1 << layer1;
            }
            else
            {
                ignoredLayers[layer1] &= ~(1 << layer2);
                ignoredLayers[layer2] &= ~(1 << layer1);
            }
        }

        internal static bool Ignored(Collider a, Collider b)
        {
            return ignoredPairs.Contains((a, b)) || (ignoredLayers[a.gameObject.layer] & (1 << b.gameObject.layer)) != 0;
        }

        static List<Collider> Live(int layerMask)
        {
            Collider.all.RemoveAll(c => !c);
            var list = new List<Collider>();
            foreach (Collider c in Collider.all)
            {
                if (c.live && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    list.Add(c);
                }
            }
            return list;
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, Vector3 halfExtents, float maxDistance, int layerMask, bool all)
        {
            direction = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Live(layerMask))
            {
                // Every cast tests the collider's axis-aligned bounds widened by halfExtents, so a
                // sphere or capsule is hit as its box and the normal always lies along a world
                // axis, unlike Unity, which uses the real shapes.
                Bounds b = c.bounds;
                Vector3 lo = b.min - halfExtents;
                Vector3 hi = b.max + halfExtents;
                float near = float.NegativeInfinity;
                float far = float.PositiveInfinity;
                int axis = 0;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Mathf.Abs(direction[i]) < 1e-8f)
                    {
                        miss = origin[i] < lo[i] || origin[i] > hi[i];
                        continue;
                    }
                    float t1 = (lo[i] - origin[i]) / direction[i];
                    float t2 = (hi[i] - origin[i]) / direction[i];
                    if (Mathf.Min(t1, t2) > near)
                    {
                        near = Mathf.Min(t1, t2);
                        axis = i;
                    }
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (miss || near > far || far < 0f || near > maxDistance)
                {
                    continue;
                }
                if (near < 0f)
                {
                    if (all && halfExtents != Vector3.zero)
                    {
                        hits.Add(new RaycastHit { collider = c, normal = -direction });
                    }
                    continue;
                }
                Vector3 normal = Vector3.zero;
                normal[axis] = direction[axis] > 0f ? -1f : 1f;
                hits.Add(new RaycastHit { collider = c, distance = near, normal = normal, point = b.ClosestPoint(origin + direction * near) });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        static int Fill<T>(List<T> found, T[] results)
        {
            int n = Mathf.Min(found.Count, results.Length);
            found.CopyTo(0, results, 0, n);
            return n;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, Vector3.zero, maxDistance, layerMask, false).Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, direction, Vector3.zero, maxDistance, layerMask, false), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Fill(Cast(ray.origin, ray.direction, Vector3.zero, maxDistance, layerMask, true), results);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // The swept shape is a cube with half size radius, not a sphere as in Unity, so hits
            // near box corners come earlier and more often.
            return First(Cast(ray.origin, ray.direction, Vector3.one * radius, maxDistance, layerMask, false), out hitInfo);
        }

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Fill(Cast(origin, direction, Vector3.one * radius, maxDistance, layerMask, true), results);
        }

        /// <summary>
        /// Orientation is ignored and the box stays axis-aligned, unlike Unity, which rotates the
        /// swept box.
        /// </summary>
        public static int BoxCastNonAlloc(Vector3 center, Vector3 halfExtents, Vector3 direction, RaycastHit[] results, Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Fill(Cast(center, direction, halfExtents, maxDistance, layerMask, true), results);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Overlap(position, position, radius, layerMask).ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers)
        {
            return Fill(Overlap(position, position, radius, layerMask), results);
        }

        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask = AllLayers)
        {
            return Overlap(point0, point1, radius, layerMask).ToArray();
        }

        public const int AllLayers = ~0;

        static List<Collider> Overlap(Vector3 point0, Vector3 point1, float radius, int layerMask)
        {
            var found = new List<Collider>();
            foreach (Collider c in Live(layerMask))
            {
                Bounds b = c.bounds;
                if (point0 == point1)
                {
                    if (b.SqrDistance(point0) <= radius * radius)
                    {
                        found.Add(c);
                    }
                    continue;
                }
                // With two different points the segment is tested against the bounds grown by
                // radius on each axis; corners of that grown box count as overlaps, which a true
                // capsule test in Unity would reject.
                float t0 = 0f;
                float t1 = 1f;
                for (int i = 0; i < 3; i++)
                {
                    float lo = b.min[i] - radius;
                    float hi = b.max[i] + radius;
                    float o = point0[i];
                    float d = point1[i] - o;
                    if (Mathf.Abs(d) < 1e-8f)
                    {
                        t1 = o < lo || o > hi ? -1f : t1;
                        continue;
                    }
                    t0 = Mathf.Max(t0, Mathf.Min((lo - o) / d, (hi - o) / d));
                    t1 = Mathf.Min(t1, Mathf.Max((lo - o) / d, (hi - o) / d));
                }
                if (t0 <= t1)
                {
                    found.Add(c);
                }
            }
            return found;
        }

        static void Step()
        {
            // Bodies move before contacts are found, and overlapping colliders are never pushed
            // apart, unlike Unity's solver, which resolves them.
            Rigidbody.all.RemoveAll(r => !r);
            foreach (Rigidbody r in Rigidbody.all.ToArray())
            {
                r.Step(Time.fixedDeltaTime);
            }
            List<Collider> live = Live(AllLayers);
            Bounds[] bounds = live.ConvertAll(c => c.bounds).ToArray();
            Rigidbody[] bodies = live.ConvertAll(c => c.attachedRigidbody).ToArray();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    Rigidbody ra = bodies[i];
                    Rigidbody rb = bodies[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool pairs = trigger ? ra != null || rb != null || a is CharacterController || b is CharacterController : Dynamic(ra) || Dynamic(rb);
                    if (pairs && (ra == null || ra != rb) && bounds[i].Intersects(bounds[j]) && !Ignored(a, b))
                    {
                        now[(a, b)] = trigger;
                    }
                }
            }
            var before = touching;
            touching = now;
            foreach (var pair in now)
            {
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
            }
            foreach (var pair in before)
            {
                if (!now.ContainsKey(pair.Key))
                {
                    Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
                }
            }
        }

        static bool Dynamic(Rigidbody r)
        {
            return r != null && !r.isKinematic;
        }

        static void Send(Collider a, Collider b, bool trigger, string phase)
        {
            Notify(a, b, trigger, phase);
            Notify(b, a, trigger, phase);
        }

        static void Notify(Collider self, Collider other, bool trigger, string phase)
        {
            if (!self || !self.gameObject)
            {
                return;
            }
            object arg = trigger ? (object)other : new Collision(self, other, phase != "Exit");
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Deliver(self.gameObject, message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                Deliver(body.gameObject, message, arg);
            }
        }

        internal static void Deliver(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                MethodInfo method = EngineLoop.FindMethod(c.GetType(), message, 1) ?? EngineLoop.FindMethod(c.GetType(), message, 0);
                if (method != null && !c.destroyed)
                {
                    EngineLoop.Call(c, method, method.GetParameters().Length == 0 ? null : new[] { arg });
                }
            }
        }
    }
}
