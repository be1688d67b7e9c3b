/*
 * At Start, switches this object's UI Toggle on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _000_Game.OnEvents.OnStart
{
    public class OnStartSetToggleOn : MonoBehaviour
    {
        private void Start()
        {
            GetComponent<Toggle>().isOn = true;
        }
    }
}
