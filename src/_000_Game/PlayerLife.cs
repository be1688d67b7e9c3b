/*
 * Tracks the player's health and exposes this instance in the static I. AdjustHealth changes
 * health with a floor of zero, raises the PlayerLifeChange event, updates the animator's IsLive
 * bool and marks death at zero. The T key deals 10 damage for testing, and once health hits zero
 * all further changes are ignored.
 */
using UnityEngine;

namespace _000_Game
{
    public class PlayerLife : MonoBehaviour, IHealth, ILive
    {
        /// <summary>
        /// Set in Awake, so the last instance to wake is the one stored.
        /// </summary>
        public static PlayerLife I;
        
        [SerializeField]
        private int currentHealth;
        [SerializeField]
        private int maxHealth;
        [SerializeField]
        private bool isAlive;

        public int CurrentHealth => currentHealth;
        public int MaxHealth => maxHealth;
        public bool IsAlive => isAlive;

        private Animator _animator;
        private static readonly int IsLive = Animator.StringToHash("IsLive");

        private void Awake()
        {
            I = this;
            if (currentHealth == 0)
            {
                // A zero starting health is treated as full; with maxHealth 100, the player starts
                // at 100.
                currentHealth = maxHealth;
            }

            isAlive = currentHealth > 0;
            // This runs before _animator is assigned, so only the event fires here and the
            // animator is untouched.
            AdjustHealth(gameObject, 0);
            _animator = GetComponent<Animator>();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                AdjustHealth(gameObject, -10);
            }
        }

        public void AdjustHealth(GameObject adjuster, int value)
        {
            // At zero health, every change is ignored, including healing.
            if (currentHealth == 0)
            {
                return;
            }

            currentHealth += value;
            // Only the floor is enforced; positive values can raise health above maxHealth.
            if (currentHealth < 0)
            {
                currentHealth = 0;
            }

            // The event is raised on every accepted call, even one with a value of 0.
            EventManager.TriggerEvent($"PlayerLifeChange");
            UpdateAnimation();

            CheckForDeath(adjuster);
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
            // Health of 5 hit for 10 is floored to 0 above, so this marks death and pushes IsLive
            // false.
            if (currentHealth > 0) return;

            isAlive = false;
            UpdateAnimation();
        }
    }
}
