/*
 * Hides a UI object through its animator: DisableThisGo fires the Disable trigger, and
 * OnDisableThis deactivates the object.
 */
using UnityEngine;

namespace _000_Game.OnEvents.OnAnim
{
    [RequireComponent(typeof(CanvasGroup))]
    [RequireComponent(typeof(Animator))]
    public class OnAnimDisable : MonoBehaviour
    {
        private static readonly int DisableTrigger = Animator.StringToHash("Disable");

        public void DisableThisGo()
        {
            GetComponent<Animator>().SetTrigger(DisableTrigger);
        }

        /// <summary>
        /// Private, so it can only be reached by name, for example from a Unity animation event.
        /// </summary>
        private void OnDisableThis()
        {
            gameObject.SetActive(false);
        }
    }
}
