/*
 * Tracks one player's run progress on a singleton component: stacking percentage buffs, general
 * and permanent hero upgrades, an upgrade tier per weapon slot, the shop cards picked this run,
 * shop rerolls left, an enemy counter and beaten level times. InitAsInstance must run before any
 * static helper here, since they all read instance, and it also caches the WeaponsHandler that the
 * weapon queries forward to. Buff queries go through GetBuffData, which hands back a level-0 set
 * for kinds never bought, so callers get a value without null checks. StoreSaveValues and
 * LoadStoredValuesAndGetCurrentWeapon round-trip weapon tiers under "WEP"+index keys and permanent
 * upgrades as a comma-joined list of enum names. ResetUpgrades wipes run state and re-adds
 * standard upgrades, and AddButtonAsSelected calls it in endless mode to replay a trimmed card
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerDataHelper : MonoBehaviour
{
	/// <summary>
	/// Kinds of stacking buff; UpgradePercentBuff keeps at most one entry per kind in
	/// currentUpgrades, each with its own level.
	/// </summary>
	public enum IncrementalUpgrades
	{
		biggerClips,
		explosiveAmmo,
		piercing,
		ricochet,
		slowBullets,
		fireAmmo,
		liveVest,
		deflect,
		CriticalHit,
		CockeyedTrooper,
		SpeedBoost,
		BossKiller,
	}

	/// <summary>
	/// Sum of beatenLevelTimeCampaign, rebuilt in RecordLevelTime; GetCampaignTime adds the running
	/// stage time on top.
	/// </summary>
	private float totalCampaignTime;

	private int numEnemies;

	/// <summary>
	/// Written by ResetUpgrades from the current floor number before that number is reset.
	/// </summary>
	internal int lastSurvivedFloor;

	/// <summary>
	/// Set by InitAsInstance; the static helpers dereference it, so they need that call first.
	/// </summary>
	public static PlayerDataHelper instance;

	internal WeaponsHandler weaponsHandler;

	private const string permsKey = "perms";

	/// <summary>
	/// Weapon index used when no "CurrentWeapon" is saved or ResetWeaponIndex gets a negative
	/// index.
	/// </summary>
	private const int DEFAULT_WEAPON = 1;

	public GameObject grenadeEnemyExplosion;

	private BaseShopButton keeperSelectedRef;

	public List<IncrementalUpgradeSet> currentUpgrades = new List<IncrementalUpgradeSet>();

	public List<GeneralUpgradeData> generalUpgrades = new List<GeneralUpgradeData>();

	public List<GeneralUpgradeData> permanentUpgrades = new List<GeneralUpgradeData>();

	/// <summary>
	/// Placeholder until Start loads the configured reroll count.
	/// </summary>
	private int numShopRefreshRemaining = 999;

	/// <summary>
	/// Chapter-level times, cleared by every ResetPlayTime call; the campaign list below is cleared
	/// only when campaignToo is true.
	/// </summary>
	private List<float> beatenLevelTime = new List<float>();

	private List<float> beatenLevelTimeCampaign = new List<float>();

	/// <summary>
	/// Upgrade tier per weapon index, 32 slots; -1 means no tier chosen, which GetUpgradeIndex
	/// reads as tier 0.
	/// </summary>
	private int[] weaponUpgrades = new int[32];

	/// <summary>
	/// 0 is silent, 1 the default, 2 talking; IsTalker, IsTalkerMax and IsSilent compare against
	/// these values.
	/// </summary>
	internal int jackTalkRatio = 1;

	/// <summary>
	/// Position in selectedButtons of the card kept after a retry, or -1 when none is chosen.
	/// </summary>
	private int keeperSelected = -1;

	/// <summary>
	/// Components that ResetUpgrades removes from the player and destroys.
	/// </summary>
	private List<ShopButtonHeroUpgrade> heroUpgrades = new List<ShopButtonHeroUpgrade>();

	/// <summary>
	/// Cards bought this run; the weapon card is moved to the front by AddFirstCardWeaponByIndex
	/// and AddButtonAsSelected.
	/// </summary>
	public List<BaseShopButton> selectedButtons = new List<BaseShopButton>();

	internal int GetNumEnemiesOnChapter()
	{
		return numEnemies;
	}

	internal void CountEnemy(bool positive = true)
	{
		if (positive)
		{
			numEnemies++;
		}
		else
		{
			numEnemies--;
		}
	}

	/// <summary>
	/// Applies MulletGhost entries already present in generalUpgrades to the player, then loads the
	/// reroll count from config.
	/// </summary>
	private void Start()
	{
		foreach (GeneralUpgradeData generalUpgrade in generalUpgrades)
		{
			if (generalUpgrade.upgradeType == HeroUpgradeGeneral.HeroUpgradeType.MulletGhost)
			{
				MainPlayer.instance.AddMulletGhost(generalUpgrade.enabled);
			}
		}
		numShopRefreshRemaining = GameDataHelper.i.NumRefreshForShopRefresher;
	}

	/// <summary>
	/// Checks only the general list; the first matching entry decides, and an absent type gives
	/// false.
	/// </summary>
	internal bool HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType upgradeType)
	{
		foreach (GeneralUpgradeData generalUpgrade in generalUpgrades)
		{
			if (generalUpgrade.upgradeType == upgradeType)
			{
				return generalUpgrade.enabled;
			}
		}
		return false;
	}

	public bool PermanentUpgradesAvailable()
	{
		return !MadMulletCopTM.IsEndlessGame();
	}

	/// <summary>
	/// Lookup order matters: outside endless mode the permanent list is searched first, while in
	/// endless mode only WeaponUpgradesLv1 and Lv2 are looked up there; otherwise the general list
	/// decides. The first match returns its enabled flag even when false, so a disabled permanent
	/// entry hides an enabled general one. Example: in an endless game, asking for ShopRefresher
	/// skips the permanent list entirely.
	/// </summary>
	internal bool HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType upgradeType)
	{
		if (PermanentUpgradesAvailable())
		{
			foreach (GeneralUpgradeData permanentUpgrade in permanentUpgrades)
			{
				if (permanentUpgrade.upgradeType == upgradeType)
				{
					return permanentUpgrade.enabled;
				}
			}
		}
		else if (MadMulletCopTM.IsEndlessGame() && (upgradeType == HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv1 || upgradeType == HeroUpgradeGeneral.HeroUpgradeType.WeaponUpgradesLv2))
		{
			foreach (GeneralUpgradeData permanentUpgrade in permanentUpgrades)
			{
				if (permanentUpgrade.upgradeType == upgradeType)
				{
					return permanentUpgrade.enabled;
				}
			}
		}
		foreach (GeneralUpgradeData generalUpgrade in generalUpgrades)
		{
			if (generalUpgrade.upgradeType == upgradeType)
			{
				return generalUpgrade.enabled;
			}
		}
		return false;
	}

	public bool HavePermanentUpgrade()
	{
		return permanentUpgrades.Count > 0;
	}

	/// <summary>
	/// Indexes Count - 1, so with an empty list it throws ArgumentOutOfRangeException; check
	/// HavePermanentUpgrade first.
	/// </summary>
	internal HeroUpgradeGeneral.HeroUpgradeType GetLastPermUpgrade()
	{
		return permanentUpgrades[permanentUpgrades.Count - 1].upgradeType;
	}

	/// <summary>
	/// Side effects run before storage: LeisureLevelHeal heals on every call, and
	/// TalkingProtagonist sets the talk ratio to 2 or 0. An existing entry only has its flag
	/// updated and returns early, so the MulletGhost call to the player happens only when a new
	/// entry is added.
	/// </summary>
	internal void AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType upgradeType, bool v)
	{
		if (upgradeType == HeroUpgradeGeneral.HeroUpgradeType.LeisureLevelHeal)
		{
			MainPlayer.instance.SetFullLife();
		}
		else if (upgradeType == HeroUpgradeGeneral.HeroUpgradeType.TalkingProtagonist && v)
		{
			SetTalkingProtag();
		}
		else if (upgradeType == HeroUpgradeGeneral.HeroUpgradeType.TalkingProtagonist && !v)
		{
			SetSilentProtag();
		}
		foreach (GeneralUpgradeData generalUpgrade in generalUpgrades)
		{
			if (generalUpgrade.upgradeType == upgradeType)
			{
				generalUpgrade.enabled = v;
				return;
			}
		}
		generalUpgrades.Add(new GeneralUpgradeData(upgradeType, v));
		if (upgradeType == HeroUpgradeGeneral.HeroUpgradeType.MulletGhost)
		{
			MainPlayer.instance.AddMulletGhost(v);
		}
	}

	/// <summary>
	/// An existing entry is updated in place; otherwise the new entry goes to the end, which is
	/// what GetLastPermUpgrade returns.
	/// </summary>
	internal void AddPermanentUpgrade(HeroUpgradeGeneral.HeroUpgradeType upgradeType, bool v)
	{
		foreach (GeneralUpgradeData permanentUpgrade in permanentUpgrades)
		{
			if (permanentUpgrade.upgradeType == upgradeType)
			{
				permanentUpgrade.enabled = v;
				return;
			}
		}
		if (upgradeType == HeroUpgradeGeneral.HeroUpgradeType.ShopRefresher == v)
		{
			numShopRefreshRemaining = GameDataHelper.i.NumRefreshForShopRefresher;
		}
		permanentUpgrades.Add(new GeneralUpgradeData(upgradeType, v));
	}

	public float GetCampaignTime()
	{
		return totalCampaignTime + MainPlayer.GetStageTime();
	}

	/// <summary>
	/// Adds up one of the two time lists; for example, campaign times 30.5 and 42 give 72.5.
	/// </summary>
	internal float GetFullPlaytime(bool campaign = false)
	{
		float total = 0f;
		Debug.Log("-retrieving player total time- num beated levels: " + beatenLevelTime.Count + " asked for campaign " + campaign + " campaign lvls " + beatenLevelTimeCampaign.Count);
		if (campaign)
		{
			foreach (float item in beatenLevelTimeCampaign)
			{
				Debug.Log("time " + item + ".");
				total += item;
			}
		}
		else
		{
			foreach (float item in beatenLevelTime)
			{
				Debug.Log("time " + item + ".");
				total += item;
			}
		}
		Debug.Log("total time: " + total);
		return total;
	}

	private void SetTalkingProtag()
	{
		jackTalkRatio = 2;
	}

	private void SetSilentProtag()
	{
		jackTalkRatio = 0;
	}

	/// <summary>
	/// Ratio 1 or 2 counts as talking, IsTalkerMax is true only at 2, and IsSilent only at 0 or
	/// below.
	/// </summary>
	public static bool IsTalker()
	{
		return instance.jackTalkRatio >= 1;
	}

	public static bool IsTalkerMax()
	{
		return instance.jackTalkRatio > 1;
	}

	public static bool IsSilent()
	{
		return instance.jackTalkRatio <= 0;
	}

	/// <summary>
	/// resetUpgradesOnly keeps the floor number, sweepKeeperList empties selectedButtons, and
	/// isFirstEndlessRefresh controls the endless weapon and floor reset. Because general upgrades
	/// are disabled before the ShopRefresher check, only a permanent entry outside endless mode can
	/// refill the reroll count there.
	/// </summary>
	public void ResetUpgrades(bool resetUpgradesOnly = false, bool sweepKeeperList = false, bool isFirstEndlessRefresh = true)
	{
		jackTalkRatio = 1;
		MainPlayer.instance.WipeUpgradesData();
		foreach (IncrementalUpgradeSet currentUpgrade in currentUpgrades)
		{
			currentUpgrade.ResetStats();
		}
		foreach (ShopButtonHeroUpgrade heroUpgrade in heroUpgrades)
		{
			// The list is cleared after the loop because a foreach cannot remove from the list it
			// walks.
			heroUpgrade.RemoveFromPlayer();
			UnityEngine.Object.Destroy(heroUpgrade);
		}
		heroUpgrades.Clear();
		foreach (GeneralUpgradeData generalUpgrade in generalUpgrades)
		{
			generalUpgrade.enabled = false;
		}
		// Recorded before ResetFloorNumber so the floor reached is not lost.
		SetLastSurvivedFloor(MMC.instance.GetCurrFloorNumber());
		if (!resetUpgradesOnly)
		{
			MMC.instance.ResetFloorNumber(false);
		}
		if (instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.ShopRefresher))
		{
			instance.numShopRefreshRemaining = GameDataHelper.i.NumRefreshForShopRefresher;
		}
		// On the first endless refresh every weapon tier goes back to -1 and the floor to 0.
		if (MadMulletCopTM.IsEndlessGame() && isFirstEndlessRefresh)
		{
			MadMulletCopTM.instance.endlessFirstElevator = true;
			ResetWeaponUpgrades();
			MMC.instance.SetFloorNumber(0);
		}
		if (sweepKeeperList)
		{
			selectedButtons.Clear();
		}
		// Healing and standard upgrades come last so the wipe above does not remove them, for
		// example the free GPS on Easy.
		MainPlayer.instance.SetFullLife();
		AddStandardUpgrades();
	}

	public void SetLastSurvivedFloor(int floor)
	{
		lastSurvivedFloor = floor;
	}

	public void ClearUnusedWeaponsData(int wepindex, int upgradeindex)
	{
		weaponsHandler.ClearUnusedWeaponsData(wepindex, upgradeindex);
	}

	internal void ForceHideWeaponsInstantly(bool alsoDisableNOW = false)
	{
		weaponsHandler.ForceHideWeaponInstantly();
		if (alsoDisableNOW)
		{
			InGameHud.instance.newWeaponIndicator.HideIt();
			weaponsHandler.EnableWeaponsLayer(v: false);
		}
	}

	internal void ShowWeaponsLayer()
	{
		weaponsHandler.EnableWeaponsLayer(v: true);
	}

	internal void ForceHideWeapons()
	{
		ForceHideWeaponsInstantly();
	}

	/// <summary>
	/// Returns silently when the shop has no card for the index. Weapon cards are removed walking
	/// backwards so RemoveAt does not shift entries not yet visited, then the new card is inserted
	/// at position 0.
	/// </summary>
	internal void AddFirstCardWeaponByIndex(int index)
	{
		Debug.Log("first card index requested: " + index);
		GameObject weaponCardByIndex = InGameHud.instance.gameShop.GetComponent<IngameShop>().GetWeaponCardByIndex(index);
		if (!weaponCardByIndex)
		{
			return;
		}
		BaseShopButton card = weaponCardByIndex.GetComponent<BaseShopButton>();
		for (int i = selectedButtons.Count - 1; i >= 0; i--)
		{
			if (selectedButtons[i].IsWeaponButton())
			{
				selectedButtons.RemoveAt(i);
			}
		}
		Debug.Log("adicionando cartao arma " + card);
		selectedButtons.Insert(0, card);
	}

	/// <summary>
	/// With avoidSelectedWeapon the current weapon keeps its tier; every other slot goes to -1.
	/// </summary>
	private void ResetWeaponUpgrades(bool avoidSelectedWeapon = false)
	{
		Debug.Log("--ResetWeaponUpgrades--");
		int currentWeaponIndex = MainPlayer.instance.GetCurrentWeaponIndex();
		for (int i = 0; i < weaponUpgrades.Length; i++)
		{
			if (!avoidSelectedWeapon || currentWeaponIndex != i)
			{
				weaponUpgrades[i] = -1;
			}
		}
	}

	/// <summary>
	/// Negative, out-of-range and unset (-1) entries all come back as 0. Example: weaponUpgrades[3]
	/// = -1 gives 0, while weaponUpgrades[3] = 2 gives 2.
	/// </summary>
	public int GetUpgradeIndex(int weaponIndex)
	{
		int upgradeIndex = 0;
		if (weaponIndex < 0)
		{
			return 0;
		}
		if (weaponIndex < weaponUpgrades.Length && weaponUpgrades.Length != 0)
		{
			upgradeIndex = weaponUpgrades[weaponIndex];
		}
		if (upgradeIndex < 0)
		{
			upgradeIndex = 0;
		}
		return upgradeIndex;
	}

	internal int GetSelectedKeeperSlot()
	{
		return keeperSelected;
	}

	internal WeaponBase GetCurrentWeapon(int currentWeaponIndex)
	{
		if (currentWeaponIndex < 0)
		{
			return null;
		}
		int upgradeIndex = GetUpgradeIndex(currentWeaponIndex);
		return weaponsHandler.GetCurrentWeapon(currentWeaponIndex, upgradeIndex);
	}

	public bool IsWeaponLoadedAndActive(int currentWeaponIndex)
	{
		if (currentWeaponIndex < 0)
		{
			return false;
		}
		int upgradeIndex = GetUpgradeIndex(currentWeaponIndex);
		return weaponsHandler.IsWeaponLoadedAndActive(currentWeaponIndex, upgradeIndex);
	}

	/// <summary>
	/// GetBuffData returns either the stored set or a fresh level-0 one; only the stored set is in
	/// currentUpgrades, so Contains separates the two cases and a new kind starts at level 1.
	/// maxLevel is not checked here; IsBuffUpgradeable reports it.
	/// </summary>
	internal void UpgradePercentBuff(IncrementalUpgrades upgradeType)
	{
		IncrementalUpgradeSet incrementalUpgradeSet = GetBuffData(upgradeType);
		if (currentUpgrades.Contains(incrementalUpgradeSet))
		{
			incrementalUpgradeSet.level++;
		}
		else
		{
			incrementalUpgradeSet = new IncrementalUpgradeSet(upgradeType, 1);
			currentUpgrades.Add(incrementalUpgradeSet);
		}
	}

	/// <summary>
	/// Negative counts from UsedShopRefresh are clamped to 0, and with infiniteRerolls the count is
	/// set to 666 on every read, so decrements never show.
	/// </summary>
	internal int GetShopRefreshesRemaining()
	{
		if (numShopRefreshRemaining < 0)
		{
			numShopRefreshRemaining = 0;
		}
		if (GameDataHelper.i.infiniteRerolls)
		{
			numShopRefreshRemaining = 666;
		}
		return numShopRefreshRemaining;
	}

	public void UsedShopRefresh()
	{
		numShopRefreshRemaining--;
	}

	/// <summary>
	/// Shows percentPerLevel times the next level, or times 1 with maybeNot. Example:
	/// percentPerLevel 5 at level 2 gives "15%"; liveVest gets "s" instead of "%".
	/// </summary>
	internal string GetNextLevelUpgradeText(IncrementalUpgrades upgradeType, bool maybeNot = false)
	{
		int level = GetBuffData(upgradeType).level + 1;
		if (maybeNot)
		{
			level = 1;
		}
		string label = (GetBuffData(upgradeType).percentPerLevel * level).ToString();
		if (upgradeType == IncrementalUpgrades.liveVest)
		{
			label += "s";
		}
		else
		{
			label += "%";
		}
		return label;
	}

	/// <summary>
	/// Tutorial levels are skipped unless skipCheck is set, and each recorded time goes into both
	/// lists. The campaign total is rebuilt from its list rather than incremented.
	/// </summary>
	internal void RecordLevelTime(float value, bool skipCheck = false)
	{
		if (!MMC.instance.IsLevelTutorial() || skipCheck)
		{
			Debug.Log("recording playtime: " + value);
			beatenLevelTime.Add(value);
			beatenLevelTimeCampaign.Add(value);
			totalCampaignTime = 0f;
			foreach (float item in beatenLevelTimeCampaign)
			{
				totalCampaignTime += item;
			}
		}
	}

	internal void AddHeroUpgrade(ShopButtonHeroUpgrade newUpgrade)
	{
		heroUpgrades.Add(newUpgrade);
	}

	/// <summary>
	/// GetBuffData never returns null, so an unbought kind reaches the return through its level-0
	/// set.
	/// </summary>
	internal int GetPercentBuff(IncrementalUpgrades upgradeType)
	{
		IncrementalUpgradeSet incrementalUpgradeSet = GetBuffData(upgradeType);
		if (incrementalUpgradeSet != null)
		{
			return incrementalUpgradeSet.level;
		}
		return 0;
	}

	/// <summary>
	/// Must run before the static helpers and any weapon query, which need instance and
	/// weaponsHandler.
	/// </summary>
	internal void InitAsInstance()
	{
		instance = this;
		weaponsHandler = GetComponent<WeaponsHandler>();
	}

	/// <summary>
	/// Ratio is 1 minus level times percentPerLevel over 100. Example: level 3 at 10 per level
	/// gives 0.7; an unbought buff gives 1.
	/// </summary>
	internal static float GetEnemyBulletSpeedRatio()
	{
		IncrementalUpgradeSet buffData = instance.GetBuffData(IncrementalUpgrades.slowBullets);
		float speedRatio = 1f;
		if (buffData != null)
		{
			speedRatio = 1f - (float)buffData.level * buffData.percentPerLevel * 0.01f;
		}
		else
		{
			speedRatio = 1f;
		}
		if (speedRatio <= 0.1f)
		{
			Debug.Log("We have a serious problem here. level of slow bullets: " + buffData.level + " v: " + speedRatio);
		}
		return speedRatio;
	}

	/// <summary>
	/// Out-of-range indices give 0, but a stored -1 is returned as it is, unlike GetUpgradeIndex.
	/// </summary>
	internal int GetWeaponUpgradeIndex(int i)
	{
		if (i >= weaponUpgrades.Length || i < 0)
		{
			return 0;
		}
		return weaponUpgrades[i];
	}

	/// <summary>
	/// Indices at or beyond the 32 slots are ignored.
	/// </summary>
	internal void SetWeaponUpgradeIndex(int i1, int i2)
	{
		Debug.Log("--WeaponUpgrades saving at weapon " + i1 + " the upgrade code " + i2 + "--");
		if (i1 < weaponUpgrades.Length)
		{
			weaponUpgrades[i1] = i2;
		}
	}

	internal static bool GetBulletsRicochetChance()
	{
		return instance.GetBuffData(IncrementalUpgrades.ricochet).GetChance();
	}

	internal bool IsBuffUpgradeable(IncrementalUpgrades upgradeType)
	{
		IncrementalUpgradeSet buffData = GetBuffData(upgradeType);
		if (buffData != null)
		{
			return buffData.level < buffData.maxLevel;
		}
		return true;
	}

	/// <summary>
	/// The fallback set is not added to currentUpgrades, so changes made to it are not kept;
	/// UpgradePercentBuff relies on this to detect new kinds.
	/// </summary>
	public IncrementalUpgradeSet GetBuffData(IncrementalUpgrades type)
	{
		foreach (IncrementalUpgradeSet currentUpgrade in currentUpgrades)
		{
			if (currentUpgrade.upgradeType == type)
			{
				return currentUpgrade;
			}
		}
		return new IncrementalUpgradeSet(type, 0);
	}

	/// <summary>
	/// Resets the floor and makes the player's default weapon card lead selectedButtons.
	/// </summary>
	internal static void ChapterWasChanged()
	{
		MMC.instance.ResetFloorNumber(false);
		int defaultWeaponIndex = MainPlayer.instance.GetComponent<PlayerControl>().GetDefaultWeaponIndex();
		instance.AddFirstCardWeaponByIndex(defaultWeaponIndex);
	}

	/// <summary>
	/// Does nothing on Permadeath. Weapon tiers are written as strings under "WEP0" to "WEP31". The
	/// permanent list is merged into what is already stored, appending each name with a trailing
	/// comma, for example "ShopRefresher,MulletGhost,". PlayerPrefs is flushed only when saving is
	/// allowed, and the current weapon index is written last.
	/// </summary>
	internal void StoreSaveValues()
	{
		if (MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Permadeath)
		{
			return;
		}
		for (int i = 0; i < weaponUpgrades.Length; i++)
		{
			CurrentSaveData.AddString("WEP" + i, weaponUpgrades[i] + "");
		}
		string storedPerms = "";
		storedPerms = ((!GameDataHelper.i.permsStoredOnPlayerPrefs) ? CurrentSaveData.GetString(permsKey, "") : pan.PlayerPrefs.GetString(permsKey, ""));
		foreach (GeneralUpgradeData permanentUpgrade in permanentUpgrades)
		{
			if (!storedPerms.Contains(permanentUpgrade.upgradeType + ""))
			{
				storedPerms = storedPerms + permanentUpgrade.upgradeType + ",";
			}
		}
		if (GameDataHelper.i.permsStoredOnPlayerPrefs)
		{
			pan.PlayerPrefs.SetData(permsKey, storedPerms);
		}
		else
		{
			CurrentSaveData.AddString(permsKey, storedPerms);
		}
		if (GameDataHelper.i.permsStoredOnPlayerPrefs && GameDataHelper.IsSaveLoadAllowed())
		{
			pan.PlayerPrefs.SaveData();
		}
		Debug.Log("storing CurrentWeapon index to " + MainPlayer.instance.GetCurrentWeaponIndex());
		CurrentSaveData.AddString("CurrentWeapon", MainPlayer.instance.GetCurrentWeaponIndex() + "");
	}

	public void ResetWeaponIndex(int newDefaultIndex = -1)
	{
		if (newDefaultIndex < 0)
		{
			newDefaultIndex = DEFAULT_WEAPON;
		}
		Debug.Log("--reseting CurrentWeapon to " + newDefaultIndex);
		CurrentSaveData.AddString("CurrentWeapon", newDefaultIndex + "");
	}

	/// <summary>
	/// Falls back to weapon 0, while GetDefaultWeaponIndex falls back to DEFAULT_WEAPON.
	/// </summary>
	public int GetDefaultWeaponUpgradeIndex()
	{
		int currentWeapon = CurrentSaveData.GetInt("CurrentWeapon", 0);
		return GetUpgradeIndex(currentWeapon);
	}

	/// <summary>
	/// Reads perms from the same store StoreSaveValues writes. The trailing comma yields an empty
	/// last item, which is skipped. Outside the editor the list is cleared first; in the editor
	/// loaded entries are appended to those set in the inspector. Enum.Parse throws
	/// ArgumentException for a name the enum lacks. Unsaved weapon tiers load as -1, and
	/// CurrentWeapon is written back so later reads see the same value as the fallback.
	/// </summary>
	internal int LoadStoredValuesAndGetCurrentWeapon(int weaponFallback = 0)
	{
		Debug.Log("--LoadStoredValues--");
		string storedPerms = "";
		storedPerms = ((!GameDataHelper.i.permsStoredOnPlayerPrefs) ? CurrentSaveData.GetString(permsKey, "") : pan.PlayerPrefs.GetString(permsKey, ""));
		PermanentUpgradesAvailable();
		string[] permNames = storedPerms.Split(',');
		if (!Application.isEditor)
		{
			permanentUpgrades.Clear();
		}
		foreach (string permName in permNames)
		{
			Debug.Log("adding perm " + permName);
			if (!(permName == ""))
			{
				HeroUpgradeGeneral.HeroUpgradeType heroUpgradeType = (HeroUpgradeGeneral.HeroUpgradeType)Enum.Parse(typeof(HeroUpgradeGeneral.HeroUpgradeType), permName);
				Debug.Log("adding enum to perms list: " + heroUpgradeType);
				permanentUpgrades.Add(new GeneralUpgradeData(heroUpgradeType, val: true));
			}
		}
		for (int j = 0; j < weaponUpgrades.Length; j++)
		{
			weaponUpgrades[j] = CurrentSaveData.GetInt("WEP" + j, -1);
		}
		int currentWeapon = CurrentSaveData.GetInt("CurrentWeapon", weaponFallback);
		CurrentSaveData.AddInt("CurrentWeapon", currentWeapon);
		Debug.Log("Loading Stored PlayerdataValues. CurrentWeapon saved: " + currentWeapon);
		return currentWeapon;
	}

	public int GetDefaultWeaponIndex()
	{
		return CurrentSaveData.GetInt("CurrentWeapon", DEFAULT_WEAPON);
	}

	/// <summary>
	/// wepIndex must be within 0..31.
	/// </summary>
	internal void SaveUpgrade(int wepIndex, int upgradeIndex)
	{
		weaponUpgrades[wepIndex] = upgradeIndex;
	}

	internal bool GetExplosiveBulletChance()
	{
		return GetBuffData(IncrementalUpgrades.explosiveAmmo).GetChance();
	}

	internal bool GetCriticalChance()
	{
		return GetBuffData(IncrementalUpgrades.CriticalHit).GetChance();
	}

	internal float GetSpeedBoost()
	{
		return GetBuffData(IncrementalUpgrades.SpeedBoost).GetRatio();
	}

	/// <summary>
	/// Returns 2 minus GetRatio, so a ratio above 1 gives a result that far below 1.
	/// </summary>
	internal float GetBossKillerRatio()
	{
		return 2f - GetBuffData(IncrementalUpgrades.BossKiller).GetRatio();
	}

	internal bool GetCockeyeChance()
	{
		return GetBuffData(IncrementalUpgrades.CockeyedTrooper).GetChance();
	}

	/// <summary>
	/// Uses a fixed 10% per level rather than percentPerLevel; level 3 gives 1.3, and no entry
	/// gives 1.
	/// </summary>
	internal float GetBiggerClipsRatio()
	{
		foreach (IncrementalUpgradeSet currentUpgrade in currentUpgrades)
		{
			if (currentUpgrade.upgradeType == IncrementalUpgrades.biggerClips)
			{
				return 1f + (float)currentUpgrade.level * 0.1f;
			}
		}
		return 1f;
	}

	/// <summary>
	/// Returns the raw level, while GetNextLevelUpgradeText shows percentPerLevel times level for
	/// this buff.
	/// </summary>
	public float GetTimeBonus()
	{
		return GetBuffData(IncrementalUpgrades.liveVest).level;
	}

	internal bool GetRicochetChance()
	{
		return GetBuffData(IncrementalUpgrades.ricochet).GetChance();
	}

	internal bool GetPiercingChance()
	{
		return GetBuffData(IncrementalUpgrades.piercing).GetChance();
	}

	internal static bool GetSwordDeflectChance()
	{
		return instance.GetBuffData(IncrementalUpgrades.deflect).GetChance();
	}

	public void ResetPlayTime(bool campaignToo = false)
	{
		Debug.Log("-= PlayTime reseted. ChapterTimeOnly: " + !campaignToo + " =-");
		beatenLevelTime.Clear();
		if (campaignToo)
		{
			Debug.Log("Clear campaign/permadeath time too");
			beatenLevelTimeCampaign.Clear();
			totalCampaignTime = 0f;
		}
	}

	/// <summary>
	/// Calls ResetChapterPlayTime by name after 5 seconds, so renaming that method breaks this; it
	/// leaves campaign time in place.
	/// </summary>
	public void BombPlayTime()
	{
		Invoke("ResetChapterPlayTime", 5f);
	}

	private void ResetChapterPlayTime()
	{
		ResetPlayTime();
	}

	public void ResetNumEnemies()
	{
		numEnemies = 0;
	}

	/// <summary>
	/// Steps the weapon to its next tier. An unset -1 becomes 0 and is bumped to 1, so the first
	/// step skips tier 0. Tiers past the end of weaponsDt, or landing on a null slot, wrap to 0.
	/// Example with three tiers: -1 goes to 1, 1 to 2, and 2 to 0.
	/// </summary>
	internal void NextWeaponIteration(int index)
	{
		if (index >= 0)
		{
			weaponUpgrades[index]++;
			if (weaponUpgrades[index] == 0)
			{
				weaponUpgrades[index] = 1;
			}
			if (weaponUpgrades[index] >= weaponsHandler.weaponsData[index].weaponsDt.Length)
			{
				weaponUpgrades[index] = 0;
			}
			if (weaponsHandler.weaponsData[index].weaponsDt[weaponUpgrades[index]] == null)
			{
				weaponUpgrades[index] = 0;
			}
			Debug.Log("wex: " + weaponUpgrades[index]);
		}
	}

	/// <summary>
	/// Outside endless mode this only appends the card. In endless mode the weapon card is moved to
	/// the front, or swapped for the roulette or sniper weapon. In kick-only mode weapon cards are
	/// dropped and the count is lowered by one. Past nine non-weapon cards the oldest is dropped,
	/// upgrades are reset and the rest are re-committed. Example: the tenth non-weapon card drops
	/// the first, leaving nine.
	/// </summary>
	internal void AddButtonAsSelected(BaseShopButton btt)
	{
		selectedButtons.Add(btt);
		Debug.Log("-= Add Button as selected: " + btt + " =-");
		if (!MadMulletCopTM.IsEndlessGame())
		{
			return;
		}
		int nonWeaponCount = 0;
		BaseShopButton lastNonWeaponCard = null;
		BaseShopButton firstNonWeaponCard = null;
		BaseShopButton weaponCard = null;
		if (!MadMulletCopTM.IsEndessKickOnly())
		{
			foreach (BaseShopButton card in selectedButtons)
			{
				if (!card.IsWeaponButton())
				{
					lastNonWeaponCard = card;
					if (!firstNonWeaponCard)
					{
						firstNonWeaponCard = card;
					}
					nonWeaponCount++;
				}
				else
				{
					weaponCard = card;
				}
			}
			if ((bool)weaponCard)
			{
				// Walks backwards so RemoveAt does not skip entries.
				for (int i = selectedButtons.Count - 1; i >= 0; i--)
				{
					if (selectedButtons[i].IsWeaponButton())
					{
						selectedButtons.RemoveAt(i);
					}
				}
				if (MadMulletCopTM.IsEndessWeaponRoulette())
				{
					int weaponIndexAfterLoading = MainPlayer.instance.GetWeaponIndexAfterLoading();
					weaponCard = InGameHud.instance.gameShop.GetComponent<IngameShop>().GetWeaponCardByIndex(weaponIndexAfterLoading).GetComponent<BaseShopButton>();
				}
				else if (MadMulletCopTM.IsEndessSniperOnly())
				{
					weaponCard = InGameHud.instance.gameShop.GetComponent<IngameShop>().GetWeaponCardByIndex(MainPlayer.GetSelectedWeaponIndex()).GetComponent<BaseShopButton>();
				}
				selectedButtons.Insert(0, weaponCard);
			}
		}
		else
		{
			foreach (BaseShopButton card in selectedButtons)
			{
				if (!card.IsWeaponButton())
				{
					lastNonWeaponCard = card;
					if (!firstNonWeaponCard)
					{
						firstNonWeaponCard = card;
					}
					nonWeaponCount++;
				}
			}
			for (int i = selectedButtons.Count - 1; i >= 0; i--)
			{
				if (selectedButtons[i].IsWeaponButton())
				{
					selectedButtons.RemoveAt(i);
				}
			}
			nonWeaponCount--;
		}
		if (nonWeaponCount <= 9)
		{
			return;
		}
		new List<BaseShopButton>().Add(lastNonWeaponCard);
		selectedButtons.Remove(firstNonWeaponCard);
		bool hadBulldozer = instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.Bulldozer);
		// resetUpgradesOnly keeps the floor, and isFirstEndlessRefresh false keeps weapon tiers
		// and the floor number.
		ResetUpgrades(resetUpgradesOnly: true, sweepKeeperList: false, isFirstEndlessRefresh: false);
		Debug.Log("-= REAPLICAR CARTOES (limit 10 endless thing) =-");
		foreach (BaseShopButton card in selectedButtons)
		{
			// WorkingElevator cards are not committed again during the replay.
			HeroUpgradeGeneral heroUpgradeGeneral = card as HeroUpgradeGeneral;
			if (!heroUpgradeGeneral || heroUpgradeGeneral.upgradeType != HeroUpgradeGeneral.HeroUpgradeType.WorkingElevator)
			{
				card.CommitChoice();
			}
		}
		bool hasBulldozer = instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.Bulldozer);
		// If the replay lost Bulldozer, the player's bulldozer state is reset to match.
		if (hadBulldozer && !hasBulldozer)
		{
			MainPlayer.instance.ResetBulldozer();
		}
	}

	internal GameObject GetGrenadeEnemyExplosionPrefab()
	{
		return grenadeEnemyExplosion;
	}

	/// <summary>
	/// The loop does not break, so the last matching card sets the index. With no match the current
	/// weapon's card is appended and keeperSelected is set to 0.
	/// </summary>
	public void SetKeeperSelectIndex(GameObject buttRef)
	{
		if ((bool)buttRef)
		{
			keeperSelectedRef = buttRef.GetComponent<BaseShopButton>();
		}
		int foundIndex = -1;
		for (int i = 0; i < selectedButtons.Count; i++)
		{
			if (selectedButtons[i].gameObject == buttRef)
			{
				Debug.Log("found keeper on loop list " + i);
				foundIndex = i;
			}
		}
		keeperSelected = foundIndex;
		if (keeperSelected >= 0)
		{
			Debug.Log("<color=white>Selected keeper. Card internal index at </color>" + foundIndex);
			Debug.Log("Card internal card is " + selectedButtons[foundIndex]);
			return;
		}
		Debug.Log("<color=white>Selected keeper. No card case.</color>");
		int currentWeaponIndex = MainPlayer.instance.GetCurrentWeaponIndex();
		BaseShopButton card = InGameHud.instance.gameShop.GetComponent<IngameShop>().GetWeaponCardByIndex(currentWeaponIndex).GetComponent<BaseShopButton>();
		selectedButtons.Add(card);
		Debug.Log("No card case. Get one: " + card);
		keeperSelected = 0;
	}

	public bool UsesUpgradeKeeper()
	{
		return !MadMulletCopTM.IsEndlessGame() && (HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.UpgradeKeeperSimple) || HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.UpgradeKeeperAdvanced));
	}

	/// <summary>
	/// With a keeper upgrade the kept card is committed again while fakeShopLock is set. The
	/// reference from SetKeeperSelectIndex is preferred; otherwise the last card is used, or with
	/// the advanced keeper a smaller keeperSelected. Example: five cards, advanced keeper,
	/// keeperSelected 2 picks index 2; the simple keeper picks 4. Afterwards only the kept card
	/// remains and the keeper state is cleared.
	/// </summary>
	internal void GetLastCardsAfterRetry()
	{
		List<BaseShopButton> keptCards = new List<BaseShopButton>();
		BaseShopButton keptCard = null;
		Debug.Log("has simple keeper: " + HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.UpgradeKeeperSimple) + " has adv keeper " + HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.UpgradeKeeperAdvanced));
		if (UsesUpgradeKeeper())
		{
			string cardsText = "";
			for (int i = 0; i < selectedButtons.Count; i++)
			{
				cardsText += selectedButtons[i];
			}
			Debug.Log("keeper select: " + keeperSelected + "last cards count: " + selectedButtons.Count + " list: " + cardsText);
			IngameShop.fakeShopLock = true;
			if ((bool)keeperSelectedRef)
			{
				Debug.Log("Opting for KeeperSelect Ref");
				keeperSelectedRef.CommitChoice();
				keptCard = keeperSelectedRef;
				if (!keptCards.Contains(keeperSelectedRef))
				{
					keptCards.Add(keeperSelectedRef);
				}
				InGameHud.instance.ShowRessurrectedCards(keptCards);
			}
			else
			{
				Debug.Log("Opting for List Index Select. This should not happen");
				if (selectedButtons.Count > 0)
				{
					int cardIndex = selectedButtons.Count - 1;
					if (HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.UpgradeKeeperAdvanced) && keeperSelected >= 0 && keeperSelected < cardIndex)
					{
						cardIndex = keeperSelected;
					}
					selectedButtons[cardIndex].CommitChoice();
					keptCard = selectedButtons[cardIndex];
					keptCards.Add(selectedButtons[cardIndex]);
					InGameHud.instance.ShowRessurrectedCards(keptCards);
				}
			}
		}
		// Cleared outside the branch so the lock is always off after this method.
		IngameShop.fakeShopLock = false;
		selectedButtons.Clear();
		if (keptCard != null)
		{
			selectedButtons.Add(keptCard);
		}
		keeperSelected = -1;
		keeperSelectedRef = null;
	}

	public List<BaseShopButton> GetCurrentUpgradeCards()
	{
		return selectedButtons;
	}

	/// <summary>
	/// Throws ArgumentOutOfRangeException on an empty list.
	/// </summary>
	public void RemoveLastCard()
	{
		selectedButtons.RemoveAt(selectedButtons.Count - 1);
	}

	/// <summary>
	/// Grants the GPS only on Easy when the config flag is set; called at the end of ResetUpgrades.
	/// </summary>
	internal void AddStandardUpgrades()
	{
		if (GameDataHelper.i.freeGPSOnEasy && MadMulletCopTM.instance.gameDifficulty == MadMulletCopTM.GameDifficulty.Easy)
		{
			AddGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.EndlevelGPS, v: true);
		}
	}

	internal static void ResetDataOnPermadeathDeath()
	{
		MMC.SetCurrentChapterHC(0);
	}
}
