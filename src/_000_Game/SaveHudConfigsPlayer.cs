/*
 * Works as a two-snapshot layout tool like SaveHudConfigs, but OnValidate does all the work. It
 * captures any ticked snapshot, clears the tick, and then applies the snapshot chosen by
 * showOriginal. Show sets that flag and reruns OnValidate, so runtime calls take the same path.
 * There is no Start here, so the object stays where the scene put it until Show or an inspector
 * edit runs.
 */
using System;
using UnityEngine;

namespace _000_Game
{
    public class SaveHudConfigsPlayer : MonoBehaviour
    {
        [SerializeField] private bool saveOriginal;
        [SerializeField] private bool saveOnPlay;
        [SerializeField] private CustomTransform original;
        [SerializeField] private CustomTransform onPlay;
        [SerializeField][Space] private bool showOriginal = true;

        private void OnValidate()
        {
            Transform thisTransform = transform;
            
            if (saveOriginal)
            {
                original.pos = thisTransform.position;
                original.rot = thisTransform.rotation;
                original.scale = thisTransform.localScale;
                saveOriginal = false;
                Debug.Log($"Saved <color=green>Original</color> transform of {transform.name}");
            }

            if (saveOnPlay)
            {
                onPlay.pos = thisTransform.position;
                onPlay.rot = thisTransform.rotation;
                onPlay.scale = thisTransform.localScale;
                saveOnPlay = false;
                Debug.Log($"Saved <color=red>OnPlay</color> transform of {transform.name}");
            }

            // Placement waits until both snapshots have a non-zero z scale, since an uncaptured
            // snapshot keeps a zero scale.
            if (original.scale.z == 0 || onPlay.scale.z == 0) return;
        
            thisTransform.position = showOriginal ? original.pos : onPlay.pos;
            thisTransform.rotation = showOriginal ? original.rot : onPlay.rot;
            thisTransform.localScale = showOriginal ? original.scale : onPlay.scale;
        }

        public void Show(bool b)
        {
            showOriginal = b;
            OnValidate();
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
