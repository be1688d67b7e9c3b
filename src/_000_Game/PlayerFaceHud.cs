/*
 * Drives a HUD face image. A face entry is looked up by identifier, and the sprite inside it is
 * chosen by comparing the player's current health with a list of thresholds. An alternative sprite
 * set is used when the sp flag is on. While the component is enabled, a coroutine glances left and
 * right and then back to front through the same lookup, with the identifiers Left, Right and
 * Front, so faceConfigs needs entries with those identifiers. A face change with shouldStopLooking
 * ends that loop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace _000_Game
{
    public class PlayerFaceHud : MonoBehaviour
    {
        public static PlayerFaceHud I;
        
        [Header("Face References Config")]
        [SerializeField] private PlayerFaceConfigs[] faceConfigs;
        
        
        [Header("HP Threshold Config")] [Space(15)]
        [SerializeField] private float[] hpThresholds;
        
        
        [Header("Side Looking Config")] [Space(15)]
        [SerializeField] private float sideLookingChangeSpeed;
        private WaitForSeconds _sideLookingChangeSpeedWait;
        
        [SerializeField] private float sideLookingLoopDelay;
        private WaitForSeconds _sideLookingLoopDelayWait;
        
        private Coroutine _sideLookingCoroutine;
        private GameObject _thisGo;
        
        
        [Header("Other References")] [Space(15)]
        [SerializeField] private Image faceImage;
        [SerializeField] private bool isSpFace;
        
        
      #region Metodos
        
        /// <summary>
        /// Copies each entry's identifier from its normal scriptable, so the identifier follows the
        /// asset and any manual edit to it is overwritten.
        /// </summary>
        private void OnValidate()
        {
            for (int i = 0; i < faceConfigs.Length; i++)
            {
                if (faceConfigs[i].normal)
                {
                    faceConfigs[i].identifier = faceConfigs[i].normal.identifier;
                }
            }
        }

        private void Awake()
        {
            I = this;

            _thisGo = gameObject;
            
            // The wait objects are built once here, so changing either delay after Awake has no
            // effect.
            _sideLookingChangeSpeedWait = new WaitForSeconds(sideLookingChangeSpeed);
            _sideLookingLoopDelayWait = new WaitForSeconds(sideLookingLoopDelay);
        }
        
        private void OnEnable()
        {
            StartSideLooking();
        }

        private void OnDisable()
        {
            StopSideLooking();
        }

        public void SetSpFace(bool b)
        {
            isSpFace = b;
        }
        
        /// <summary>
        /// Linear search in which the first matching identifier wins. An unknown identifier changes
        /// nothing, not even the looking loop.
        /// </summary>
        public void SetFace(string identifier, bool shouldStopLooking)
        {
            for (int i = 0; i < faceConfigs.Length; i++)
            {
                if (faceConfigs[i].identifier != identifier) continue;
                
                SetFace(i, shouldStopLooking);

                break;
            }
        }

        private void SetFace(int index, bool shouldStopLooking)
        {
            // The first threshold that the current health exceeds gives the sprite index. With
            // thresholds 75, 50, 25, 0 and health 60, index 0 is skipped and arrFaces[1] is shown.
            // If health is at or below every threshold, the sprite stays as it was.
            for (int i = 0; i < hpThresholds.Length; i++)
            {
                if (PlayerLife.I.CurrentHealth <= hpThresholds[i]) continue;

                // Entries without an sp asset use the normal set whatever isSpFace says.
                if (!faceConfigs[index].sp)
                {
                    faceImage.sprite = faceConfigs[index].normal.arrFaces[i];
                    break;
                }
                
                faceImage.sprite = isSpFace 
                    ? faceConfigs[index].sp.arrFaces[i] 
                    : faceConfigs[index].normal.arrFaces[i];
                
                break;
            }

            if (shouldStopLooking)
            {
                StopCoroutine(_sideLookingCoroutine);
                _sideLookingCoroutine = null;
            }
        }
        
        private IEnumerator SideLookingLoop()
        {
            yield return _sideLookingLoopDelayWait;

            bool left = true;
            string leftString = "Left";
            string rightString = "Right";
            string frontString = "Front";
            
            while (_thisGo.activeInHierarchy)
            {
                // Picks a random first side, shows the opposite side next, then returns to front
                // before the longer pause.
                left = Random.Range(0, 2) == 0;
                SetFace(left ? leftString : rightString, false);
                yield return _sideLookingChangeSpeedWait;
                
                SetFace(!left ? leftString : rightString, false);
                yield return _sideLookingChangeSpeedWait;
                
                SetFace(frontString, false);
                yield return _sideLookingLoopDelayWait;
            }
        }

        private void StartSideLooking()
        {
            if (_sideLookingCoroutine != null) return;

            // Started by method name. The handle check above blocks a second loop while one is
            // stored.
            _sideLookingCoroutine = StartCoroutine(nameof(SideLookingLoop));
        }

        private void StopSideLooking()
        {
            if (_sideLookingCoroutine == null) return;
            
            StopCoroutine(_sideLookingCoroutine);
            _sideLookingCoroutine = null;
        }
        
      #endregion

        [System.Serializable]
        public class PlayerFaceConfigs
        {
            public string identifier;
            public PlayerFaceHudScriptable normal;
            public PlayerFaceHudScriptable sp;
        }
    }
}
