/*
 * Forwards Unity's Awake, Start, Update and LateUpdate messages to public virtual methods that do
 * nothing by default. Subclasses override the ZL methods instead of declaring the Unity messages
 * themselves.
 */
using UnityEngine;

namespace pelderen
{
    public class ObjectZL : MonoBehaviour
    {
        private void Awake()
        {
            AwakeZL();
        }
        private void Start()
        {
            StartZL();
        }
        private void Update()
        {
            UpdateZL();
        }
        private void LateUpdate()
        {
            LateUpdateZL();
        }

        public virtual void AwakeZL()
        {
        }
        public virtual void UpdateZL()
        {
        }
        public virtual void LateUpdateZL()
        {
        }
        public virtual void StartZL()
        {
        }
    }
}
