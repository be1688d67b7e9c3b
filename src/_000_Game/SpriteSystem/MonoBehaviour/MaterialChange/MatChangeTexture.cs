/*
 * Cycles this mesh's main texture through an array at a fixed interval. Awake grabs a per-renderer
 * material and builds the wait once. OnEnable and SetTextureArray both go through
 * SetCoroutineDirty, which shows the first texture at once and starts the stepping coroutine if
 * none is running. OnDisable stops it, so each enable starts again from the first texture.
 */
using System.Collections;
using UnityEngine;

namespace _000_Game.SpriteSystem.MonoBehaviour.MaterialChange
{
    public class MatChangeTexture : UnityEngine.MonoBehaviour
    {
        [SerializeField] private bool   loop = true;
        [SerializeField] private float  timeBetweenChanges = 0.1f;
        [SerializeField] private Texture[] arrTextures;

        private Coroutine       _coroutine;
        private WaitForSeconds  _wait;
        private Material        _mat;

        private void Awake()
        {
            _mat = GetComponent<MeshRenderer>().material;
            // Built once here, so changing timeBetweenChanges later does not change the interval.
            _wait = new WaitForSeconds(timeBetweenChanges);
        }

        private void OnEnable()
        {
            SetCoroutineDirty();
        }

        private void SetCoroutineDirty()
        {
            // An empty array leaves the texture as it is and starts nothing.
            if (arrTextures.Length == 0) return;

            _mat.mainTexture = arrTextures[0];
            if (_coroutine == null)
                _coroutine = StartCoroutine(ChangeTexture());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
            _coroutine = null;
        }

        private IEnumerator ChangeTexture()
        {
            // The length is read once when the coroutine starts.
            for (int length = arrTextures.Length, i = 0; i < length; i++)
            {
                // The first wait reassigns index 0, which is already shown, so it stays up for two
                // intervals. With three textures looping, the sequence is 0, 0, 1, 2, 0, 1, 2.
                yield return _wait;
                _mat.mainTexture = arrTextures[i];
                if (loop && i == length - 1)
                    i = -1;
            }

            // Reached only when loop is off, after the last texture is shown.
            _coroutine = null;
        }

        /// <summary>
        /// Shows the new first texture immediately. A cycle already running restarts on the new
        /// array.
        /// </summary>
        public void SetTextureArray(Texture[] tex)
        {
            arrTextures = tex;
            // The running coroutine holds the old array length, and SetCoroutineDirty starts a new
            // one only when the handle is null, so the old coroutine must be stopped and the
            // handle cleared first.
            StopAllCoroutines();
            _coroutine = null;
            SetCoroutineDirty();
        }
    }
}
