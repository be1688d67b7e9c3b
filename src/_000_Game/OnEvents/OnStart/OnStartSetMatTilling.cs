/*
 * At Start, sets this mesh's main-texture tiling to half its local scale, so the texture repeats
 * in proportion to the object's size.
 */
using UnityEngine;

namespace _000_Game.OnEvents.OnStart
{
    public class OnStartSetMatTilling : MonoBehaviour
    {
        private static readonly int BaseMap = Shader.PropertyToID("_MainTex");

        private const float Divider = 2;

        private void Start()
        {
            // Example: scale (4, 2, 1) gives tiling (2, 1); z is dropped when the value passes as
            // a Vector2.
            var localScale = transform.localScale / Divider;
            GetComponent<MeshRenderer>().material.SetTextureScale(BaseMap, localScale);
        }
    }
}
