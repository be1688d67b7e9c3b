/*
 * Runs a boss through normal combat, a finish-him phase and a final fatality kick.
 * EnterOnFinishHimMode starts a jump that UpdateChar moves along a sine arc from the boss's
 * position to finishJumpTarget. When the jump lands, EndFinalJump opens the fatality window, and
 * the sprites blink red while the boss waits. A fatality kick, routed through ReceiveKick and
 * HitByPlayerKick, grants a reward, fires events, shows the kill cam and changes the music; other
 * kicks are blocked. If finishHimTimer runs out first, EnterRecoverMode restores part of the
 * boss's health. Damage events are queued in dmgFlag and raised on the next UpdateChar.
 */
using _000_Game;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CharacterBossBase : CharacterArmedShooter
{
	/// <summary>
	/// Optional landing point for the finish-him jump. When it is unset, StartChar uses the boss's
	/// own position, so the jump only rises and falls in place.
	/// </summary>
	public Transform finishHimCenterpos;

	/// <summary>
	/// Pickup granted on the fatality kick; the enum's zero value means no reward.
	/// </summary>
	public Pickup.PickupType rewardWhenKilled;

	private SpriteRenderer[] spritesToBlink;

	/// <summary>
	/// Counts down in seconds. Each time it drops below zero it gets 0.25 added and the red tint
	/// toggles.
	/// </summary>
	private float spriteBlinkInterval;

	private bool spritesRed;

	public EventReference[] finishHitSounds;

	public UnityEvent onBossFinalKick;

	public UnityEvent onBossDefeat;

	public UnityEvent onBossDamageGeneral;

	public const int weaponFinishIndex = 1;

	/// <summary>
	/// Zero means none. Otherwise the player's pickups are reset and this one is given when
	/// finish-him mode starts.
	/// </summary>
	public Pickup.PickupType pickupToEquipOnFinishHim;

	/// <summary>
	/// Progress of the finish jump from 0 to 1. It advances by 0.75 per second, so the jump lasts
	/// about 1.33 s.
	/// </summary>
	private float jump_r;

	private Vector3 finishJumpStart;

	private Vector3 finishJumpTarget;

	/// <summary>
	/// Set when finish-him mode begins and cleared only by EnterRecoverMode; it stops the setup in
	/// EnterOnFinishHimMode from running twice.
	/// </summary>
	private bool isOnFinishHimMode;

	/// <summary>
	/// Set by EndFinalJump when the jump lands and never cleared here, so IsBossAvailable stays
	/// false from then on.
	/// </summary>
	private bool isReadyToReceiveFinishMode;

	public Text timerText;

	private bool timerIsShow;

	/// <summary>
	/// Set by FlagBossDamage and consumed in UpdateChar, so onBossDamageGeneral fires at most once
	/// per frame however many hits land.
	/// </summary>
	private bool dmgFlag;

	public override void StartChar()
	{
		base.StartChar();
		if (!finishHimCenterpos)
		{
			finishJumpTarget = base.transform.position;
		}
		else
		{
			finishJumpTarget = finishHimCenterpos.position;
		}
		if (timerText)
		{
			timerText.transform.parent.gameObject.SetActive(false);
		}
		SetupSpritesToBlink();
		ShowTimer(-666f);
		// Plays the jump animation once at start; EnterOnFinishHimMode schedules it again 0.5 s
		// after finish-him mode begins.
		LateJumpAnim();
	}

	/// <summary>
	/// Only the billboard's SpriteRenderer is tinted. With no billboard or renderer the array is
	/// empty and blinking does nothing.
	/// </summary>
	private void SetupSpritesToBlink()
	{
		SpriteRenderer spriteRenderer = null;
		if (billboardRef)
		{
			spriteRenderer = billboardRef.GetComponent<SpriteRenderer>();
		}

		if (spriteRenderer != null)
		{
			spritesToBlink = new SpriteRenderer[1];
			spritesToBlink[0]=spriteRenderer;
		}
		else
		{
			spritesToBlink = new SpriteRenderer[0];
		}
	}

	private void UpdateSpriteBlinker()
	{
		spriteBlinkInterval -= Time.deltaTime;
		// Adding 0.25 instead of resetting keeps the average period at 0.25 s when a frame
		// overshoots; a full red-white cycle takes 0.5 s.
		if (spriteBlinkInterval < 0f)
		{
			spriteBlinkInterval += 0.25f;
			spritesRed = !spritesRed;
			SetSpritesRed(spritesRed);
		}
	}

	private void SetSpritesRed(bool red)
	{
		Color color = Color.white;
		if (red)
		{
			color = Color.red;
			// Green and blue are set to 0.4, giving a light red of (1, 0.4, 0.4) rather than pure
			// red.
			color.g=0.4f;
			color.b=0.4f;
		}
		foreach (SpriteRenderer spriteRenderer in spritesToBlink)
		{
			spriteRenderer.color = color;
		}
	}

	/// <summary>
	/// Plays the finish-hit sound at index v, clamped to the last entry. With an empty array v
	/// becomes -1 and nothing plays; a negative input also plays nothing.
	/// </summary>
	internal void FlagFinishHit(int v)
	{
		if (v >= finishHitSounds.Length)
		{
			v = finishHitSounds.Length - 1;
		}
		if (v >= 0)
		{
			AudioManager.instance.PlayAudio(finishHitSounds[v],transform.position);
		}
	}

	private void PlayPostBossMusic()
	{
		MusicPlayer.instance.PlayBossMusicEnd();
	}

	public virtual void ReceivedFatalityKick(Vector3 position, Vector3 dir, float ratio = 1f)
	{
		Debug.Log("boss received fatality kick");
		SetSpritesRed(false);
		if (rewardWhenKilled != 0)
		{
			MainPlayer.instance.CollectPickup(rewardWhenKilled);
		}
		if (onBossFinalKick != null)
		{
			onBossFinalKick.Invoke();
		}
		MainPlayer.instance.ShowBossKillCam(true);
		PlayPostBossMusic();
	}

	/// <summary>
	/// A fatality kick goes through HitByPlayerKick before the base handler, and the base result is
	/// replaced by 1. Other kick types return the base result.
	/// </summary>
	public override int ReceiveKick(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection)
	{
		Debug.Log("get kick " + damageType);
		if (damageType == DamageType.FatalityKick)
		{
			HitByPlayerKick(contactPoint, hitDirection, 1f, damageType);
			base.ReceiveKick(damageValue, contactPoint, damageType, hitDirection);
		}
		else
		{
			return base.ReceiveKick(damageValue, contactPoint, damageType, hitDirection);
		}
		return 1;
	}

	public override bool HitByPlayerKick(Vector3 position, Vector3 dir, float ratio = 1f, DamageType damageType = DamageType.Standard)
	{
		if (damageType == DamageType.FatalityKick)
		{
			ReceivedFatalityKick(position, dir, ratio);
			return true;
		}
		// Any non-fatality kick is shown as blocked, its push ratio becomes 0.5, and
		// MadeUnsuccessfulKick is called twice for it.
		MessageLiveSystem.ShowKickBlockedMessage(transform.position, true, this);
		ratio = 0.5f;
		MainPlayer.instance.MadeUnsuccessfulKick();
		MainPlayer.instance.MadeUnsuccessfulKick();
		return base.HitByPlayerKick(position, dir, ratio);
	}

	/// <summary>
	/// onBossDefeat fires on every call, even when the boss is already in finish-him mode. The rest
	/// runs only on the first call after entry or after a recovery.
	/// </summary>
	internal override void EnterOnFinishHimMode()
	{
		onBossDefeat.Invoke();
		if (!isOnFinishHimMode)
		{
			if (pickupToEquipOnFinishHim != 0)
			{
				MainPlayer.instance.ResetPickups();
				MainPlayer.instance.CollectPickup(pickupToEquipOnFinishHim);
			}
			base.EnterOnFinishHimMode();
			isOnFinishHimMode = true;
			jump_r = 0f;
			// The arc in UpdateChar interpolates from this start point, so it must be captured
			// before jump_r starts advancing.
			finishJumpStart = base.transform.position;
			SetJump();
			Invoke("LateJumpAnim",0.5f);
			// Replaces the 10 s initial value with roughly 185 hours, so the countdown set here
			// does not expire in normal play.
			finishHimTimer = 666666f;
			MainPlayer.instance.GetComponent<PlayerControl>().EquipFlashlight(true, 1);
		}
	}

	public virtual void LateJumpAnim()
	{
		SetJump();
	}

	/// <summary>
	/// True only before finish-him mode starts and before the boss has landed from the finish jump.
	/// </summary>
	internal bool IsBossAvailable()
	{
		return !isOnFinishHimMode && !isReadyToReceiveFinishMode;
	}

	public override bool IsAvailableForFatality()
	{
		// On top of the base conditions, a fatality needs finish-him mode to be active and the
		// finish jump to have landed.
		return base.IsAvailableForFatality() && isOnFinishHimMode && isReadyToReceiveFinishMode;
	}

	/// <summary>
	/// Walking stops before the base fatality handling. The boss bar breaks 0.75 s later, the timer
	/// is hidden and the flashlight is unequipped.
	/// </summary>
	internal override void FlagFatalityMade()
	{
		SetDesiredWalkDirection(Vector3.zero);
		base.FlagFatalityMade();
		Invoke("LateBossBarBreak",0.75f);
		ShowTimer(-666f);
		MainPlayer.instance.GetComponent<PlayerControl>().EquipFlashlight(false, -1);
	}

	public void LateBossBarBreak()
	{
		InGameHud.instance.KillBossBar();
	}

	/// <summary>
	/// Any time at or below -666 hides the timer panel; larger values show it with the time
	/// formatted by HudPhone.FormatTime. The panel is toggled only when visibility changes.
	/// </summary>
	private void ShowTimer(float time)
	{
		bool showTimer = time > -666f;
		if (showTimer != timerIsShow)
		{
			timerText.transform.parent.gameObject.SetActive(showTimer);
			timerIsShow = showTimer;
		}
		if (time > -666f)
		{
			timerText.text = HudPhone.FormatTime(time, false);
		}
	}

	/// <summary>
	/// Non-empty text shows the panel with that text and empty text hides it, but only when
	/// GameDataHelper.i.showFinishTextOnBosses is set. Otherwise the call does nothing.
	/// </summary>
	private void ShowTimer(string str = "")
	{
		bool flag = str != "";
		if (!GameDataHelper.i.showFinishTextOnBosses)
		{
			return;
		}
		if (flag != timerIsShow)
		{
			timerText.transform.parent.gameObject.SetActive(flag);
			timerIsShow = flag;
		}
		if (str != "")
		{
			timerText.text = str;
		}
	}

	public override bool DoDamage(float damageValue, Vector3 contactPoint, DamageType damageType, Vector3 hitDirection, CharacterZero attacker)
	{
		bool damaged = base.DoDamage(damageValue, contactPoint, damageType, hitDirection, attacker);
		// Only hits that land while the boss is alive and outside finish mode raise the damage
		// event.
		if (damaged && IsAlive() && !OnFinishMode())
		{
			FlagBossDamage();
		}
		return damaged;
	}

	internal void FlagBossDamage()
	{
		dmgFlag = true;
	}

	public override void UpdateChar()
	{
		if (dmgFlag)
		{
			dmgFlag = false;
			onBossDamageGeneral.Invoke();
		}
		// Before the fatality, stagger is topped up every frame and the countdown runs. If it
		// drops below zero the boss recovers, and the rest of this update, including
		// base.UpdateChar, is skipped.
		if (isOnFinishHimMode)
		{
			if (fatalityMade)
			{
				ResetStagger();
			}
			else
			{
				JustAddStaggerTime(0.45f);
				finishHimTimer -= Time.deltaTime;
				if (finishHimTimer < 0f)
				{
					EnterRecoverMode();
					return;
				}
				// Dash is unblocked during the finish phase. Outside it, dash is blocked below
				// whenever a target is available.
				MainPlayer.SetDashBlocked(false);
				ShowTimer("FINISH");
			}
		}
		// Horizontal position lerps from start to target, and height is the start y plus
		// sin(jump_r·π)·3. At jump_r 0.5 the boss is halfway across and 3 units above
		// finishJumpStart.y; at 1 it is back at the start height.
		if (isOnFinishHimMode && jump_r < 1f)
		{
			jump_r += Time.deltaTime * 0.75f;
			jump_r = Mathf.Clamp01(jump_r);
			Vector3 pos = transform.position;
			float arcY = finishJumpStart.y;
			arcY += Mathf.Sin(jump_r * 3.14159274f) * 3f;
			pos = Vector3.Lerp(finishJumpStart, finishJumpTarget, jump_r);
			pos.y = arcY;
			SetPosition(pos, false);
			if (jump_r >= 1f)
			{
				EndFinalJump();
			}
		}
		else if (isOnFinishHimMode && !fatalityMade)
		{
			// After landing and until the fatality, the special trigger is set every frame.
			if ((bool)animator)
			{
				animator.SetTrigger("SetSpecial", true);
			}
		}
		else if (controller.TargetIsAvailable())
		{
			MainPlayer.SetDashBlocked(true);
		}
		// Blinking runs from landing until death.
		if (isReadyToReceiveFinishMode && IsAlive())
		{
			UpdateSpriteBlinker();
		}
		base.UpdateChar();
	}

	internal virtual void EnterRecoverMode()
	{
		isOnFinishHimMode = false;
		// Restores a third of max health; for example, a max of 300 gives 99.9.
		healthCurrent = healthMax * 0.333f;
		InGameHud.instance.RecoverBossBar();
		ShowTimer(-666f);
		JustAddStaggerTime(0.45f);
		animator.SetTrigger("SetReact", false);
	}

	internal virtual void EndFinalJump()
	{
		// Plays the nutshot death pose and sets the ready flag that IsAvailableForFatality
		// requires.
		SetDieNutshot();
		isReadyToReceiveFinishMode = true;
	}

	public override bool IsAvailableForHunt()
	{
		// The boss can be hunted as usual before finish-him mode, and again once the finish jump
		// has landed, whatever the base check says.
		return (base.IsAvailableForHunt() && !isOnFinishHimMode) || ((isOnFinishHimMode && isReadyToReceiveFinishMode));
	}

    /// <summary>
    /// Initial countdown, overwritten when finish-him mode starts.
    /// </summary>
    private float finishHimTimer = 10f;
}
