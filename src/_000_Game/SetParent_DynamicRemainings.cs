/*
 * On Awake, reparents this object under EnemiesRemainingsStaticRef's transform, or to the root if
 * unset.
 */
using UnityEngine;

namespace _000_Game
{
    public class SetParent_DynamicRemainings : MonoBehaviour
    {
        private void Awake()
        {
            transform.SetParent(EnemiesRemainingsStaticRef.myTransform);
        }
    }
}
