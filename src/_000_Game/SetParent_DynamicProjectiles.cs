/*
 * On Awake, reparents this object under ProjectilesStaticRef's transform, or to the root if unset.
 */
using UnityEngine;

namespace _000_Game
{
    public class SetParent_DynamicProjectiles : MonoBehaviour
    {
        private void Awake()
        {
            transform.SetParent(ProjectilesStaticRef.myTransform);
        }
    }
}
