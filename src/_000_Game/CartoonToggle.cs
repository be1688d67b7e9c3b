/*
 * Fires the cartoon event once at Start. After that, each frame fires it again when 1 is pressed
 * and fires the normal event when 2 is pressed. If both keys go down in the same frame, cartoon
 * runs first.
 */
using UnityEngine;
using UnityEngine.Events;

namespace _000_Game
{
    public class CartoonToggle : MonoBehaviour
    {
        [SerializeField] private UnityEvent onCartoon;
        [SerializeField] private UnityEvent onNormal;

        private void Start()
        {
            onCartoon.Invoke();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                onCartoon.Invoke();
            }

            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                onNormal.Invoke();
            }
        }
    }
}
