/*
 * Picks avatar part textures by index. Each public setter stores a type index or shifts a colour
 * index, and keeps the colour inside the current type's texture array. A private Dirty method then
 * copies the chosen texture into both baseNormal and baseCartoon of
 * AvatarScriptableInstance.Avatar. For clothes, armor and cape, baseSex picks the male or female
 * array, while the helmet has one array for both. Each Dirty method ends with
 * PlayerAvatarManager.instance.UpdateAvatarInfos so registered listeners redraw. The same indexes
 * address texture and textureCartoon, so both sets need matching layouts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _000_Game
{
    public class PlayerClothesManager : MonoBehaviour
    {
        public static PlayerClothesManager instance;
        /// <summary>
        /// This is the regular texture set: its array lengths bound every colour index, and it
        /// supplies the display names.
        /// </summary>
        [SerializeField] private PlayerClothesTexture texture;
        /// <summary>
        /// Cartoon set read with the same indexes as texture, so each of its arrays needs at least
        /// as many entries as the matching regular one.
        /// </summary>
        [SerializeField] private PlayerClothesTexture textureCartoon;
        /// <summary>
        /// Current selection for every part. It is serialized, so its inspector values are the
        /// starting choice until a setter changes them.
        /// </summary>
        [SerializeField] private PlayerClothesIndexes indexes;

        /// <summary>
        /// Holds the name from the last clothes, armor, cape or helmet change, and stays null until
        /// one of those runs.
        /// </summary>
        private string _displayName;

        private void Awake()
        {
            instance = this;
        }

        #region Clothes

        /// <summary>
        /// The type index is stored, and the colour index is reset when it does not fit the new
        /// type's texture arrays.
        /// </summary>
        public void SetClothesType(int index)
        {
            // The type index is not range-checked: it must lie inside texture.clothes, or the
            // array lookup below throws.
            indexes.clothesIndex = index;
            if (indexes.clothesColorIndex >= texture.clothes[indexes.clothesIndex].textureMale.Length)
                indexes.clothesColorIndex = 0;
            SetClothesDirty();
        }
        
        public void SetClothesColor(int index)
        {
            // The argument is a step added to the colour, not an absolute index, and both ends
            // wrap. With four colours, 3 + 1 gives 4 and resets to 0, and 0 - 1 gives -1 and
            // becomes 3. A step past the end, such as 3 + 2, also lands on 0 rather than 1.
            indexes.clothesColorIndex += index;
            
            // Only textureMale is measured. textureFemale and the cartoon arrays for this type
            // must be at least as long, since SetClothesDirty indexes them with the same value.
            if (indexes.clothesColorIndex >= texture.clothes[indexes.clothesIndex].textureMale.Length)
                indexes.clothesColorIndex = 0;

            if (indexes.clothesColorIndex < 0)
                indexes.clothesColorIndex = texture.clothes[indexes.clothesIndex].textureMale.Length - 1;

            SetClothesDirty();
        }
        
        private void SetClothesDirty()
        {
            // baseSex true selects the male array and false the female one; the cartoon base below
            // makes the same choice.
            AvatarScriptableInstance.Avatar.baseNormal.clothes = 
                AvatarScriptableInstance.Avatar.baseSex
                    ? texture.clothes[indexes.clothesIndex].textureMale[indexes.clothesColorIndex]
                    : texture.clothes[indexes.clothesIndex].textureFemale[indexes.clothesColorIndex];
                 
            AvatarScriptableInstance.Avatar.baseCartoon.clothes = 
                AvatarScriptableInstance.Avatar.baseSex
                    ? textureCartoon.clothes[indexes.clothesIndex].textureMale[indexes.clothesColorIndex]
                    : textureCartoon.clothes[indexes.clothesIndex].textureFemale[indexes.clothesColorIndex];

            // Display names come from the regular set only, picked by the colour index.
            SetDisplayName(texture.clothes[indexes.clothesIndex].displayName, indexes.clothesColorIndex);
                
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
        
        #endregion
        
        
        #region Armor

        /// <summary>
        /// Follows SetClothesType: the armor index is unchecked, and a colour index beyond the new
        /// type's maleTexture array is reset to 0 before the textures are applied.
        /// </summary>
        public void SetArmorType(int index)
        {
            indexes.armorIndex = index;
            if (indexes.armorColorIndex >= texture.armor[indexes.armorIndex].maleTexture.Length)
                indexes.armorColorIndex = 0;
            SetArmorDirty();
        }
        
        public void SetArmorColor(int index)
        {
            // The colour index moves by a step and wraps to 0 past the end of maleTexture.
            // SetArmorDirty then applies the result.
            indexes.armorColorIndex += index;

            if (indexes.armorColorIndex >= texture.armor[indexes.armorIndex].maleTexture.Length)
                indexes.armorColorIndex = 0;

            if (indexes.armorColorIndex < 0)
                indexes.armorColorIndex = texture.armor[indexes.armorIndex].femaleTexture.Length - 1;

            SetArmorDirty();
        }

        private void SetArmorDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.armor =
                AvatarScriptableInstance.Avatar.baseSex
                    ? texture.armor[indexes.armorIndex].maleTexture[indexes.armorColorIndex]
                    : texture.armor[indexes.armorIndex].femaleTexture[indexes.armorColorIndex];
                
            AvatarScriptableInstance.Avatar.baseCartoon.armor =
                AvatarScriptableInstance.Avatar.baseSex
                    ? textureCartoon.armor[indexes.armorIndex].maleTexture[indexes.armorColorIndex]
                    : textureCartoon.armor[indexes.armorIndex].femaleTexture[indexes.armorColorIndex];
            
            SetDisplayName(texture.armor[indexes.armorIndex].displayName, indexes.armorColorIndex);
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
        
        #endregion

        
        #region Cape
        
        public void SetCapeType(int index)
        {
            indexes.capeIndex = index;
            // A colour kept from the previous cape survives only when it fits inside the new
            // cape's textureMale array.
            if (indexes.capeColorIndex >= texture.cape[indexes.capeIndex].textureMale.Length)
                indexes.capeColorIndex = 0;
            // Hair visibility is refreshed before the cape is applied, using the colour index kept
            // from the previous cape when it still fits.
            UpdateHairEnabled();
            SetCapeDirty();
        }
        
        public void SetCapeColor(int index)
        {
            // Stepped and wrapped like the clothes colour. Hair visibility is recomputed before
            // the textures so both reflect the new colour.
            indexes.capeColorIndex += index;

            if (indexes.capeColorIndex >= texture.cape[indexes.capeIndex].textureMale.Length)
                indexes.capeColorIndex = 0;

            if (indexes.capeColorIndex < 0)
                indexes.capeColorIndex = texture.cape[indexes.capeIndex].textureMale.Length - 1;

            UpdateHairEnabled();
            SetCapeDirty();
        }

        private void SetCapeDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.cape =
                AvatarScriptableInstance.Avatar.baseSex
                    ? texture.cape[indexes.capeIndex].textureMale[indexes.capeColorIndex]
                    : texture.cape[indexes.capeIndex].textureFemale[indexes.capeColorIndex];
                
            AvatarScriptableInstance.Avatar.baseCartoon.cape =
                AvatarScriptableInstance.Avatar.baseSex
                    ? textureCartoon.cape[indexes.capeIndex].textureMale[indexes.capeColorIndex]
                    : textureCartoon.cape[indexes.capeIndex].textureFemale[indexes.capeColorIndex];
            
            SetDisplayName(texture.cape[indexes.capeIndex].displayName, indexes.capeColorIndex);
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
        
        #endregion


        #region Helmet
        
        public void SetHelmetType(int index)
        {
            // Helmets have one texture array for both sexes, so only its length bounds the colour
            // index.
            indexes.helmetIndex = index;
            if (indexes.helmetColorIndex >= texture.helmet[indexes.helmetIndex].texture.Length)
                indexes.helmetColorIndex = 0;
            UpdateHairEnabled();
            SetHelmetDirty();
        }
        
        public void SetHelmetColor(int index)
        {
            // Stepped and wrapped like the other colours. Because the helmet's colour can hide
            // hair, UpdateHairEnabled runs before SetHelmetDirty.
            indexes.helmetColorIndex += index;

            if (indexes.helmetColorIndex >= texture.helmet[indexes.helmetIndex].texture.Length)
                indexes.helmetColorIndex = 0;

            if (indexes.helmetColorIndex < 0)
                indexes.helmetColorIndex = texture.helmet[indexes.helmetIndex].texture.Length - 1;

            UpdateHairEnabled();
            SetHelmetDirty();
        }

        private void SetHelmetDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.helmet =
                texture.helmet[indexes.helmetIndex].texture[indexes.helmetColorIndex];
                
            AvatarScriptableInstance.Avatar.baseCartoon.helmet =
                textureCartoon.helmet[indexes.helmetIndex].texture[indexes.helmetColorIndex];
            
            SetDisplayName(texture.helmet[indexes.helmetIndex].displayName, indexes.helmetColorIndex);
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }

        #endregion

        
        #region Shield

        /// <summary>
        /// Shields have no colour index and set no display name, so GetDisplayName still reports
        /// the previous part after this call.
        /// </summary>
        public void SetShieldType(int index)
        {
            indexes.shieldIndex = index;
            SetShieldDirty();
        }

        /// <summary>
        /// Sets the normal and side sprites on each avatar base, then notifies the registered
        /// listeners.
        /// </summary>
        private void SetShieldDirty()
        {
            AvatarScriptableInstance.Avatar.baseNormal.shieldNormal =
                texture.shield[indexes.shieldIndex].normal;
            AvatarScriptableInstance.Avatar.baseNormal.shieldSide =
                texture.shield[indexes.shieldIndex].side;
                
            AvatarScriptableInstance.Avatar.baseCartoon.shieldNormal =
                texture.shield[indexes.shieldIndex].normal;
            AvatarScriptableInstance.Avatar.baseCartoon.shieldSide =
                texture.shield[indexes.shieldIndex].side;
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }
        #endregion
        
        
        /// <summary>
        /// Hair is shown only when both the current cape colour and the current helmet colour allow
        /// it, so each cape and helmet needs an isHairEnabled entry per colour. This method also
        /// calls UpdateAvatarInfos, so a cape or helmet change notifies listeners twice.
        /// </summary>
        private void UpdateHairEnabled()
        {
            bool b = texture.cape[indexes.capeIndex].isHairEnabled[indexes.capeColorIndex] && 
                     texture.helmet[indexes.helmetIndex].isHairEnabled[indexes.helmetColorIndex];

            AvatarScriptableInstance.Avatar.baseIsHairEnabled = b;
            
            PlayerAvatarManager.instance.UpdateAvatarInfos();
        }

        /// <summary>
        /// An empty name list gives an empty name. Otherwise the list must have an entry at the
        /// colour index, or the lookup throws.
        /// </summary>
        private void SetDisplayName(IReadOnlyList<string> s, int index)
        {
            _displayName = s.Count > 0 ? s[index] : "";
        }

        public string GetDisplayName() => _displayName;
        
        /// <summary>
        /// Each colour index counts within the texture array of the type index before it;
        /// shieldIndex has no colour partner.
        /// </summary>
        [Serializable]
        public struct PlayerClothesIndexes
        {
            public int clothesIndex;
            public int clothesColorIndex;
            public int armorIndex;
            public int armorColorIndex;
            public int capeIndex;
            public int capeColorIndex;
            public int helmetIndex;
            public int helmetColorIndex;
            public int shieldIndex;
        }
        
        /// <summary>
        /// Holds one array of scriptable entries per part. The regular and cartoon sets share this
        /// layout and are both addressed through PlayerClothesIndexes.
        /// </summary>
        [Serializable]
        public struct PlayerClothesTexture
        {
            public PlayerTextureClothesScriptable[] clothes;
            public PlayerTextureArmorScriptable[] armor;
            public PlayerTextureCapeScriptable[] cape;
            public PlayerTextureHelmetScriptable[] helmet;
            public PlayerTextureShieldScriptable[] shield;
        }
    }
}
