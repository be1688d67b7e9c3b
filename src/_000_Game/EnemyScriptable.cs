/*
 * Per-enemy settings asset: type and speed, whether push-back, knock-down and dizziness can apply,
 * the push-back force, and an offset, view range and radius for obstacle checks.
 */
using _000_Game.Interface;
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "New Enemy", menuName = "Enemy", order = 0)]
    public class EnemyScriptable : ScriptableObject
    {
        public EnemyType type;
        public float speed;
        
        [Header("KOCKBACK AND DOWN Configuration")]
        public bool canBePushedBack = true;
        public bool canBeKnocked = true;
        public bool canBeDizzed = true;
        public float pushBackForce = 1f;
        [Header("OBSTACLE Configuration")]
        public Vector3 offset = Vector3.forward;
        public float obstacleViewRange = 0.5f;
        public float radius = 0.5f;
    }
}
