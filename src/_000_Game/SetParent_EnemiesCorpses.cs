/*
 * On Awake, reparents this object under EnemiesCorpsesStaticRef's transform, or to the root if
 * unset.
 */
using UnityEngine;

namespace _000_Game
{
    public class SetParent_EnemiesCorpses : MonoBehaviour
    {
        private void Awake()
        {
            transform.SetParent(EnemiesCorpsesStaticRef.myTransform);
        }
    }
}
