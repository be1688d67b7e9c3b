/*
 * Enemy behaviour for a biting dog. In pursuit it steers at its target, jumps when blocked ahead,
 * and bites when grounded within 2 units. In the attack state it bites while a bite is reserved
 * and the target is within 3 units, then ends its turn 0.5 seconds after the bite. BitHim only
 * starts the attack; AniAttackFrameCommited applies the damage. Sounds go through a
 * MyFmodSoundHelper that is created in AwakeController and released on destroy.
 */
using UnityEngine;

public class DogController : EnemyController
{
    public float minDistanceToJumpAndBite = 4;
    float timeSinceBite;
    public float biteDamage = 1;
    public float distanceToJump = 5;

    public float biteRange = 3;
    public FMODUnity.EventReference soundReact, soundPursuit, soundBit;
    /// <summary>
    /// Set while the pursuit sound plays and cleared by the react and bite sounds, so pursuit can
    /// sound again only after one of them.
    /// </summary>
    bool playingPursuit;
    MyFmodSoundHelper dogSound;

    void PlayReact()
    {
        playingPursuit = false;
        dogSound.PlaySound(soundReact);
    }

    void PlayBit()
    {
        playingPursuit = false;
        dogSound.PlaySound(soundBit);
    }

    void PlayPursuit()
    {
        // Pursuit waits until nothing else from this helper is speaking, so it never cuts off the
        // react or bite sounds.
        if (!playingPursuit && !dogSound.IsSoundSpeaking())
        {
            playingPursuit = true;
            dogSound.PlaySound(soundPursuit);
        }
    }


    internal override void AwakeController()
    {
        base.AwakeController();
        // The helper is tied to this transform so sounds follow the dog.
        dogSound = new MyFmodSoundHelper(transform);
    }

    private void OnDestroy()
    {
        // Releases the sound helper so no FMOD instance outlives the dog.
        FuckSound();
    }

    private void FuckSound()
    {
        if (dogSound != null)
        {
            dogSound.Destroy();
            dogSound = null;
        }
    }

    public override void UpdateControl()
    {
        base.UpdateControl();
        // The bite timer counts every control update and is reset by hostility, by a bite and when
        // a turn finishes.
        timeSinceBite += Time.deltaTime;
    }


    internal override void FlagEnemyKilledForSomeReason(CharacterZero.DeathType killcode = CharacterZero.DeathType.standard)
    {
        base.FlagEnemyKilledForSomeReason();
    }

    internal override void UpdatePursuit()
    {
        PlayPursuit();
        if (currentTarget != null)
        {
            seekPos = currentTarget.transform.position;
            //GoToPos
            Vector3 toSeek = seekPos - transform.position;
            character.SetDesiredWalkDirection(toSeek.normalized);
            // Jumps only from the ground, and only when a block sits ahead in the walking
            // direction.
            if (character.IsGrounded() && BgBlockAhead(transform.position, toSeek.normalized))
            {
                Jump();
            }
        }

        // Steering above has already run this frame; a lost or dead target then drops the dog back
        // to its cool state.
        if (currentTarget == null || !currentTarget.IsAlive())
        {
            InitCoolState();
        }
        else
        {
            float d = Vector3.Distance(transform.position, currentTarget.transform.position);
            // Pursuit bites at under 2 units; the attack state allows up to 3.
            if (character.IsGrounded() && d < 2)
            {
                BitHim();
            }
        }
    }

    internal override void InitHostileStateInstantly(CharacterBasic newTarget)
    {
        base.InitHostileStateInstantly(newTarget);
        // Reads currentTarget right after the base call, so it depends on the base having set it.
        seekPos = currentTarget.transform.position;
        timeSinceBite = 0;
        // Unlike InitHostileState, this skips the react sound and the half-second stagger.
        base.InitHostileState();
        InitSeek();
    }

    internal override void InitHostileState()
    {
        PlayReact();
        seekPos = currentTarget.transform.position;
        timeSinceBite = 0;
        base.InitHostileState();
        // The dog pauses for half a second after reacting before it starts seeking.
        character.JustAddStaggerTime(0.5f);
        InitSeek();
    }

    internal override void UpdateAttack()
    {
        if (currentTarget == null)
        {
            return;
        }
        float d = Vector3.Distance(transform.position, currentTarget.transform.position);
        // This works as a two-phase cycle. While bitReserved is set, a grounded dog within 3 units
        // bites. Once bitMade is set and more than 0.5 seconds have passed, the turn ends and the
        // bite is reserved again. A bite at t=0 stalls the dog for 0.75 seconds; the turn can then
        // end after t=0.5 and add another 0.7.
        if (character.IsGrounded() && bitReserved && d < 3)
        {
            BitHim();
        }
        else if (character.IsGrounded() && timeSinceBite > 0.5f && bitMade)
        {
            AttackTurnFinished();
        }
    }

    internal override void AttackTurnFinished()
    {
        base.AttackTurnFinished();
        character.JustAddStaggerTime(0.7f);
        timeSinceBite = 0;
        // Re-arms the next bite and clears the record of the last one.
        bitReserved = true;
        bitMade = false;
    }

    private void BitHim()
    {
        PlayBit();
        character.JustAddStaggerTime(0.75f);
        bitReserved = false;
        // Only starts the attack animation; the damage waits for AniAttackFrameCommited.
        character.SetAttack();
        timeSinceBite = 0;
        bitMade = true;
    }

    bool bitReserved;

    Vector3 jumpDir;

    bool reachedPlayerFirstTime = false;
    Vector3 seekPos;

    bool bitMade;

    public void AniAttackFrameCommited()
    {
        // Damage needs the character centers to be within biteRange at the committed frame, so a
        // target that moved away in the meantime is not hit. The hit direction points from the dog
        // to the target.
        if (currentTarget && Vector3.Distance(character.GetCenterPos(), currentTarget.GetCenterPos()) < biteRange)
        {
            currentTarget.DoDamage(biteDamage, transform.position, CharacterZero.DamageType.Melee, currentTarget.transform.position - transform.position, character);
        }
    }
}
