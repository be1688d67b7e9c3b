/*
 * Gives each MonoBehaviour subclass T a single instance, reached through Instance and found or
 * created on first use. The first access searches the scene, keeps one match, destroys the other
 * components, or creates a new GameObject when none exist. Later accesses return the cached
 * instance. Once quitting has begun, Instance returns null rather than creating anything.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace _000_Game
{
    public abstract class Singleton<T> : Singleton where T : MonoBehaviour
    {
        [NotNull] 
        private static readonly object Lock = new object();
        
        [CanBeNull] 
        private static T _instance;
        [NotNull]
        public static T Instance
        {
            get
            {
                if (Singleton.Quitting)
                {
                    return default(T);
                }
                else
                {
                    lock (Lock)
                    {
                        // Because T is a MonoBehaviour, this uses Unity's overloaded equality, so
                        // a destroyed cached instance reads as null and causes a new search.
                        if (_instance != null)
                            return _instance;
                        T[] instances = FindObjectsOfType<T>();
                        int length = instances.Length;
                        if (length > 0)
                        {
                            if (length == 1)
                            {
                                T local = instances[0];
                                _instance = local;
                                return local;
                            }
                            // Only the extra components are destroyed, not their GameObjects. The
                            // first element of the returned array is the one kept.
                            for (int index = 1; index < instances.Length; ++index)
                                UnityEngine.Object.Destroy(instances[index]);
                            T local1 = instances[0];
                            _instance = local1;
                            return local1;
                        }
                        else
                        {
                            T instance = new GameObject(
                                $"({nameof(Singleton)}){typeof(T)}").AddComponent<T>();
                            _instance = instance;
                            return instance;
                        }
                    }
                }
            }
        }
        
        
        [SerializeField] private bool persistent = true;
        /// <summary>
        /// Awake is private, so subclasses do their setup in OnAwake, which runs after the optional
        /// DontDestroyOnLoad.
        /// </summary>
        private void Awake()
        {
            if (persistent) DontDestroyOnLoad(gameObject);
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }
    }
    
    public abstract class Singleton : MonoBehaviour
    {
        public static bool Quitting { get; private set; }

        /// <summary>
        /// Quitting is static and shared by every singleton type, so the first Singleton component
        /// to receive the quit message makes every Instance getter return null.
        /// </summary>
        private void OnApplicationQuit() => Quitting = true;
    }
}
