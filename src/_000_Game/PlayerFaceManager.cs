/*
 * Keeps the player's avatar choices as indexes and turns each one into concrete textures and
 * sprites on AvatarScriptableInstance.Avatar, for both the normal and the cartoon look. Each
 * public setter stores an index, fixes the colour index where the part has colours, and calls a
 * matching private Dirty method. That method reads all four asset sets with the same indexes and
 * ends by asking PlayerAvatarManager.instance to refresh. The four sets must therefore line up
 * entry for entry, and both static instances must exist before any setter runs.
 */
using UnityEngine;

namespace _000_Game
{
    public class PlayerFaceManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the last instance to wake replaces any earlier one.
        /// </summary>
        public static PlayerFaceManager instance;
        
        /// <summary>
        /// The current choice for each part. bodyType true selects the male entries and false the
        /// female ones wherever an asset comes in both forms.
        /// </summary>
        [System.Serializable]
        public struct PlayerAvatarIndexes
        {
            public bool bodyType;
            /// <summary>
            /// Indexes both the head arrays and the male and female body arrays, so each needs an
            /// entry at every colour index offered.
            /// </summary>
            public int bodyColorIndex;
            public int hairIndex;
            public int hairColorIndex;
            public int beardIndex;
            public int beardColorIndex;
            public int mustacheIndex;
            public int mustacheColorIndex;
            public int bandanaIndex;
            public int earIndex;
            public int eyePatchIndex;
            public int facePaintIndex;
            public int faceScarIndex;
        }
        
        /// <summary>
        /// For parts held as arrays, the outer index is the part type and the inner index the
        /// colour. Single assets such as bandana are indexed by the part index alone.
        /// </summary>
        [System.Serializable]
        public struct PlayerAvatarTextures
        {
            public PlayerTextureHeadScriptable[] head;
            public PlayerTextureBodyScriptable body;
            public PlayerTextureHairScriptable[] hairType;
            public PlayerTextureBeardScriptable[] beardType;
            public PlayerTextureMustacheScriptable[] mustacheType;
            public PlayerTextureBandanaScriptable bandana;
            public PlayerTextureEarScriptable ear;
            public PlayerTextureEyePatchScriptable eyePatch;
            public PlayerTextureFacePaintScriptable facePaint;
            public PlayerTextureFaceScarScriptable faceScar;
        }
        
        /// <summary>
        /// Sprite counterpart of the texture tables; most parts split into male and female arrays,
        /// but ear has one shared array.
        /// </summary>
        [System.Serializable]
        public struct PlayerAvatarSprites
        {
            public PlayerSpriteHeadScriptable[] head;
            public PlayerSpriteHairScriptable[] hairType;
            public PlayerSpriteBeardScriptable[] beardType;
            public PlayerSpriteMustacheScriptable[] mustacheType;
            public PlayerSpriteBandanaScriptable bandana;
            public PlayerSpriteEarScriptable ear;
            public PlayerSpriteEyePatchScriptable eyePatch;
            public PlayerSpriteFacePaintScriptable facePaint;
            public PlayerSpriteFaceScarScriptable faceScar;
        }
        
        /// <summary>
        /// Used for normal-look assets and as the only source of colour counts when hair, beard and
        /// mustache colours are wrapped.
        /// </summary>
        [SerializeField] private PlayerAvatarTextures textures;
        [SerializeField] private PlayerAvatarSprites sprites;
        /// <summary>
        /// Read with the same indexes as the normal tables, so each must hold at least as many
        /// entries.
        /// </summary>
        [SerializeField] private PlayerAvatarTextures texturesCartoon;
        [SerializeField] private PlayerAvatarSprites spritesCartoon;
        [SerializeField] private PlayerAvatarIndexes indexes;
        
        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Also writes the sex to the shared avatar. Only head and body are then refreshed; hair,
        /// beard, mustache, bandana, eye patch, face paint and scar sprites keep their earlier male
        /// or female pick until their own setter runs.
        /// </summary>
        public void SetSexType(bool b)
        {
            indexes.bodyType = b;
            AvatarScriptableInstance.Avatar.baseSex = b;
            
            SetHeadDirty();
        }

        /// <summary>
        /// No range check here: an index past the head or body arrays throws inside SetHeadDirty
        /// after the index is already stored.
        /// </summary>
        public void SetBodyColor(int index)
        {
            indexes.bodyColorIndex = index;
            
            SetHeadDirty();
        }
        
        /// <summary>
        /// Sets head texture, head sprite and body texture for both looks. For example, bodyType
        /// false with index 2 picks head[2].female and body.female[2].
        /// </summary>
        private void SetHeadDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.head = indexes.bodyType ? textures.head[indexes.bodyColorIndex].male : textures.head[indexes.bodyColorIndex].female;
            AvatarScriptableInstance.Avatar.baseNormal.headSprite = indexes.bodyType ? sprites.head[indexes.bodyColorIndex].male : sprites.head[indexes.bodyColorIndex].female;
            AvatarScriptableInstance.Avatar.baseNormal.body = indexes.bodyType ? textures.body.male[indexes.bodyColorIndex] : textures.body.female[indexes.bodyColorIndex];
            
            AvatarScriptableInstance.Avatar.baseCartoon.head = indexes.bodyType ? texturesCartoon.head[indexes.bodyColorIndex].male : texturesCartoon.head[indexes.bodyColorIndex].female;
            AvatarScriptableInstance.Avatar.baseCartoon.headSprite = indexes.bodyType ? spritesCartoon.head[indexes.bodyColorIndex].male : spritesCartoon.head[indexes.bodyColorIndex].female;
            AvatarScriptableInstance.Avatar.baseCartoon.body = indexes.bodyType ? texturesCartoon.body.male[indexes.bodyColorIndex] : texturesCartoon.body.female[indexes.bodyColorIndex];
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
        
        /// <summary>
        /// Returns the locally stored value, which matches the avatar's baseSex only while all
        /// changes go through SetSexType.
        /// </summary>
        public bool GetSex()
        {
            return indexes.bodyType;
        }

        /// <summary>
        /// The colour index is reset when it does not fit the new type's colours.
        /// </summary>
        public void SetHairType(int index)
        {
            // The type index is not range-checked and must be valid in the normal, sprite and both
            // cartoon hair tables.
            indexes.hairIndex = index;
            if (indexes.hairColorIndex >= textures.hairType[indexes.hairIndex].texture.Length)
            {
                indexes.hairColorIndex = 0;
            }
            
            SetHairDirty();
        }

        /// <summary>
        /// Steps the colour by a signed amount. With three colours, 2 + 1 becomes 0 and 0 − 1
        /// becomes 2. Any result at or past the count resets to 0 rather than taking a remainder,
        /// so +5 from 0 gives 0. Any negative result goes to the last colour.
        /// </summary>
        public void SetHairColor(int increment)
        {
            indexes.hairColorIndex += increment;

            if (indexes.hairColorIndex >= textures.hairType[indexes.hairIndex].texture.Length)
            {
                indexes.hairColorIndex = 0;
            }
            if (indexes.hairColorIndex < 0)
            {
                indexes.hairColorIndex = textures.hairType[indexes.hairIndex].texture.Length - 1;
            }
            
            SetHairDirty();
        }
        
        /// <summary>
        /// The hair texture ignores sex, while the hair sprite picks the male or female array at
        /// the same type and colour index.
        /// </summary>
        private void SetHairDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.hair = textures.hairType[indexes.hairIndex].texture[indexes.hairColorIndex];
            AvatarScriptableInstance.Avatar.baseNormal.hairSprite = indexes.bodyType ? sprites.hairType[indexes.hairIndex].maleSprite[indexes.hairColorIndex] : sprites.hairType[indexes.hairIndex].femaleSprite[indexes.hairColorIndex];
            
            AvatarScriptableInstance.Avatar.baseCartoon.hair = texturesCartoon.hairType[indexes.hairIndex].texture[indexes.hairColorIndex];
            AvatarScriptableInstance.Avatar.baseCartoon.hairSprite = indexes.bodyType ? spritesCartoon.hairType[indexes.hairIndex].maleSprite[indexes.hairColorIndex] : spritesCartoon.hairType[indexes.hairIndex].femaleSprite[indexes.hairColorIndex];
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
        
        /// <summary>
        /// Same rule as SetHairType: a colour index beyond the new beard type's colours falls back
        /// to 0.
        /// </summary>
        public void SetBeardType(int index)
        {
            indexes.beardIndex = index;
            if (indexes.beardColorIndex >= textures.beardType[indexes.beardIndex].texture.Length)
            {
                indexes.beardColorIndex = 0;
            }
            
            SetBearDirty();
        }

        /// <summary>
        /// Wraps like SetHairColor, with the count taken from the normal beard textures only.
        /// </summary>
        public void SetBeardColor(int increment)
        {
            indexes.beardColorIndex += increment;

            if (indexes.beardColorIndex >= textures.beardType[indexes.beardIndex].texture.Length)
            {
                indexes.beardColorIndex = 0;
            }
            if (indexes.beardColorIndex < 0)
            {
                indexes.beardColorIndex = textures.beardType[indexes.beardIndex].texture.Length - 1;
            }
            
            SetBearDirty();
        }

        /// <summary>
        /// Fills the beard texture and the sex-specific beard sprite for both looks, then refreshes
        /// the avatar.
        /// </summary>
        private void SetBearDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.beard = textures.beardType[indexes.beardIndex].texture[indexes.beardColorIndex];
            AvatarScriptableInstance.Avatar.baseNormal.beardSprite = indexes.bodyType ? sprites.beardType[indexes.beardIndex].maleSprite[indexes.beardColorIndex] : sprites.beardType[indexes.beardIndex].femaleSprite[indexes.beardColorIndex];
            
            AvatarScriptableInstance.Avatar.baseCartoon.beard = texturesCartoon.beardType[indexes.beardIndex].texture[indexes.beardColorIndex];
            AvatarScriptableInstance.Avatar.baseCartoon.beardSprite = indexes.bodyType ? spritesCartoon.beardType[indexes.beardIndex].maleSprite[indexes.beardColorIndex] : spritesCartoon.beardType[indexes.beardIndex].femaleSprite[indexes.beardColorIndex];
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }

        /// <summary>
        /// A colour index beyond the new mustache type's colours falls back to 0.
        /// </summary>
        public void SetMustacheType(int index)
        {
            indexes.mustacheIndex = index;
            if (indexes.mustacheColorIndex >= textures.mustacheType[indexes.mustacheIndex].texture.Length)
            {
                indexes.mustacheColorIndex = 0;
            }
            
            SetMustacheDirty();
        }
        
        /// <summary>
        /// Wraps like SetHairColor, counting colours in the normal mustache textures.
        /// </summary>
        public void SetMustacheColor(int increment)
        {
            indexes.mustacheColorIndex += increment;

            if (indexes.mustacheColorIndex >= textures.mustacheType[indexes.mustacheIndex].texture.Length)
            {
                indexes.mustacheColorIndex = 0;
            }
            if (indexes.mustacheColorIndex < 0)
            {
                indexes.mustacheColorIndex = textures.mustacheType[indexes.mustacheIndex].texture.Length - 1;
            }
            
            SetMustacheDirty();
        }
        
        private void SetMustacheDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.mustache = textures.mustacheType[indexes.mustacheIndex].texture[indexes.mustacheColorIndex];
            AvatarScriptableInstance.Avatar.baseNormal.mustacheSprite = indexes.bodyType ? sprites.mustacheType[indexes.mustacheIndex].maleSprite[indexes.mustacheColorIndex] : sprites.mustacheType[indexes.mustacheIndex].femaleSprite[indexes.mustacheColorIndex];
            
            AvatarScriptableInstance.Avatar.baseCartoon.mustache = texturesCartoon.mustacheType[indexes.mustacheIndex].texture[indexes.mustacheColorIndex];
            AvatarScriptableInstance.Avatar.baseCartoon.mustacheSprite = indexes.bodyType ? spritesCartoon.mustacheType[indexes.mustacheIndex].maleSprite[indexes.mustacheColorIndex] : spritesCartoon.mustacheType[indexes.mustacheIndex].femaleSprite[indexes.mustacheColorIndex];
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }

        /// <summary>
        /// Bandana, ear, eye patch, face paint and scar have no colour index. The single index
        /// selects directly from each asset's arrays and is not range-checked.
        /// </summary>
        public void SetBandanaType(int index)
        {
            indexes.bandanaIndex = index;
            
            SetBandanaDirty();
        }
        
        private void SetBandanaDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.bandana = textures.bandana.texture[indexes.bandanaIndex];
            AvatarScriptableInstance.Avatar.baseNormal.bandanaSprite = indexes.bodyType ? sprites.bandana.maleSprite[indexes.bandanaIndex] : sprites.bandana.femaleSprite[indexes.bandanaIndex];
            
            AvatarScriptableInstance.Avatar.baseCartoon.bandana = texturesCartoon.bandana.texture[indexes.bandanaIndex];
            AvatarScriptableInstance.Avatar.baseCartoon.bandanaSprite = indexes.bodyType ? spritesCartoon.bandana.maleSprite[indexes.bandanaIndex] : spritesCartoon.bandana.femaleSprite[indexes.bandanaIndex];
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
        
        public void SetEarType(int index)
        {
            indexes.earIndex = index;
            
            SetEarDirty();
        }
        
        /// <summary>
        /// Ear sprites come from one array with no male or female split, making ear the only part
        /// whose sprite ignores bodyType.
        /// </summary>
        private void SetEarDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.ear = textures.ear.texture[indexes.earIndex];
            AvatarScriptableInstance.Avatar.baseNormal.earSprite = sprites.ear.sprite[indexes.earIndex];
            
            AvatarScriptableInstance.Avatar.baseCartoon.ear = texturesCartoon.ear.texture[indexes.earIndex];
            AvatarScriptableInstance.Avatar.baseCartoon.earSprite = spritesCartoon.ear.sprite[indexes.earIndex];
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
        
        /// <summary>
        /// The index is stored before the lookup, so an out-of-range value stays stored even if the
        /// lookup throws.
        /// </summary>
        public void SetEyePatchType(int index)
        {
            indexes.eyePatchIndex = index;
            
            SetEyePatchDirty();
        }
        
        private void SetEyePatchDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.eyePatch = textures.eyePatch.texture[indexes.eyePatchIndex];
            AvatarScriptableInstance.Avatar.baseNormal.eyePatchSprite = indexes.bodyType ? sprites.eyePatch.maleSprite[indexes.eyePatchIndex] : sprites.eyePatch.femaleSprite[indexes.eyePatchIndex];
            
            AvatarScriptableInstance.Avatar.baseCartoon.eyePatch = texturesCartoon.eyePatch.texture[indexes.eyePatchIndex];
            AvatarScriptableInstance.Avatar.baseCartoon.eyePatchSprite = indexes.bodyType ? spritesCartoon.eyePatch.maleSprite[indexes.eyePatchIndex] : spritesCartoon.eyePatch.femaleSprite[indexes.eyePatchIndex];
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
        
        public void SetFacePaintType(int index)
        {
            indexes.facePaintIndex = index;
            
            SetFacePaintDirty();
        }
        
        private void SetFacePaintDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.facePaint = textures.facePaint.texture[indexes.facePaintIndex];
            AvatarScriptableInstance.Avatar.baseNormal.facePaintSprite = indexes.bodyType ? sprites.facePaint.maleSprite[indexes.facePaintIndex] : sprites.facePaint.femaleSprite[indexes.facePaintIndex];
            
            AvatarScriptableInstance.Avatar.baseCartoon.facePaint = texturesCartoon.facePaint.texture[indexes.facePaintIndex];
            AvatarScriptableInstance.Avatar.baseCartoon.facePaintSprite = indexes.bodyType ? spritesCartoon.facePaint.maleSprite[indexes.facePaintIndex] : spritesCartoon.facePaint.femaleSprite[indexes.facePaintIndex];
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
        
        public void SetFaceScarType(int index)
        {
            indexes.faceScarIndex = index;
            
            SetFaceScarDirty();
        }
        
        private void SetFaceScarDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.faceScar = textures.faceScar.texture[indexes.faceScarIndex];
            AvatarScriptableInstance.Avatar.baseNormal.faceScarSprite = indexes.bodyType ? sprites.faceScar.maleSprite[indexes.faceScarIndex] : sprites.faceScar.femaleSprite[indexes.faceScarIndex];
            
            AvatarScriptableInstance.Avatar.baseCartoon.faceScar = texturesCartoon.faceScar.texture[indexes.faceScarIndex];
            AvatarScriptableInstance.Avatar.baseCartoon.faceScarSprite = indexes.bodyType ? spritesCartoon.faceScar.maleSprite[indexes.faceScarIndex] : spritesCartoon.faceScar.femaleSprite[indexes.faceScarIndex];
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
    }
}
