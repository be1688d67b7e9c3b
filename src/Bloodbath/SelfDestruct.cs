/*
 * Destroys its own GameObject selfdestruct_in seconds after Start, unless that delay is zero.
 */
using UnityEngine;

namespace Bloodbath
{
    public class SelfDestruct : MonoBehaviour
    {
        public float selfdestruct_in = 4f;
        void Start()
        {
            if (selfdestruct_in != 0) Destroy(this.gameObject, selfdestruct_in);
        }
    }
}
