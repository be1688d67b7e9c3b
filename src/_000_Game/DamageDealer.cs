/*
 * Resolves a projectile hit. The hit is first passed to every IAttackable on the struck object.
 * For a bullet, the method then spawns hit effects, may disable this object, damages each
 * CharacterZero there, and reports kills or a miss to the bullet and to audio. As an IAttacker it
 * also supplies the Attack that damage takers read. Explosive rolls scale the flat damage field,
 * not Attack.Damage.
 */
using UnityEngine;

namespace _000_Game
{
    public class DamageDealer : MonoBehaviour, IAttackable, IAttacker
    {
        Attack _attack;
        [SerializeField] AttackScriptable defaultAttack;
        public CharacterZero.DamageType damageType;
        public bool isExplosiveByDefault;
        public float damage = 10;
        public GameObject instantiateOnHit;
        public bool useHandgunHeavyPush;
        public float fireAmmount;

        private void Awake()
        {
            // An assigned asset wins; otherwise the 10-damage fallback is used.
            _attack = defaultAttack != null ? defaultAttack.ThisAttack() : Attack.NewAttack();
        }

        public Attack Attack => _attack;

        public void SetAttack(Attack a)
        {
            _attack = a;
        }

        public void OnAttacked(GameObject attacker, RaycastHit hit, Vector3 dir, Bullet bullet)
        {
            OnAttackedConsequence(attacker, hit.transform, hit.point, dir, bullet);
        }

        public void OnAttacked(GameObject attacker, Collider collider, Vector3 dir, Bullet bullet)
        {
            // A collider hit has no contact point, so the bullet's current position is used as the
            // hit point. The bullet must therefore be non-null on this path.
            OnAttackedConsequence(attacker, collider.transform, bullet.transform.position, dir, bullet);
        }

        public void OnAttackedConsequence(GameObject attacker, Transform hit, Vector3 hitpoint, Vector3 dir, Damager bullet)
        {
            // Each IAttackable on the struck object receives the collider overload. The cast to
            // Bullet yields null when the Damager is some other type.
            foreach (var c in hit.transform.GetComponents<IAttackable>())
            {
                c.OnAttacked(attacker, hit.GetComponent<Collider>(), dir, bullet as Bullet);
            }

            // The rest is a bullet's (the first game's characters); a projectile of the second
            // game has none, and its targets took the hit above.
            if (!bullet) return;

            // Only player bullets can roll the explosive effect, and the roll happens once per
            // hit, not once per character.
            bool pirokika = bullet.isPlayer && PlayerDataHelper.instance.GetExplosiveBulletChance();

            if (instantiateOnHit) Instantiate(instantiateOnHit, hitpoint, Quaternion.identity, this.transform.parent);
            if (pirokika)
                Instantiate(Resources.Load("effects/explosive bullet explosion") as GameObject, hitpoint,
                    Quaternion.identity, transform.parent);

            // Effects are spawned before the projectile disables itself; the damage loop below
            // still runs on the same call.
            if (_attack != null && _attack.IsDisableable) gameObject.SetActive(false);

            int hitCount = 0;
            foreach (var c in hit.transform.GetComponents<CharacterZero>())
            {
                // Characters marked damageable by player only ignore non-player bullets.
                if (!bullet.isPlayer && c.isDamageableByPlayerOnly) continue;

                bool wasAlive = c.healthCurrent > 0;
                float damageAmmount = damage;

                // With damage 10, an explosive hit deals 20 to a bonus-resistant character and 100
                // to any other.
                if (pirokika)
                {
                    if (c.isDamageBonusResistant)
                    {
                        damageAmmount = damage * 2;
                    }
                    else
                    {
                        damageAmmount = damage * 10;
                    }
                }

                float forcePush = 1;
                // Heavy push scales the push 32 times. The push always points along this object's
                // forward, not along dir.
                if (useHandgunHeavyPush)
                {
                    forcePush = 32;
                }
                
                var killshot = c.DoDamage(damageAmmount, hitpoint, damageType, transform.forward * forcePush, bullet.bulletOwner);

                if (bullet.isPlayer)
                {
                    if (pirokika)
                        damageType = CharacterZero.DamageType.Explosion;
                }

                // Only characters for which DoDamage returns true are counted. If none does, the
                // bullet and audio are told nothing was hit, even when damage was dealt.
                if (killshot)
                {
                    bullet.HitATarget(c);
                    hitCount += 1;
                    AudioManager.instance.BulletHitATarget(hitpoint, c);
                }
            }

            if (hitCount == 0)
            {
                bullet.HitATarget(null);
                AudioManager.instance.BulletHitAnObject(hitpoint, hit.transform);
            }
        }
    }
}
