/*
 * A damageable character built on CharacterZero. Every hit fires an event, flashes the sprite
 * renderer between unlit and default materials, and may play a one-shot damage animation and spawn
 * pooled blood. LateUpdateChar restores the looping idle animation once the damage animation ends.
 * On death it fires an event, spawns an explosion under the same parent, and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeatBall : CharacterZero
{
    private Sprite[] iddleSprites;
    public Sprite[] damageSprites;
    public ZLSprite43 zlspr;
    public bool showBloodOnHit = false;
    public Material unlitMaterial;
    public Material defaultMaterial;
    private bool onDmg;
    public float timeMaterialChange = 0.1f;
    public UnityEngine.Events.UnityEvent onDamageEvent;
    public UnityEngine.Events.UnityEvent onKilledEvent;
    public GameObject explosionRef;
    public FMODUnity.EventReference soundOnDeath;

    public override void AwakeChar()
    {
        base.AwakeChar();
        if (!zlspr)
        {
            zlspr = GetComponent<ZLSprite43>();
        }
        // The starting sprite set is saved as the idle animation so it can be restored after a
        // damage animation.
        iddleSprites = zlspr.sprites;

    }

    public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero damager)
    {
        // The hit effects play before the base damage logic, whatever that logic returns.
        PlayDamage(contactPoint, hitDirection);
        return base.DoDamage(damageValue, contactPoint, damageType, hitDirection, damager);
    }

    public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection)
    {
        PlayDamage(contactPoint, hitDirection);
        return base.DoDamage(damageValue, contactPoint, damageType, hitDirection);
    }

    public void PlayDamage(Vector3 pos, Vector3 direction)
    {
        if (onDamageEvent != null)
        {
            onDamageEvent.Invoke();
        }
        StartCoroutine(TrocarMaterialPorTempo(zlspr.GetSpriteRenderer()));
        // Without damage sprites, the idle animation keeps playing and onDmg stays false.
        if (damageSprites.Length > 0)
        {
            zlspr.PlayAnimationNow(damageSprites);
            zlspr.loop = false;
            onDmg = true;

        }
        if (showBloodOnHit)
        {
            // Blood needs both the per-object switch and the global blood setting.
            if (GameDataHelper.i.useKriptoFXBlood)
            {
                // 57.29578 converts radians to degrees. A hit direction of (0,0,1) gives 0 + 180 =
                // 180, and the pooled blood is rotated to 270 around Y.
                float angY = Mathf.Atan2(direction.x, direction.z) * 57.29578F + 180;

                PoolManager.instance.GetKriptoPooledBlood(pos, Quaternion.Euler(0, angY + 90, 0));

            }
        }
    }
    /// <summary>
    /// Swaps the material six times with five waits in between, ending on the default. With 0.1 s
    /// per step, the flash lasts 0.5 s.
    /// </summary>
    private IEnumerator TrocarMaterialPorTempo(Renderer part)
    {
        part.material = unlitMaterial;
        yield return new WaitForSeconds(timeMaterialChange);

        part.material = defaultMaterial;
        yield return new WaitForSeconds(timeMaterialChange);

        part.material = unlitMaterial;
        yield return new WaitForSeconds(timeMaterialChange);

        part.material = defaultMaterial;
        yield return new WaitForSeconds(timeMaterialChange);

        part.material = unlitMaterial;
        yield return new WaitForSeconds(timeMaterialChange);

        part.material = defaultMaterial;
    }
    public override void LateUpdateChar()
    {
        base.LateUpdateChar();
        // Once the non-looping damage animation ends, the idle animation goes back to looping.
        if (onDmg)
        {
            if (zlspr.AnimationEnded())
            {
                zlspr.PlayAnimationNow(iddleSprites);
                zlspr.loop = true;
                onDmg = false;
            }
        }
    }
    internal override void GetKilled(DeathType killcode = DeathType.standard)
    {
        if (onKilledEvent != null)
        {
            onKilledEvent.Invoke();
        }
        // The explosion is spawned after the base death logic, at this object's position and under
        // its parent. Destroy then removes this object.
        base.GetKilled(killcode);
        Instantiate(explosionRef, transform.position, transform.rotation, transform.parent);
        Destroy(gameObject);
    }
}
