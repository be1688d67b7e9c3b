/*
 * Avatar asset with a sex flag, a hair-enabled flag and two AvatarGroup sets, normal and cartoon.
 * Each set holds one texture per body part or item plus UI sprites for some parts.
 */
using UnityEngine;

namespace _000_Game
{
    [CreateAssetMenu(fileName = "Avatar", menuName = "Player Avatar/Avatar", order = 0)]
    public class PlayerAvatarSpriteReferences : ScriptableObject
    {
        public bool baseSex;
        /// <summary>
        /// The hair updaters read this to enable or disable the hair image or mesh renderer.
        /// </summary>
        public bool baseIsHairEnabled;

        [System.Serializable]
        public class AvatarGroup
        {
            /// <summary>
            /// head and headSprite are arrays of frames passed whole to the head's texture or
            /// sprite changer, while every other part holds a single texture or sprite.
            /// </summary>
            public Texture[] head;
            public Texture body;
            public Texture clothes;
            public Texture armor;
            public Texture facePaint;
            public Texture faceScar;
            public Texture eyePatch;
            public Texture bandana;
            public Texture ear;
            public Texture cape;
            public Texture hair;
            public Texture beard;
            public Texture mustache;
            public Texture helmet;
            public Texture shieldSide;
            public Texture shieldNormal;

            public Sprite[] headSprite;
            public Sprite facePaintSprite;
            public Sprite faceScarSprite;
            public Sprite eyePatchSprite;
            public Sprite bandanaSprite;
            public Sprite earSprite;
            public Sprite hairSprite;
            public Sprite beardSprite;
            public Sprite mustacheSprite;
        }

        public AvatarGroup baseNormal;
        public AvatarGroup baseCartoon;
    }
}
