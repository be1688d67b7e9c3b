// Stand-in for Unity's Collision and ContactPoint (UnityEngine): what OnCollision* messages carry; the contact point is
// the middle of the overlap of the two colliders' bounds.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider self, Collider other, bool touching)
        {
            collider = other;
            Rigidbody a = self.attachedRigidbody;
            Rigidbody b = other ? other.attachedRigidbody : null;
            relativeVelocity = (b != null ? b.velocity : Vector3.zero) - (a != null ? a.velocity : Vector3.zero);
            contacts = new ContactPoint[0];
            if (touching)
            {
                Bounds p = self.bounds;
                Bounds q = other.bounds;
                // There is only one contact, the centre of the two bounds' overlap, unlike Unity,
                // which reports where the shapes actually meet.
                contacts = new[] { new ContactPoint { point = (Vector3.Max(p.min, q.min) + Vector3.Min(p.max, q.max)) * 0.5f } };
            }
        }

        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Vector3 relativeVelocity { get; private set; }
        public ContactPoint[] contacts { get; private set; }

        public ContactPoint GetContact(int index)
        {
            return contacts[index];
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }
}
