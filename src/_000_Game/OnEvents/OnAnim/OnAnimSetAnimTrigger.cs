/*
 * Sets a trigger on this object's Animator, using either the name set in the inspector or a name
 * passed in.
 */
using UnityEngine;

namespace _000_Game.OnEvents.OnAnim
{
    public class OnAnimSetAnimTrigger : MonoBehaviour
    {
        [SerializeField] private string trigger;

        public void SetTriggerDefault()
        {
            GetComponent<Animator>().SetTrigger(trigger);
        }

        public void SetTrigger(string s)
        {
            GetComponent<Animator>().SetTrigger(s);
        }
    }
}
