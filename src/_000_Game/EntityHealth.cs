/*
 * Tracks an entity's integer health and alive state and mirrors them to the animator and optional
 * text displays. AdjustHealth adds a signed amount, clamps at zero, refreshes animation and text,
 * then checks for death. Death turns off the colliders and texts and calls every IDestructible on
 * the object with the killer. Once health reaches zero, further adjustments are ignored, so the
 * death handlers run only once.
 */
using TMPro;
using UnityEngine;

namespace _000_Game
{
    public class EntityHealth : MonoBehaviour, IHealth, ILive
    {
        [SerializeField] int currentHealth;
        [SerializeField] int maxHealth;
        [SerializeField] bool isAlive;
        [SerializeField] TextMeshPro textHealth;
        [SerializeField] TextMeshProUGUI temporaryTextHealthGUI;

        IDestructible[] _arrDestructibles;
        Animator _animator;
        private static readonly int IsLive = Animator.StringToHash("IsLive");

        public int CurrentHealth => currentHealth;
        public int MaxHealth => maxHealth;
        public bool IsAlive => isAlive;

        private void Awake()
        {
            _arrDestructibles = GetComponents<IDestructible>();
            // Zero in the inspector means start at full health; any other value is kept, even one
            // above maxHealth.
            if (currentHealth == 0) currentHealth = maxHealth;
            isAlive = currentHealth > 0;
            _animator = GetComponent<Animator>();
        }

        public void AdjustHealth(GameObject adjuster, int value)
        {
            // A dead entity at 0 health can be neither hurt nor healed, which stops OnDestroyed
            // from firing twice.
            if (currentHealth == 0) return;

            // Damage arrives as a negative value. There is no upper clamp, so healing can push
            // health past maxHealth.
            currentHealth += value;
            if (currentHealth < 0) currentHealth = 0;

            // On a killing blow this still sends the old alive state; CheckForDeath then sends
            // false.
            UpdateAnimation();
            UpdateTextGUI();
            CheckForDeath(adjuster);
        }

        private void UpdateTextGUI()
        {
            if (textHealth)
            {
                textHealth.text = $"{currentHealth}";
            }

            if (temporaryTextHealthGUI)
            {
                temporaryTextHealthGUI.text = $"HP\n{currentHealth}/{maxHealth}";
            }
        }

        private void UpdateAnimation()
        {
            if (_animator)
            {
                _animator.SetBool(IsLive, isAlive);
            }
        }

        private void CheckForDeath(GameObject killer)
        {
            if (currentHealth > 0) return;
            isAlive = false;
            UpdateAnimation();

            // Turns off the root capsule and every box collider, including any on this object
            // itself, so the body stops taking hits.
            var capsuleCollider = GetComponent<CapsuleCollider>();
            if (capsuleCollider)
            {
                capsuleCollider.enabled = false;
            }

            var boxColliders = GetComponentsInChildren<BoxCollider>();
            for (int i = 0; i < boxColliders.Length; i++)
            {
                boxColliders[i].enabled = false;
            }

            if (textHealth) textHealth.enabled = false;
            if (temporaryTextHealthGUI) temporaryTextHealthGUI.enabled = false;

            // The killer is passed on to each destructible; the ragdoll, for example, uses it for
            // push direction.
            for (int i = 0; i < _arrDestructibles.Length; i++)
            {
                _arrDestructibles[i].OnDestroyed(killer);
            }
        }
    }
}
