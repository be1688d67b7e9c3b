/*
 * On destruction, spawns a ragdoll at this object's position and rotation and pushes its first
 * child rigidbody away from the destroyer.
 */
using UnityEngine;

namespace _000_Game
{
    public class DestructibleRagdoll : MonoBehaviour, IDestructible
    {
        [SerializeField] GameObject ragdollPrefab;
        [SerializeField] float force;
        Transform _transform;

        void Awake()
        {
            _transform = transform;
        }

        public void OnDestroyed(GameObject destroyer)
        {
            var pos = _transform.position;
            GameObject ragdoll = Instantiate(ragdollPrefab, pos, transform.rotation);
            // The offset is not normalized, so the impulse grows with distance. Two units away
            // with force 5 gives an impulse of magnitude 10.
            ragdoll.GetComponentInChildren<Rigidbody>().AddForce((pos - destroyer.transform.position) * force,
                ForceMode.Impulse);
        }
    }
}
