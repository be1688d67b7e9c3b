/*
 * Enemy AI for a jumping, biting drone. In pursuit it walks at its target and jumps when a block
 * is ahead. When the reaction timer runs out, it caps its health at 0.125 and, if near or already
 * engaged, leaps. During the leap it steers in, bites once in the air, then backs off. It ends the
 * turn after landing more than a second after the jump and seeks a new point.
 */
using UnityEngine;

public class ArachnodroneController : EnemyController {

	public float minDistanceToJumpAndBite = 4;
	public float biteDamage = 1;
	public float distanceToJump = 5;

	
	private float lastJumpTime;
	private bool bitReserved = false;
	private Vector3 jumpDir;
	private Vector3 seekPos;

	public override void UpdateControl()
	{
		base.UpdateControl();
		// Seconds since the last attack leap; only InitJumpAttack resets it, not the hop in
		// BitHim.
		lastJumpTime += Time.deltaTime;
	}

	private bool onJumpAttack = false;
	private bool reachedPlayerFirstTime;

	internal override void UpdatePursuit()
	{

		if (currentTarget != null)
		{
			seekPos = currentTarget.transform.position;

			var dirSeek = seekPos - transform.position;

			character.SetDesiredWalkDirection(dirSeek.normalized);

			if (character.IsGrounded())
			{
				if (BgBlockAhead(transform.position, dirSeek.normalized))
				{
					Jump(1);
				}
			}
		}

		if (reactionTimer < 0)
		{
            InitHostileState();
        }
	}

	internal override void InitHostileState()
	{
		// Health is capped at 0.125 each time the hostile state starts.
		if(character.healthCurrent > 0.125f)
		{
			character.healthCurrent = 0.125f;
		}

		// After the first leap at a target, every later hostile state leaps regardless of
		// distance, unless the character is static.
		onJumpAttack = reachedPlayerFirstTime;

		if (character.staticCharacter) {
			onJumpAttack = false;
		}
		
		if (currentTarget != null)
		{
			seekPos = currentTarget.transform.position;
			var dirBicho = currentTarget.transform.position - transform.position;
			
			if (dirBicho.magnitude < distanceToJump || onJumpAttack) 
			{
				onJumpAttack = true;
				jumpDir = dirBicho;
			}
		}

		if (onJumpAttack) 
		{
			InitJumpAttack();
		}

		base.InitHostileState();
	}

	internal override void UpdateAttack()
	{
		if (currentTarget == null)
			return;

		var dist = Vector3.Distance(transform.position, currentTarget.transform.position);

		if (onJumpAttack && !character.staticCharacter) 
		{
			// The bite needs all four: airborne, vertical force under 5, bite still reserved,
			// within 3 units. Because the bite clears bitReserved, there is one bite per leap.
			if (!character.IsGrounded() && character.GetForceVector().y < 5 && bitReserved && dist < 3)
			{
				BitHim();
				return;
			}

			if (character.IsGrounded() && lastJumpTime > 1) 
			{
				AttackTurnFinished();
				return;
			}

			// Before biting, it steers along jumpDir at 1.5 times speed and stops within 1.2
			// units. After biting, it backs away at 0.75.
			if (bitReserved)
			{
				if(dist > 1.2f)
					character.SetDesiredWalkDirection(jumpDir.normalized*1.5f);
				else
					character.SetDesiredWalkDirection(Vector3.zero);
			}
			else
			{
				character.SetDesiredWalkDirection(-jumpDir.normalized*0.75f);
			}

			return;
		}

		base.UpdateAttack();

		seekPos = currentTarget.transform.position;
    }

	internal override void AttackTurnFinished()
	{
		// With no available target, it drops to the cool state instead of seeking again.
		if (TargetIsAvailable())
		{
			base.AttackTurnFinished();

			if (onJumpAttack)
			{
				InitSeek();

				if (currentTarget) 
				{
					seekPos = character.billboardRef.forward * (u.Range(2, 4)) + character.billboardRef.right * (u.Range(-3, 3));
				}
			}
		}
		else
		{
			InitCoolState();
		}
	}

	private void InitJumpAttack()
	{
		Jump(0.5f);
		lastJumpTime = 0;
		bitReserved = true;
		reachedPlayerFirstTime = true;
	}

	private void BitHim()
	{
		Jump(0.5f);
		// Hops again on the bite, then deals melee damage aimed from drone to target.
		bitReserved = false;
        currentTarget.DoDamage(biteDamage, transform.position, CharacterZero.DamageType.Melee, currentTarget.transform.position - transform.position, character);
    }
}
