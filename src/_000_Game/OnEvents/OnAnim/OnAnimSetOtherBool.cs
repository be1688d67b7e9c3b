using UnityEngine;

namespace _000_Game.OnEvents.OnAnim
{
    public class OnAnimSetOtherBool : MonoBehaviour
    {
        [SerializeField] private string   boolName;
        [SerializeField] private Animator animator;

        /// <summary>
        /// Replaces any inspector-assigned animator with this object's own.
        /// </summary>
        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        private void SetBool(bool b)
        {
            animator.SetBool(boolName, b);
        }

        private void SetBoolToggle()
        {
            print("a");
            var b = animator.GetBool(boolName);
            animator.SetBool(boolName, !b);
        }
    }
}
