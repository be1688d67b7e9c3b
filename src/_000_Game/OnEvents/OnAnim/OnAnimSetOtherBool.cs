using UnityEngine;

namespace _000_Game.OnEvents.OnAnim
{
    public class OnAnimSetOtherBool : MonoBehaviour
    {
        [SerializeField] private string   boolName;
        [SerializeField] private Animator animator;

        /// <summary>
        /// Falls back to this object's own animator when none is assigned in the inspector.
        /// </summary>
        private void Awake()
        {
            if (animator == null)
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
