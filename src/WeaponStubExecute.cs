/*
 * Stands in as a weapon for an execute item. On equip it swaps in a model that matches the
 * player's fatality pickup, or the elevator key when there is no pickup. It mirrors its trigger
 * state into the static stubTrigger, which is cleared on equip, unequip and disable.
 */
using UnityEngine;

public class WeaponStubExecute : WeaponBase
{
	public GameObject[] weaponSprites;

	public bool showPickupSpriteOnEquip = true;

	public bool showDashInstruction;

	private GameObject lastEquipped;

	public static bool stubTrigger;

	internal override void EquipIt(PlayerControl playerControl, PlayerCameraControl playerCameraControl)
	{
		base.EquipIt(playerControl, playerCameraControl);
		if (this.lastEquipped)
		{
			global::UnityEngine.Object.Destroy(this.lastEquipped);
		}
		if (this.showPickupSpriteOnEquip)
		{
			// The pickup enum's name picks both the Resources prefab and the weaponSprites entry
			// it is matched against, with "_ref" removed from those names.
			string str = (MainPlayer.instance.GetFatalityPickup(false)).ToString() ?? "";
			if (str == "Nothing" && MainPlayer.instance.HasElevatorKey())
			{
				str = (Pickup.PickupType.ElevatorKey).ToString() ?? "";
			}
			UnityEngine.Debug.Log("procurar item atual, atualizar sprite de acordo: " + str);
			GameObject original = Resources.Load("playerWeapons/executeExtras/" + str) as GameObject;
			GameObject weaponSpriteFromString = null;
			// The last matching sprite wins; with no match, nothing is spawned.
			foreach (GameObject weaponSprite in this.weaponSprites)
			{
				string spriteName = weaponSprite.name;
				spriteName = spriteName.Replace("_ref", "");
				if (str == spriteName)
				{
					weaponSpriteFromString = weaponSprite;
				}
			}
			Debug.Log("procurar item atual resref: " + (original) + " parentref: " + (weaponSpriteFromString));
			if ((bool)weaponSpriteFromString)
			{
				// The copy takes the matched sprite's position, rotation and parent, and gets the
				// prefab's name so Unity's clone suffix is dropped.
				this.lastEquipped = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(original, weaponSpriteFromString.transform.position, weaponSpriteFromString.transform.rotation, weaponSpriteFromString.transform.parent);
				this.lastEquipped.SetActive(true);
				this.lastEquipped.name = original.name;
			}
		}
		WeaponStubExecute.stubTrigger = false;
	}

	private void OnDisable()
	{
		WeaponStubExecute.stubTrigger = false;
	}

	internal override void UnequipIt()
	{
		base.UnequipIt();
		WeaponStubExecute.stubTrigger = false;
	}

	public override void SetTriggerDown(bool newTriggerState)
	{
		base.SetTriggerDown(newTriggerState);
		WeaponStubExecute.stubTrigger = newTriggerState;
	}

	/// <summary>
	/// This runs no shooting logic; it only flags the player each frame when showDashInstruction is
	/// set.
	/// </summary>
	internal override void UpdateWeaponInners()
	{
		if (this.showDashInstruction)
		{
			MainPlayer.instance.FlagPlayerWithExecuteItem();
		}
	}
}
