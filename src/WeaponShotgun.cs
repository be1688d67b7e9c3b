/*
 * Fires a spread of pellet bullets per shot and applies each of the main player's bonuses to every
 * pellet. With usesReloadV3, reload is replaced by a stacking gauge. Each reload call adds one
 * level, up to maxCumulativeShots, and every level adds 24 pellets to the next shot, which then
 * clears the gauge. A static field mirrors the gauge for other code, and FixedUpdate keeps the
 * animator's missing-round count and a perk message current.
 */
using UnityEngine;

public class WeaponShotgun : WeaponBase
{
	public int numPellets = 12;

	public bool usesReloadV3;

	private int maxCumulativeShots = 3;

	private int reloadV3Gauge;

	public SpriteRenderer[] cumulativeShellsToDrop;

	public string reloadGaugeSound;

	/// <summary>
	/// Written only through SetV3GaugeValue, so it stays equal to the gauge.
	/// </summary>
	public static int hardcodedCumulativeShots;

	internal override void EquipIt(PlayerControl playerControl, PlayerCameraControl playerCameraControl)
	{
		base.EquipIt(playerControl, playerCameraControl);
		this.SetV3GaugeValue(0);
	}

	private void SetV3GaugeValue(int newValue)
	{
		this.reloadV3Gauge = newValue;
		WeaponShotgun.hardcodedCumulativeShots = newValue;
	}

	internal override Bullet DoShoot(bool altShot = false)
	{
		Bullet result = null;
		bool kickAndShootBonus = false;
		bool weaponBuyerBonus = false;
		bool artOfWarBonus = false;
		bool ninjaDemonBonus = false;
		bool frostShot = false;
		bool firstShotBonus = false;
		// Bonus conditions are checked and flagged once per shot, before the pellet loop, so every
		// pellet gets the same bonuses.
		if (MainPlayer.IsMainPlayer(this.owner.gameObject))
		{
			if (MainPlayer.instance.kickAndShootBonus)
			{
				kickAndShootBonus = true;
				MainPlayer.instance.FlagKicknShootBonus(false);
			}
			if (MainPlayer.instance.WeaponBuyerCondition())
			{
				weaponBuyerBonus = true;
				MainPlayer.instance.FlagWeaponBuyerShot();
			}
			if (MainPlayer.instance.ArtOfWarCondition())
			{
				artOfWarBonus = true;
				MainPlayer.instance.FlagArtOfWarShot();
			}
			if (MainPlayer.instance.NinjaDemonCondition())
			{
				ninjaDemonBonus = true;
				MainPlayer.instance.FlagNinjaDemon();
			}
			if (this.CheckFrostShotCondition())
			{
				frostShot = true;
			}
			if (this.CheckFirstShotCondition())
			{
				firstShotBonus = true;
			}
		}
		// Example: 12 pellets with a gauge of 2 gives 12 + 48 = 60 pellets.
		int pelletCount = this.numPellets;
		if (this.reloadV3Gauge > 0)
		{
			pelletCount += 24 * this.reloadV3Gauge;
		}
		// Shows two shell sprites per gauge level; a gauge of 3 enables the first six.
		for (int i = 0; i < this.cumulativeShellsToDrop.Length; i++)
		{
			this.cumulativeShellsToDrop[i].enabled = i < this.reloadV3Gauge * 2;
		}
		this.SetV3GaugeValue(0);
		// result ends up as the last pellet; it is null only when pelletCount is 0.
		for (int j = 0; j < pelletCount; j++)
		{
			result = base.DoShoot(false);
			if (kickAndShootBonus)
			{
				result.SetDoubleDamage(2f);
			}
			if (weaponBuyerBonus)
			{
				result.SetDoubleDamage(2f);
			}
			if (artOfWarBonus)
			{
				result.SetDoubleDamage(2f);
			}
			if (ninjaDemonBonus)
			{
				result.SetDoubleDamage(2f);
			}
			if (frostShot)
			{
				result.SetFrostShot();
			}
			if (firstShotBonus)
			{
				result.SetDoubleDamage(2f);
			}
		}
		return result;
	}

	/// <summary>
	/// Refused while reloadTimer runs. In gauge mode, each step also refills the magazine and
	/// starts the timer. A full gauge still returns true without doing anything.
	/// </summary>
	internal override bool CallWeaponReload()
	{
		if (this.reloadTimer > 0f)
		{
			return false;
		}
		if (this.usesReloadV3 && this.reloadV3Gauge < this.maxCumulativeShots)
		{
			AudioManager.instance.PlayAudio(this.reloadGaugeSound, PlayerCameraControl.instance.gameObject);
			this.SetV3GaugeValue(this.reloadV3Gauge + 1);
			this.reloadV3Gauge = Mathf.Clamp(this.reloadV3Gauge, 0, this.maxCumulativeShots);
			this.reloadTimer = this.msToReload;
			this.currentMagazine = this.GetMagazineSize();
			this.griBase.CallReloadExtraAnimation();
		}
		else if (!this.usesReloadV3)
		{
			base.CallWeaponReload();
		}
		return true;
	}

	/// <summary>
	/// Adds one round per call, up to the magazine size, and updates the animator's missing-round
	/// count for non-enemy models.
	/// </summary>
	public void ReloadStep()
	{
		if (this.currentMagazine < this.GetMagazineSize())
		{
			this.currentMagazine++;
		}
		if ((bool)this.griBase && !this.griBase.isEnemy)
		{
			this.griBase.animator.SetInteger("_bullets", this.GetMagazineSize() - this.currentMagazine);
		}
	}

	private void FixedUpdate()
	{
		if (this.usesReloadV3 && this.reloadV3Gauge > 0)
		{
			InGameHud.instance.perksHud.ShowMessageTimer(PerksHud.PerkHudMessage.CumulativeShot, 0.5f, false);
		}
		if ((bool)this.griBase && !this.griBase.isEnemy)
		{
			this.griBase.animator.SetInteger("_bullets", this.GetMagazineSize() - this.currentMagazine);
		}
	}
}
