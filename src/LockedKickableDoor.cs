/*
 * A kickable door that stays shut until all its chains fall; each chain's wasKilled event lowers
 * numchains, and the last one opens the door. Once the player is fully ready, Update checks a
 * single time for the door-locker upgrade and shows a lock whose destruction damages every
 * remaining chain. That lock path also runs at once in kick-only endless mode, and in no-dash mode
 * after any chain falls while others remain. While the door is closed, kicks show a locked warning
 * and count as unsuccessful.
 */
using FMODUnity;
using FMOD.Studio;
using UnityEngine;

public class LockedKickableDoor : KickableDoor {
    public Breakable[] chains;
    private bool usesLock;

    public Breakable doorLock;

    public EventReference kickedChainsSound, kickedLockSound, chainDestroySound;

    private int numchains;


    /// <summary>
    /// The lock stays hidden until the upgrade check. numchains ends up equal to the number of
    /// chain entries subscribed here.
    /// </summary>
    public override void StartChar() {
        doorLock.gameObject.SetActive(false);
        base.StartChar();
        foreach (var b in chains) {
            b.wasKilled += ChainDestroyied;
            numchains++;
        }
    }

    void ShowDoorLocker() {
        doorLock.gameObject.SetActive(true);
        doorLock.wasKilled += LockDestroyied;
    }

    void LockDestroyied() {
        // Damages each chain still present and skips null entries.
        foreach (var b in chains) {
            if (b != null) {
                b.DoDamage(666, transform.position, CharacterZero.DamageType.Standard, transform.forward);
            }
        }

        usesLock = false;
    }

    void ChainDestroyied() {
        AudioManager.instance.PlayAudio(chainDestroySound, transform);
        numchains--;
        Debug.Log("chains left: " + numchains);

        if (numchains <= 0) {
            OpenDoorFinally();
        } else {
            // In no-dash mode, a chain falling while others remain also damages the rest.
            if (MainPlayer.instance.NoDashMode()) {
                LockDestroyied();
            }
        }
    }

    /// <summary>
    /// Hides the lock only if it is still in use, reports the result, marks the door open, plays
    /// the open animation and disables kickableComponent.
    /// </summary>
    void OpenDoorFinally() {
        if (usesLock && doorLock) {
            doorLock.gameObject.SetActive(false);
        }

        CallKickOrDamageResult();
        closed = false;
        animator.SetTrigger("setOpen");
        kickableComponent.enabled = false;
    }

    internal override int WasKicked(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType,
        Vector3 hitDirection) {
        // A kick on a closed door warns the player, counts as an unsuccessful kick and passes the
        // damage on. The method returns -1 in every case.
        if (closed && damageType == CharacterZero.DamageType.Kick) {
            MessageLiveSystem.ShowWarningMessageOnWorld(StringMap.getText("WARN_LOCKED"), transform.position,
                Color.red, true, false);
            MainPlayer.instance.MadeUnsuccessfulKick();
            DoDamage(damageValue, contactPoint, damageType, hitDirection);
        }

        return -1;
    }

    private bool closed = true;
    private bool needsToCheckCard = true;

    private void Update() {
        // Runs once, waiting until the player is ready before reading the upgrade from player
        // data.
        if (needsToCheckCard && MainPlayer.instance && MainPlayer.instance.PlayerIsFullyREALLYReady()) {
            usesLock = PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.DoorLocker);
            if (usesLock) {
                ShowDoorLocker();
            }

            needsToCheckCard = false;

            if (MadMulletCopTM.IsEndessKickOnly()) {
                LockDestroyied();
                return;
            }
        }

        if (closed) {
            int am = 0;
            foreach (var b in chains) {
                if (b != null) {
                    am++;
                }
            }
        }
    }


    /// <summary>
    /// While the door is closed, plays the chain sound (plus the lock sound when locked) and the
    /// knock animation. It returns false in every case.
    /// </summary>
    public override bool DoDamage(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType,
        Vector3 hitDirection, CharacterZero attacker) {
        if (closed) {
            if (usesLock) {
                AudioManager.instance.PlayAudio(kickedLockSound, transform);
            }

            AudioManager.instance.PlayAudio(kickedChainsSound, transform);

            animator.SetTrigger("SetKnock");
        }

        return false;
    }
}
