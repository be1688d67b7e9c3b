/*
 * A world pickup the player collects by touching its trigger. Each enabled pickup registers in the
 * static allpickups list, which HighlightEnemies uses to outline pickups within 20 units of a
 * point. On contact, PickThisUp may first turn a plain soda into a special one, then checks the
 * player's state. Only if every check passes does it pass the type to MainPlayer.CollectPickup and
 * destroy itself or its parent.
 */
using System.Collections.Generic;
using cakeslice;
using UnityEngine;

public class Pickup : MonoBehaviour
{
	/// <summary>
	/// Walks the list backwards so removing destroyed entries skips none. With show false every
	/// outline is cleared; a pickup 25 units away keeps its outline off even with show true.
	/// </summary>
	public static void HighlightEnemies(Vector3 centerpos, bool show = true)
	{
		for (int i = Pickup.allpickups.Count - 1; i >= 0; i--)
		{
			if (!Pickup.allpickups[i])
			{
				Pickup.allpickups.RemoveAt(i);
				Debug.Log("NULLREF - just a reminder that a fix on Pickups list was needed. Current list count: " + Pickup.allpickups.Count);
			}
			else
			{
				bool flag = false;
				if (show)
				{
					flag = (Vector3.Distance(centerpos, Pickup.allpickups[i].transform.position) < 20f);
				}
				Pickup.allpickups[i].Show(show && flag);
			}
		}
	}

	private void Start()
	{
		// The ItemMagnet upgrade doubles the trigger radius, for example from 1.5 to 3, so the
		// pickup is taken from farther away.
		if (PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ItemMagnet))
		{
			SphereCollider component = base.GetComponent<SphereCollider>();
			if (component)
			{
				component.radius *= 2f;
			}
		}
	}

	private void Show(bool v)
	{
		// Drinks the player may not take right now are never outlined.
		if (v && this.pickupType == Pickup.PickupType.HealthyWhisky && !MainPlayer.instance.MayDrinkWhisky())
		{
			v = false;
		}
		if (v && this.pickupType == Pickup.PickupType.HealthyBeer && !MainPlayer.instance.MayDrinkBeer())
		{
			v = false;
		}
		if (this.outline)
		{
			this.outline.enabled = v;
		}
	}

	private void OnEnable()
	{
		Pickup.allpickups.Add(this);
	}

	private void SetSoda()
	{
		if (this.pickupType == Pickup.PickupType.HealthySoda)
		{
			// Each check draws its own random number, and the second can overwrite the first, so
			// with both upgrades an AnimeSoda result wins over BerserkSoda.
			if (pelderen.Utils.Random(0f, 1f) < GameDataHelper.i.berserkSodaChanceRatio && PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.BerserkSoda))
			{
				this.pickupType = Pickup.PickupType.BerserkSoda;
			}
			if (pelderen.Utils.Random(0f, 1f) < GameDataHelper.i.berserkSodaChanceRatio && PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.AnimeSoda))
			{
				this.pickupType = Pickup.PickupType.AnimeSoda;
			}
		}
	}

	private void OnDisable()
	{
		Pickup.allpickups.Remove(this);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (MainPlayer.IsMainPlayer(other))
		{
			this.PickThisUp(other);
		}
	}

	/// <summary>
	/// Retrying on stay means a pickup refused on entry, for example while drinking, is taken once
	/// the player's state allows it while still inside.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		if (MainPlayer.IsMainPlayer(other))
		{
			this.PickThisUp(other);
		}
	}

	private void PickThisUp(Collider other)
	{
		// SetSoda changes only a HealthySoda, so a converted pickup keeps its new type on later
		// attempts.
		this.SetSoda();
		if (this.pickupType == Pickup.PickupType.HealthyWhisky && !MainPlayer.instance.MayDrinkWhisky())
		{
			return;
		}
		if (this.pickupType == Pickup.PickupType.HealthyBeer && !MainPlayer.instance.MayDrinkBeer())
		{
			return;
		}
		// In no-dash mode only the three healthy drinks, BerserkSoda, Bulldozer, GrappleHook and
		// ElevatorKey pass; weapons and AnimeSoda are refused.
		if (MainPlayer.instance && MainPlayer.instance.NoDashMode() && this.pickupType != Pickup.PickupType.BerserkSoda && this.pickupType != Pickup.PickupType.HealthyBeer && this.pickupType != Pickup.PickupType.HealthySoda && this.pickupType != Pickup.PickupType.HealthyWhisky && this.pickupType != Pickup.PickupType.Bulldozer && this.pickupType != Pickup.PickupType.GrappleHook && this.pickupType != Pickup.PickupType.ElevatorKey)
		{
			return;
		}
		// A special soda is refused while berserk or anime mode is active.
		if ((this.pickupType == Pickup.PickupType.BerserkSoda ||
		this.pickupType == Pickup.PickupType.AnimeSoda) &&
		(MainPlayer.instance.OnBerserkMode() || 
		MainPlayer.instance.OnAnimeMode()))
		{
			return;
		}
		if (this.pickupType == Pickup.PickupType.HealthySoda || 
			this.pickupType == Pickup.PickupType.HealthyBeer ||
			this.pickupType == Pickup.PickupType.HealthyWhisky || 
			this.pickupType == Pickup.PickupType.BerserkSoda)
		{
			// Drinks wait until the player is neither drinking nor berserk.
			if (MainPlayer.instance.IsDrinking() || MainPlayer.instance.OnBerserkMode())
			{
				return;
			}
		}
		else if (!this.PickupIsSecondary(this.pickupType) && this.PickupIsStackable(this.pickupType))
		{
			return;
		}
		// Only one fatality pickup can be held at a time.
		if (MainPlayer.instance.IsFatalityPickup(this.pickupType) && MainPlayer.instance.HasFatalityPickup())
		{
			return;
		}
		// In offline mode a BerserkSoda either becomes a HealthySoda or is refused, depending on
		// the GameDataHelper setting.
		if (this.pickupType == Pickup.PickupType.BerserkSoda && MainPlayer.instance.OnOfflineMode())
		{
			if (GameDataHelper.i.berserkSodaTurnsToSodaOnOffline)
			{
				this.pickupType = Pickup.PickupType.HealthySoda;
			}
			else
			{
				return;
			}
		}
		if (MainPlayer.instance.IsPickupBlocked())
		{
			return;
		}

		MainPlayer.instance.CollectPickup(this.pickupType, false, false);
		// destroyParentOnPickup defaults to true, so the whole parent goes; the OnDisable that
		// runs during destruction removes this entry from allpickups.
		if (this.destroyParentOnPickup)
		{
			UnityEngine.Object.Destroy(base.transform.parent.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private bool PickupIsStackable(Pickup.PickupType pickupType)
	{
		if (pickupType == Pickup.PickupType.SpecialKatana || pickupType == Pickup.PickupType.Shuriken)
		{
            Debug.Log("WHO CARES ABOUT PICKINP UP STACK-ABLES???");
		}
		return false;
	}

	private bool PickupIsSecondary(Pickup.PickupType pickupType)
	{
		return pickupType == Pickup.PickupType.Bulldozer;
	}

	public bool destroyParentOnPickup = true;

	public cakeslice.Outline outline;

	public Pickup.PickupType pickupType;

	/// <summary>
	/// Static, so it is shared by all instances; HighlightEnemies removes destroyed entries it
	/// finds.
	/// </summary>
	public static List<Pickup> allpickups = new List<Pickup>();

	public enum PickupType
	{
		Nothing,
		HealthySoda,
		SpecialCan,
		SpecialCleaver,
		SpecialCombatKnife,
		SpecialCrowbar,
		SpecialFireaxe,
		SpecialHammer,
		SpecialKatana,
		SpecialKnife,
		SpecialMachete,
		SpecialManga,
		SpecialMeatHammer,
		SpecialPen,
		SpecialPunch,
		SpecialWrench,
		HealthyWhisky,
		HealthyBeer,
		BerserkSoda,
		ElevatorKey,
		Bulldozer,
		Shuriken,
		RifleGrenade,
		GrappleHook,
		AnimeSoda
	}
}
