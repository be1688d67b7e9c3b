using System.Collections.Generic;
using UnityEngine;

namespace _000_Game
{
    public class PlayerBloodOnScreen : MonoBehaviour
    {
        public static PlayerBloodOnScreen I;

        public List<GameObject> _listBloods;
        public List<GameObject> _listEnemyBlood;
        public List<GameObject> _listAcid;
        public List<GameObject> _listFinalBlow;

        private int _index;
        private int _indexb;
        private int _indexc;

        public bool skipsIfNoBloodMode = true;
	
        private void Awake()
        {
            if (I)
            {
                enabled = false;
                return;
            }

            I = this;
        }

        public void NewBlood()
        {
            // Skipped only when skipsIfNoBloodMode is on and the red-blood setting is off.
            if (skipsIfNoBloodMode && !MadMulletCopTM.instance.UsesRedBloodSetting()) return;
            
            // The index moves before use, so with three objects calls pick 1, 2, 0, 1.
            _index++;
            if (_index >= _listBloods.Count) _index = 0;

            // An object still active is left alone but its slot is used up, so the next call moves
            // on.
            if(_listBloods[_index].activeInHierarchy) return;
            
            _listBloods[_index].SetActive(false);
            _listBloods[_index].SetActive(true);
        }

        public void NewAcid()
        {
            _indexb++;
            if (_indexb >= _listAcid.Count) _indexb = 0;

            if(_listAcid[_indexb].activeInHierarchy) return;
            
            _listAcid[_indexb].SetActive(true);
        }

        public ParticleSystem fireDamageEffect;

        public void ShowFireEffect()
        {
            fireDamageEffect.Play();
        }


        internal void NewEnemyBlood()
        {
            // Enemy blood always follows the red-blood setting.
            if (!MadMulletCopTM.instance.UsesRedBloodSetting()) return;
            
            _indexc++;
            if (_indexc >= _listEnemyBlood.Count) _indexc = 0;

            if(_listEnemyBlood[_indexc].activeInHierarchy) return;
            
            _listEnemyBlood[_indexc].SetActive(true);
        }

        private int indexfb;


        internal void NewFinalBlow()
        {
            indexfb++;
            if (indexfb >= _listFinalBlow.Count) indexfb = 0;

            if (_listFinalBlow[indexfb].activeInHierarchy) return;
            
            _listFinalBlow[indexfb].SetActive(true);
        }

        /// <summary>
        /// Hides every final-blow object but keeps the index, so the next call continues from where
        /// it was.
        /// </summary>
        internal void ResetFinalBlow()
        {
            foreach (var item in _listFinalBlow)
            {
                item.SetActive(false);
            }
        }
    }
}
