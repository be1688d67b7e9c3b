/*
 * On Awake, reparents this object under PermanentEffectsStaticRef's transform, or to the root if
 * unset.
 */
using UnityEngine;

namespace _000_Game
{
    public class SetParent_PermanentEffects : MonoBehaviour
    {
        private void Awake()
        {
            transform.SetParent(PermanentEffectsStaticRef.myTransform);
        }
    }
}
