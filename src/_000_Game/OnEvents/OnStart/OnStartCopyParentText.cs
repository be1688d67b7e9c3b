/*
 * At Start, copies the parent's TMP text into this object's TMP text. Both objects need a
 * TMP_Text, and a parent must exist.
 */
using UnityEngine;

namespace _000_Game.OnEvents.OnStart
{
    public class OnStartCopyParentText : MonoBehaviour
    {
        private void Start()
        {
            var parent = transform.parent;
            
            GetComponent<TMPro.TMP_Text>().text = parent.GetComponent<TMPro.TMP_Text>().text;
        }
    }
}
