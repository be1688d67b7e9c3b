/*
 * On Awake, reparents this object under EffectsStaticRef's transform, or to the root if unset.
 */
using UnityEngine;

namespace _000_Game
{
    public class SetParent_DynamicEffects : MonoBehaviour
    {
        private void Awake()
        {
            transform.SetParent(EffectsStaticRef.myTransform);
        }
    }
}
