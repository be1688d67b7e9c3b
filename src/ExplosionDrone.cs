/*
 * Runs a one-shot explosion in Start. It plays its sound, grows when the player has the
 * bigger-explosion upgrade, then damages the CharacterZero components on colliders inside a
 * sphere, with falloff by distance. Afterwards it notifies the camera and destroys its object
 * after objectlifetime seconds. With dumbNoDamage set it only plays the sound and skips the
 * damage, the camera notice and the destruction.
 */
using FMODUnity;
using UnityEngine;
using static _000_Game.IAttackable;

public class ExplosionDrone : MonoBehaviour
{
    public CharacterZero.DamageType damageType = CharacterZero.DamageType.Explosion;

    public float radius;

    public float explosionDamage;

    public LayerMask layersToHit;

    private _000_Game.IAttackable[] _arrColliders;

    public EventReference explosionSound;

    public bool skipPlayer = true;

    public bool isBeaconHackable;

    public bool dumbNoDamage;

    public bool showWhiteBlink = true;

    public float objectlifetime = 4f;

    public Transform objToResize;

    private void Awake()
    {
        _arrColliders = GetComponents<_000_Game.IAttackable>();
    }

    private void Start()
    {
        AudioManager.instance.PlayAudio(explosionSound, transform.position);

        if(dumbNoDamage)
        {
            return;
        }

        // The upgrade only applies to explosions that skip the player.
        if (this.skipPlayer)
        {
            if (MainPlayer.instance && PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.BiggerExplosion))
            {
                this.radius *= 2;

                if (objToResize)
                {
                    objToResize.localScale = objToResize.localScale * 2;
                }

                InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.BiggerExplosion, 1f);

                // The spark count follows the doubled radius: a radius of 3 becomes 6 and gives 36
                // fire elements.
                int numOfSparks = Mathf.RoundToInt(6f * this.radius);

                pan.PlatformManager.IsConsole();

                for (int j = 0; j < numOfSparks; j++)
                {
                    PoolManager.CreateElementalAt(this.transform.position + u.RandomVec3(-0.25f), (pelderen.Utils.headOrTails() ? PoolManager.ElementType.Fire1 : PoolManager.ElementType.Fire2));
                }
            }
        }

        Vector3 pos = this.transform.position;

        Collider[] hitColliders = Physics.OverlapSphere(pos, radius, layersToHit);

        // There is one pass per collider returned, so an object with several colliders in range is
        // damaged once for each collider.
        foreach (var item in hitColliders)
        {
            float distance = Vector3.Distance(pos, item.transform.position);
            // The falloff factor is (radius - distance) / radius, measured to each collider's
            // transform position. A radius of 4 and a distance of 1 give 0.75, and anything at or
            // past the edge is clamped to 0.05, so each hit deals at least 5% of explosionDamage.
            distance = (this.radius - distance) / this.radius;
            distance = Mathf.Clamp(distance, 0.05f, 1f);

            foreach (CharacterZero character in item.transform.GetComponents<CharacterZero>())
            {
                if (!skipPlayer || !MainPlayer.IsMainPlayer(character.gameObject))
                {
                    // The outer check lets the player through only when skipPlayer is false, so
                    // this half-damage branch is reached only by explosions that do not skip the
                    // player.
                    if (isBeaconHackable && MainPlayer.IsMainPlayer(character.gameObject) && PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.BeaconHack))
                    {
                        character.DoDamage(explosionDamage * distance * 0.5f, this.transform.position, this.damageType, item.transform.position - this.transform.position);
                        InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.MineHack, 1f);
                    }
                    else
                    {
                        character.DoDamage(explosionDamage * distance, transform.position, this.damageType, item.transform.position - transform.position);
                    }
                }
            }
        }
        PlayerCameraControl.ExplosionHappenedAt(this.transform.position, this.explosionDamage, showWhiteBlink);
        Destroy(this.gameObject, objectlifetime);
    }
}
