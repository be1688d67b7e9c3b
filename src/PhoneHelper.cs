/*
 * Exposes phone HUD actions as public methods for events or animations to call. On enable it can
 * also run one of them, based on flags. After either phone-idle action runs at enable, the object
 * switches itself off again, so it acts as a one-shot trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class PhoneHelper : MonoBehaviour
{
	private void OnEnable()
	{
		if (this.setPHoneStandardAtEnable)
		{
			this.ShowPhoneStandardIddle();
			base.gameObject.SetActive(false);
		}
		if (this.JustsetPHoneStandardAtEnable)
		{
			this.JustShowPhoneStandardIddle();
			base.gameObject.SetActive(false);
		}
		if (this.resetChatSys)
		{
			base.GetComponent<ChatSystem>().ResetChat();
		}
	}

	public void ShowPhoneBootingWithBlood()
	{
		HudPhone.PlayBootBloody();
		MainPlayer.instance.SetForcePhoneToHide(false);
	}

	public void HelperForcePhone()
	{
		HudPhone.instance.ForceShowPhone();
	}

	public void ShowPhoneStandardIddle()
	{
		HudPhone.instance.ChangePhoneMode(HudPhone.PhoneMode.Phone);
		HudPhone.instance.SetStandardPhoneUse(true);
		MainPlayer.instance.SetForcePhoneToHide(false);
		HudPhone.instance.ShowPhoneIddle();
	}

	/// <summary>
	/// Like ShowPhoneStandardIddle, but it uses JustChangePhoneMode and does not call
	/// ShowPhoneIddle.
	/// </summary>
	public void JustShowPhoneStandardIddle()
	{
		HudPhone.instance.JustChangePhoneMode(HudPhone.PhoneMode.Phone);
		HudPhone.instance.SetStandardPhoneUse(true);
		MainPlayer.instance.SetForcePhoneToHide(false);
	}

	public void UnlockAchievementMeetMrDopamine()
	{
		GameDataHelper.FlagAchievCount(35);
	}

	public bool setPHoneStandardAtEnable;

	public bool JustsetPHoneStandardAtEnable;

	public bool resetChatSys;
}
