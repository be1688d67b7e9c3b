/*
 * On Awake, reparents this object under VolumetricBloodStaticRef's transform, or to the root if
 * unset.
 */
using UnityEngine;

namespace _000_Game
{
    public class SetParent_VolumetricDynamicBloods : MonoBehaviour
    {
        private void Awake()
        {
            transform.SetParent(VolumetricBloodStaticRef.myTransform);
        }
    }
}
