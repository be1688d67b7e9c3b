/*
 * Collects every ICastRaycast on this object and its children once in Awake. Each public call is
 * then passed to all of them in list order, so callers drive the whole set through this one
 * component. Init, InitConverted and StopRaycasting therefore depend on Awake having run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _000_Game
{
    public class CastRaycastGroup : MonoBehaviour
    {
        /// <summary>
        /// Rebuilt in Awake, so any entries set in the inspector are replaced.
        /// </summary>
        [SerializeField] List<ICastRaycast> listCastRaycasts;

        void Awake()
        {
            listCastRaycasts = new List<ICastRaycast>();
            // GetComponentsInChildren also returns casters on this object itself.
            var castRaycasts = GetComponentsInChildren<ICastRaycast>();
            for (int i = 0; i < castRaycasts.Length; i++)
            {
                listCastRaycasts.Add(castRaycasts[i]);
            }
        }

        public void Init(Vector3 otherForward)
        {
            for (int i = 0; i < listCastRaycasts.Count; i++)
            {
                listCastRaycasts[i].Init(otherForward);
            }
        }

        /// <summary>
        /// Forwards the direction unchanged to each caster's InitConverted.
        /// </summary>
        public void InitConverted(Vector3 otherForward)
        {
            for (int i = 0; i < listCastRaycasts.Count; i++)
            {
                listCastRaycasts[i].InitConverted(otherForward);
            }
        }

        public void StopRaycasting()
        {
            for (int i = 0; i < listCastRaycasts.Count; i++)
            {
                listCastRaycasts[i].StopRaycasting();
            }
        }
    }
}
