/*
 * On Throw, copies a throwable weapon's damage and effect flags into one reused Attack and fires
 * the animator's Throw trigger. After throwDelay seconds it loads the weapon's throw prefab from
 * Resources, takes an instance from the pool, places it at throwSpawnPosition, and initialises its
 * projectile movement and damage. A new Throw during the delay stops the pending spawn, so only
 * the latest throw produces a projectile.
 */
using UnityEngine;
namespace _000_Game {
    public class PlayerWeaponThrow : MonoBehaviour {
        [SerializeField] 
        private float throwDelay = 0.09f;
        
        [SerializeField]
        private Transform throwSpawnPosition;

        private Coroutine _coroutine;
        private WaitForSeconds _wait;
        
        private WeaponScriptable _weapon;
        private string _prefabPath;
        /// <summary>
        /// One Attack created in Awake and overwritten by each throw.
        /// </summary>
        private Attack _attack;

        private static readonly int ThrowTrigger = Animator.StringToHash("Throw");

        private void Awake() {
            _wait = new WaitForSeconds(throwDelay);
            _attack = Attack.NewAttack();
        }

        public void Throw(WeaponScriptable w, Animator a) {
            if (!w.canThrow) {
                return;
            }

            _prefabPath = w.throwPrefab;

            _attack.Damage = w.throwDamage;
            _attack.Dizzy = w.canDizzy;
            _attack.KnockDown = w.canKnockDown;
            _attack.PushBack = w.canPushBack;

            // Stopping the pending coroutine means repeated throws within throwDelay spawn only
            // once, with the latest weapon's prefab and values.
            if (_coroutine != null) {
                StopCoroutine(_coroutine);
                _coroutine = null;
            }

            a.SetTrigger(ThrowTrigger);
            _coroutine = StartCoroutine(ThrowCoroutine());

        }


        private System.Collections.IEnumerator ThrowCoroutine() {
            yield return _wait;

            var loadedPrefab = Resources.Load<Transform>(_prefabPath);
            if (!loadedPrefab) {
                Debug.LogError($"Throw prefab not found! Please check if there's any at the path <color=green>{_prefabPath}</color>");
                yield break;
            }
            
            var go = Singleton<PoolManager>.Instance.GetInstance(loadedPrefab);
            go.position = throwSpawnPosition.position;
            go.rotation = throwSpawnPosition.rotation;
            go.GetComponent<ProjectileMovement>().Init();
            go.GetComponent<DamageDealer>().SetAttack(_attack);
            _coroutine = null;
        }
    }
}
