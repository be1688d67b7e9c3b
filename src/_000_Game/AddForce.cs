/*
 * Pushes a Rigidbody with a force (an impulse by default) along a direction picked by the entry
 * point in use: its own forward on enable, a mirrored incoming direction, the negated hit normal,
 * a random direction, or toward the player. Every entry point ends in ApplyForce, which stops
 * current motion, shapes the direction with the inspector offset and per-axis scale, turns gravity
 * on and adds the force.
 */
using UnityEngine;

namespace _000_Game
{
    public class AddForce : MonoBehaviour, IPushable, IAttackables
    {
        [SerializeField] private bool forceOnEnable;
        [SerializeField] private Vector3 forceDirectionMultiplier = new Vector3(1f, 1f, 1f);
        [SerializeField] private Vector3 forceDirectionAdditive;
        [SerializeField] private bool fixedYForce;
        [SerializeField] private ForceMode forceMode = ForceMode.Impulse;
		
        private Rigidbody _rigidbody;
        
        private Transform _transform;

        /// <summary>
        /// Fills the cached Transform and Rigidbody only while unset, so ApplyForce can call it
        /// even before OnEnable has run.
        /// </summary>
        private void DirtyComponents()
        {
            if(_transform == null) _transform = transform;
            if(_rigidbody == null) _rigidbody = GetComponent<Rigidbody>();
        }

        private void OnEnable()
        {
            DirtyComponents();
			
            if (forceOnEnable) ApplyForce(_transform.forward);
        }

        public void AddForceReflection(Vector3 velocity, Vector3 hit)
        {
            // Mirrors velocity about the plane with normal hit: velocity (1,-1,0) off normal
            // (0,1,0) becomes (1,1,0).
            var dir = Vector3.Reflect(velocity, hit);
            ApplyForce(dir);
        }

        public void OnHit(RaycastHit raycastHit, Attack attack)
        {
            // Pushed into the surface that was hit, away from the attacker.
            ApplyForce(-raycastHit.normal);
        }

        public void OnCollide(RaycastHit raycastHit, Vector3 direction)
        {
            AddForceReflection(direction, raycastHit.normal);
        }

        public void AddForceRandomCircle()
        {
            // A unit vector in any 3D direction, not limited to one plane.
            var dir = Random.insideUnitSphere.normalized;
            ApplyForce(dir);
        }

        public void AddForceToPlayerDirection(float dist = 0f)
        {
            // With a positive dist, a player nearer than dist makes the object push along its own
            // forward instead; with dist 0 the check is skipped.
            if (dist != 0f && Vector3.Distance(_transform.position, PlayerStaticRef.MyTransform.position) < dist)
            {
                ApplyForce(_transform.forward);
                return;
            }
            
            // The offset to the player is doubled and not normalized, so the push grows with
            // distance: a player 5 units away gives magnitude 10 before shaping.
            Vector3 dir = (PlayerStaticRef.MyTransform.position - _transform.position) * 2f;
            ApplyForce(dir);
        }

        private void ApplyForce(Vector3 dir)
        {
            DirtyComponents();

            // Zeroing velocity makes the new push replace any current motion instead of adding to
            // it.
            _rigidbody.velocity = Vector3.zero;
            
            // The offset goes in before the scale, so it is scaled too: dir (0,0,1), additive
            // (0,1,0), multiplier (2,3,2) gives (0,3,2).
            dir += forceDirectionAdditive;
            dir.x *= forceDirectionMultiplier.x;
            dir.y *= forceDirectionMultiplier.y;
            dir.z *= forceDirectionMultiplier.z;
            
            // The vertical part becomes the multiplier's y itself, so lift is the same whatever
            // the input direction.
            if(fixedYForce) dir.y = forceDirectionMultiplier.y;

            // A body resting with gravity off starts falling once pushed.
            _rigidbody.useGravity = true;
            _rigidbody.AddForce(dir, forceMode);
        }
    }
}
