/*
 * A damageable object that breaks. StartChar moves it from the Default layer to Shootable and,
 * when a Kickable is attached, routes kicks into damage. When killed, it plays a destroy sound,
 * invokes onDestroy and grants environmental score. It then spawns elemental pickups from
 * elementsMade, around its position or inside a box collider, and removes itself. Each hit also
 * plays destruction audio and can spawn hit particles.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;
public class Breakable : CharacterZero
{
    public BoxCollider boundsToSpawnParticlesOnDeath;

    public ElementalDataPins[] elementsMade;

    internal Kickable kickableComponent;
    public int showParticlesAfterDead=0;
    public EventReference destroySound;
    public UnityEvent onDestroy;

    public override void StartChar()
    {
        base.StartChar();//it's the only way that a breakable can receive damage
        if (gameObject.layer == LayerMask.NameToLayer("Default"))
        {
            gameObject.layer = LayerMask.NameToLayer("Shootable");
        }
        kickableComponent = GetComponent<Kickable>();
        if (kickableComponent)
        {
            // Kicks reach WasKicked through the Kickable's callback.
            kickableComponent.wasKickedCall += WasKicked;
        }
    }

    /// <summary>
    /// Damages only while health is above zero, then disables the Kickable so it takes no further
    /// kicks; returns 1 in every case.
    /// </summary>
    internal virtual int WasKicked(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection)
    {
        if (healthCurrent > 0)
        {
            DoDamage(damageValue, contactPoint, damageType, hitDirection);
            kickableComponent.enabled = false;
        }
        return 1;
    }


    internal override void GetKilled(DeathType killcode = DeathType.standard)
    {
        // A set destroySound replaces the element-based destroy sound.
        if (!destroySound.IsNull)
        {
            FMODUnity.RuntimeManager.PlayOneShot(destroySound, transform.position);
        }
        else
        {
            AudioManager.instance.PlayDestroySound(elementsMade, transform.position);
        }
        onDestroy.Invoke();
        base.GetKilled(killcode);
        ScoreSystem.GrantScore(ScoreSystem.ScoreType.Environmental, transform.position);
        AudioManager.instance.PlayElementDestructionSound(elementsMade, transform);
        //drop stuff
        foreach (ElementalDataPins eAtt in elementsMade)
        {
            for (int i = 0; i < eAtt.quantityToSpawn; i++)
            {
                // Default spawn spot is a random offset around the position; a bounds box, when
                // set, replaces it.
                Vector3 tarVec=transform.position+u.RandomVec3(-0.25f);

                if (boundsToSpawnParticlesOnDeath)
                {
                    tarVec = RandomPointInBounds(boundsToSpawnParticlesOnDeath, boundsToSpawnParticlesOnDeath.transform)+ u.RandomVec3(-0.125f);
                }

                PoolManager.CreateElementalAt(tarVec, eAtt.element);
            }
        }
        RemoveThisObject();
    }
    /// <summary>
    /// Subclasses override this to keep the object instead of destroying it.
    /// </summary>
    public virtual void RemoveThisObject()
    {
        Destroy(gameObject);
    }

    //CharacterZero overridings
    public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero attacker = null)
    {
        bool invflag=base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);

        AudioManager.instance.PlayElementDestructionSound(elementsMade, transform);

        // Spawns this many hit effects per hit: the first element's, or a tag-based effect when no
        // elements are set.
        if (showParticlesAfterDead > 0)
        {
            for (int i = 0; i < showParticlesAfterDead; i++)
            {
                if (elementsMade.Length > 0)
                {
                    PoolManager.CreateElementalAt(contactPoint, elementsMade[0].element, true);
                }
                else
                {
                    PoolManager.instance.BulletHitOnObject(transform.tag, contactPoint);
                }
            }
        }

        return invflag;
    }

    /// <summary>
    /// Picks a uniform point in the collider's world-axis bounds and returns the collider's closest
    /// point to it, which moves the point onto the surface when it falls outside a rotated box;
    /// transform is not read.
    /// </summary>
    public static Vector3 RandomPointInBounds(BoxCollider boxCollider, Transform transform)
    {
        Bounds bounds = boxCollider.bounds;

        var randomVector = new Vector3(
            UnityEngine.Random.Range(bounds.min.x, bounds.max.x),
            UnityEngine.Random.Range(bounds.min.y, bounds.max.y),
            UnityEngine.Random.Range(bounds.min.z, bounds.max.z)
            );

        // Find a point on the bounds closest to the random unbound 
        // point and return it
        var pointOnBounds = boxCollider.ClosestPoint(randomVector);
        return pointOnBounds;
    }

    public void QuickPlayAudio(string evtAddress)
    {
        AudioManager.instance.PlayAudio(evtAddress, this.gameObject);
    }
}

[System.Serializable]
public class ElementalDataPins
{
    public PoolManager.ElementType element;
    /// <summary>
    /// Six pickups per element by default.
    /// </summary>
    public int quantityToSpawn=6;
}
