/*
 * Stores two transform snapshots for a HUD object, original and onPlay, and moves the object to
 * one of them. Ticking saveOriginal or saveOnPlay in the inspector captures the current position,
 * rotation and scale into that snapshot and clears the tick, so each acts as a one-shot button.
 * Start applies a snapshot when play begins, and SetShowOriginal switches between them at runtime.
 */
using System;
using UnityEngine;

namespace _000_Game
{
    public partial class SaveHudConfigs : MonoBehaviour
    {
        [SerializeField] private bool saveOriginal;
        [SerializeField] private bool saveOnPlay;
        [SerializeField] private CustomTransform original;
        [SerializeField] private CustomTransform onPlay;
        /// <summary>
        /// Show reads this field to choose the snapshot it places the object at.
        /// </summary>
        [SerializeField][Space] private bool showOriginal = true;

        private void OnValidate()
        {
            if (!saveOriginal && !saveOnPlay) return;

            Transform thisTransform = transform;
            
            if (saveOriginal)
            {
                original.pos = thisTransform.position;
                original.rot = thisTransform.rotation;
                original.scale = thisTransform.localScale;
                saveOriginal = false;
                Debug.Log($"Saved <color=green>Original</color> transform of {transform.name}");
                
                Show(true);
            }

            if (saveOnPlay)
            {
                onPlay.pos = thisTransform.position;
                onPlay.rot = thisTransform.rotation;
                onPlay.scale = thisTransform.localScale;
                saveOnPlay = false;
                Debug.Log($"Saved <color=red>OnPlay</color> transform of {transform.name}");
                
                Show(false);
            }
        }

        private void Start()
        {
            Show(false);
        }

        public void SetShowOriginal(bool b)
        {
            showOriginal = b;
            Show(showOriginal);
        }

        public void Show(bool b)
        {
            
            // Nothing moves while either snapshot has a z scale of zero, as a never-captured
            // snapshot does with its default zero vector.
            if (original.scale.z == 0 || onPlay.scale.z == 0) return;
        
            Transform thisTransform = transform;
            
            thisTransform.position = showOriginal ? original.pos : onPlay.pos;
            thisTransform.rotation = showOriginal ? original.rot : onPlay.rot;
            thisTransform.localScale = showOriginal ? original.scale : onPlay.scale;
        }
        
        [Serializable]
        public class CustomTransform
        {
            public Vector3 pos;
            public Quaternion rot;
            public Vector3 scale;
        }
    }
}
