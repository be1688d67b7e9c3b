// Stand-in for Unity's StateMachineBehaviour (UnityEngine): the host attaches instances to an Animator; its state changes call them.
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        internal string state;

        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
