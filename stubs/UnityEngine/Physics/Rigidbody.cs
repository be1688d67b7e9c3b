// Stand-in for Unity's Rigidbody (UnityEngine): forces change the velocity (mass 1); each fixed step gravity and drag
// act on it and it moves the transform. No collision response.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();

        public Rigidbody()
        {
            all.Add(this);
        }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            // With no mass, Force and Impulse act as if the mass were 1; in Unity they are divided
            // by the body's mass.
            velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            float distance = Vector3.Distance(transform.position, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            Vector3 direction = (transform.position - explosionPosition + Vector3.up * upwardsModifier).normalized;
            AddForce(direction * explosionForce * (explosionRadius > 0f ? 1f - distance / explosionRadius : 1f), mode);
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            // The position is ignored and no torque results, unlike Unity, which also spins the
            // body.
            AddForce(force, mode);
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        internal void Step(float dt)
        {
            if (isKinematic || gameObject.held || !gameObject.activeInHierarchy)
            {
                return;
            }
            if (useGravity)
            {
                velocity += Physics.gravity * dt;
            }
            velocity *= Mathf.Clamp01(1f - drag * dt);
            transform.position += velocity * dt;
        }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
}
