/*
 * Gives the world position of its first child, found once in Awake, as the climb point.
 */
using UnityEngine;

namespace _000_Game
{
    public class ClimbEdge : MonoBehaviour
    {
        private Transform _yPosition;

        private void Awake()
        {
            _yPosition = transform.GetChild(0).transform;
        }

        public Vector3 GetPosition() => _yPosition.position;
    }
}
