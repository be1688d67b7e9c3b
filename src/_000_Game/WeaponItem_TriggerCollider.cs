/*
 * Trigger child of a weapon pickup. A collider tagged Player entering it starts the pickup, and
 * visibility reports are stored and passed on to the pickup.
 */
using _000_Game.Interface;
using UnityEngine;

namespace _000_Game
{
    public partial class WeaponItem_TriggerCollider : MonoBehaviour, IVisible
    {
        [SerializeField] private WeaponItem_PickUp pickUp;

        public bool IsVisible { get; private set; }

        private void Awake()
        {
            if (pickUp == null)
            {
                // Falls back to the nearest WeaponItem_PickUp on this object or a parent when none
                // is assigned.
                pickUp = GetComponentInParent<WeaponItem_PickUp>();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player")) return;

            pickUp?.PickUp();
        }

        public void CheckVisibility()
        {
        }

        public void ImVisible(bool isVisible)
        {
            IsVisible = isVisible;
            pickUp.ImVisible(isVisible);
        }
    }
}
