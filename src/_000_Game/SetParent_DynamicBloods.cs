/*
 * On Awake, reparents this object under BloodStaticRef's transform, or to the root if unset.
 */
using UnityEngine;

namespace _000_Game
{
    public class SetParent_DynamicBloods : MonoBehaviour
    {
        private void Awake()
        {
            transform.SetParent(BloodStaticRef.myTransform);
        }
    }
}
