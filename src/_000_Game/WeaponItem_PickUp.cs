/*
 * A weapon pickup that can be thrown on spawn and comes to rest on ground layers. AddForceOnSpawn
 * applies an impulse, turns on gravity and the collider, and starts a ground check. After two
 * seconds, that check waits for a small sphere to touch layerMask and then freezes the body again;
 * IsOnGround reports that frozen state. Near the player, the throw aims at the player and plays a
 * sprite rotation. Picking up is handed to PlayerWeaponPickUp, and visibility flags come from a
 * trigger child and Unity's visibility callbacks.
 */
using System.Collections;
using _000_Game.Interface;
using UnityEngine;

namespace _000_Game
    {
    public class WeaponItem_PickUp : MonoBehaviour, IPickupable
    {
        public WeaponScriptable weapon;
        [SerializeField] private bool destroyOnPickUp = true;
        [SerializeField] private Vector3 forceDirection;
        [SerializeField] private Transform initialPos;
        [SerializeField] private LayerMask layerMask;
        [SerializeField] private SpriteRenderer spriteRenderer;
        [SerializeField] private float timeBetweenFrames;
        [SerializeField] private bool loop;
        [SerializeField] private Sprite[] arrSpriteRotation;
        private Coroutine _rotationAnimCoroutine;
        private WaitForSeconds _wait;
        
        private Coroutine _groundCheckCoroutine;
        
        private Rigidbody _rigidbody;
        private BoxCollider _boxCollider;
        private Transform _transform;
        [SerializeField] private bool isVisible;
        [SerializeField] private bool test;

        #region Metodos
        
        private void Awake()
        {
            DirtyComponents();
            _wait = new WaitForSeconds(timeBetweenFrames);
        }

        /// <summary>
        /// Fills only references that are still unset, so AddForceOnSpawn can call it again without
        /// repeating lookups. initialPos falls back to this object's own transform.
        /// </summary>
        private void DirtyComponents()
        {
            if (_transform == null) _transform = transform;
            if (_rigidbody == null) _rigidbody = GetComponent<Rigidbody>();
            if (_boxCollider == null) _boxCollider = GetComponent<BoxCollider>();
            if (initialPos == null) initialPos = transform;
        }

        public void PickUp()
        {
            PlayerWeaponPickUp.I.OnPickUp(this, destroyOnPickUp);
        }

        public void AddForceOnSpawn()
        {
            DirtyComponents();

            // Within 8 units, the impulse aims at the player at twice the offset: an item 3 units
            // away along x gets (6, forceDirection.y, 0). Farther away, each component of the
            // forward axis is scaled by forceDirection, with y replaced outright.
            Vector3 f = _transform.forward;

            if (Vector3.Distance(_transform.position, PlayerStaticRef.MyTransform.position) < 8)
            {
                f = (PlayerStaticRef.MyTransform.position - _transform.position) * 2;
                f.y = forceDirection.y;
                _rotationAnimCoroutine = StartCoroutine(RotationAnimation());
            }
            else
            {
                f.x *= forceDirection.x;
                f.y = forceDirection.y;
                f.z *= forceDirection.z;
            }

            _rigidbody.AddForce(f, ForceMode.Impulse);
            _rigidbody.useGravity = true;

            _boxCollider.enabled = true;
            _groundCheckCoroutine = StartCoroutine(GroundCheck());
        }
        
        private IEnumerator GroundCheck()
        {
            // The ground test begins only two seconds after the throw. From then on, a 0.1-radius
            // sphere at initialPos is tested against layerMask every frame.
            yield return new WaitForSeconds(2);
            
            Collider[] hitColliders = new Collider[1];
            
            while (Physics.OverlapSphereNonAlloc(initialPos.position, 0.1f, hitColliders, layerMask) == 0)
            {
                yield return null;
            }

            // Turning gravity off here is the state IsOnGround reports as resting.
            _rigidbody.velocity = Vector3.zero;
            _rigidbody.useGravity = false;
            _boxCollider.enabled = false;
            _groundCheckCoroutine = null;
        }

        private IEnumerator RotationAnimation()
        {
            // After a one-second delay, each frame shows for timeBetweenFrames. With loop set, the
            // animation keeps cycling until OnDisable stops it.
            yield return new WaitForSeconds(1);
            for (int i = 0; i < arrSpriteRotation.Length; i++)
            {
                spriteRenderer.sprite = arrSpriteRotation[i];
                yield return _wait;

                // When looping, i is reset to -1, so i++ starts the next cycle at frame 0.
                if (loop && i == arrSpriteRotation.Length - 1) i = -1;
            }

            _rotationAnimCoroutine = null;
        }

        private void OnDisable()
        {
            // Clearing the handles leaves the fields empty for the next AddForceOnSpawn to fill.
            if (_groundCheckCoroutine != null) StopCoroutine(_groundCheckCoroutine);
            _groundCheckCoroutine = null;

            if (_rotationAnimCoroutine != null) StopCoroutine(_rotationAnimCoroutine);
            _rotationAnimCoroutine = null;
        }
        
        private void OnBecameVisible()
        {
            test = true;
            Debug.Log($"Visible: {transform.name}");
        }

        private void OnBecameInvisible()
        {
            test = false;
            Debug.Log($"IN-Visible: {transform.name}");
        }

        /// <summary>
        /// Returns true whenever gravity is off, which includes the rest state set by GroundCheck.
        /// </summary>
        public bool IsOnGround() => !_rigidbody.useGravity;
        
        private void OnDrawGizmos()
        {
            UnityEngine.Gizmos.color = Color.yellow;
            UnityEngine.Gizmos.DrawWireSphere(transform.position, 0.1f);
        }

        public void ImVisible(bool vis)
        {
            isVisible = vis;
        }
        
    #endregion
    }
}
