/*
 * Draws a red editor gizmo box at the object's position plus an offset, as a wireframe or a solid
 * depending on wiredCube.
 */
using UnityEngine;

namespace _000_Game.Gizmos
{
    public class DrawCustomGizmos : MonoBehaviour
    {
        [SerializeField] private bool    wiredCube;
        /// <summary>
        /// Added in world space, so the box ignores the object's rotation and scale.
        /// </summary>
        [SerializeField] private Vector3 hitBoxOffset;
        [SerializeField] private Vector3 hitBoxSize;

        private void OnDrawGizmos()
        {
            UnityEngine.Gizmos.color = Color.red;
            if (wiredCube)
            {
                UnityEngine.Gizmos.DrawWireCube(transform.position + hitBoxOffset, hitBoxSize);
                // Returning here keeps the solid cube from also being drawn over the wireframe.
                return;
            }

            UnityEngine.Gizmos.DrawCube(transform.position + hitBoxOffset, hitBoxSize);
        }
    }
}
