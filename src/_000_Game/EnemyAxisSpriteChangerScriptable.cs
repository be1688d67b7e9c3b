/*
 * Enemy sprite asset holding one AxisSpriteConfiguration per entry, each with its sprites and a
 * flip flag. It also carries loop, loop delay, change speed, axis count and folder path settings.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Enemy Sprites", menuName = "Enemy/Enemy Sprite Axis Changer", order = 0)]
    public class EnemyAxisSpriteChangerScriptable : ScriptableObject
    {
        [SerializeField] private bool refresh;
        public bool isLoop = true;
        public float newLoopDelay;
        public float changeSpeed = 0.1f;
        public int qntAxis = 16;
        public string folderPath = "Assets/000_Game/";
        public AxisSpriteConfiguration[] arrSprites;
    }

    [System.Serializable]
    public class AxisSpriteConfiguration
    {
        public bool flipSprite = false;
        public Sprite[] sprites;
    }
}
