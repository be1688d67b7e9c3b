/*
 * Singleton that spawns floating messages from MessageLive templates. Most static Show* methods
 * return early, or return null, when the game HUD is off. Each one clones a template with
 * CreateGameObject, starts an Animator trigger and schedules destruction after 12 s. Temporary
 * messages are kept in currMess, and Update eases each toward its row in a stack above messageRef.
 * World messages track their world point unless stayOnScreen froze them, and comboMessage is one
 * reused standalone panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageLiveSystem : MonoBehaviour
{
	private void Awake()
	{
		if (instance)
		{
			base.enabled = false;
			return;
		}
		instance = this;
	}

	private void Update()
	{
		// The loop runs backwards so RemoveAt does not skip entries. Destroyed messages compare
		// equal to null and are dropped. Entry i targets i row heights above messageRef: with y
		// 100 and height 40, index 2 targets 180.
		for (int i = this.currMess.Count - 1; i >= 0; i--)
		{
			MessageLive messageLive = this.currMess[i];
			if (messageLive == null)
			{
				this.currMess.RemoveAt(i);
			}
			else
			{
				Vector3 vector = this.messageRef.GetRT().anchoredPosition;
				vector.y += this.messageRef.GetRT().sizeDelta.y * (float)i;
				// Lerping by deltaTime covers that fraction of the remaining gap each frame, which
				// gives an easing slide.
				messageLive.GetRT().anchoredPosition = Vector2.Lerp(messageLive.GetRT().anchoredPosition, vector, Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Destroys every tracked message and hides the combo panel, but does not destroy the panel.
	/// </summary>
	public void CleanAll()
	{
		for (int i = this.currMess.Count - 1; i >= 0; i--)
		{
			if (this.currMess[i] != null)
			{
				global::UnityEngine.Object.Destroy(this.currMess[i].gameObject);
			}
		}
		this.comboMessage.Clean();
		this.currMess.Clear();
	}

	public static void ShowMessage(MessageLive mess)
	{
	}

	public static void ShowBonusMessage(string text, string text2, string multiplier)
	{
		if (!MadMulletCopTM.IsGameHudViewOn())
		{
			return;
		}
		// Commas become periods, so "1,5" shows as "1.5".
		if (text2 != "" && text2.Contains(","))
		{
			text2 = text2.Replace(",", ".");
		}
		// Deactivating first means ShowStandaloneText re-enables a combo that is already visible,
		// so the combo is restarted rather than updated in place.
		instance.comboMessage.gameObject.SetActive(false);
		instance.comboMessage.ShowStandaloneText(text, text2, multiplier);
	}

	/// <summary>
	/// Adds a stacked line cloned from messageRef and tracks it in currMess. A non-empty text2 also
	/// spawns a separate world-following score. Its colour is red when forced, otherwise yellow for
	/// the bonus condition, otherwise white.
	/// </summary>
	public static void ShowTempMessage(string text, string text2, Vector3 pos, bool isPositive = true, bool yellowBonusCondition = false, bool forceRed = false)
	{
		if (!MadMulletCopTM.IsGameHudViewOn())
		{
			return;
		}
		if (text2 != "" && text2.Contains(","))
		{
			text2 = text2.Replace(",", ".");
		}
		MessageLive messageLive = instance.messageRef.CreateGameObject(pos, text, text2, instance.messageRef.transform.parent, isPositive);
		messageLive.textScore.gameObject.SetActive(text2 != "");
		messageLive.GetRT().anchoredPosition = instance.messageRef.GetRT().anchoredPosition;
		instance.currMess.Add(messageLive);
		messageLive.SetToDestroy(12f);
		if (text2 != "")
		{
			MessageLive messageLive2 = instance.worldMessageRef.CreateGameObject(pos, "", text2, instance.worldMessageRef.transform.parent, isPositive);
			messageLive2.textScore.gameObject.SetActive(text2 != "");
			if (forceRed)
			{
				messageLive2.SetColor(Color.red);
			}
			else if (yellowBonusCondition)
			{
				messageLive2.SetColor(Color.yellow);
			}
			else
			{
				messageLive2.SetColor(Color.white);
			}
			messageLive2.GetRT().anchoredPosition = instance.messageRef.GetRT().anchoredPosition;
			messageLive2.GetComponent<Animator>().SetTrigger("playShortEnter");
			messageLive2.SetToDestroy(12f);
		}
	}

	/// <summary>
	/// Returns null when the HUD is off or when blocked warnings are turned off, so callers must
	/// check the result. When a character is given, it is linked so the warning disappears with it.
	/// </summary>
	internal static MessageLive ShowKickBlockedMessage(Vector3 position, bool stayAtScreen = true, CharacterZero g = null)
	{
		if (!MadMulletCopTM.IsGameHudViewOn())
		{
			return null;
		}
		if (GameDataHelper.i.dontShowBlockedOnEnemyKick)
		{
			return null;
		}
		MessageLive messageLive = MessageLiveSystem.ShowWarningMessageOnWorld(StringMap.getText("WARN_BLOCKED"), position, Color.red, stayAtScreen, false);
		if (g != null)
		{
			messageLive.AddObjectLiveRef(g);
		}
		return messageLive;
	}

	/// <summary>
	/// Returns null with the HUD off or in leisure mode, and the text becomes "+3 sec" in the
	/// 10-second game. The point is pushed one unit along the camera's forward and half a unit
	/// down. It gets a small random offset, is pinned on screen without icons and then rises.
	/// </summary>
	internal static MessageLive ShowPartialFullLifeMessage(Vector3 position, string text = "+5 sec")
	{
		if (!MadMulletCopTM.IsGameHudViewOn())
		{
			return null;
		}
		if (MadMulletCopTM.IsLeisureMode())
		{
			return null;
		}
		if (MadMulletCopTM.instance.Is10SecondsGame())
		{
			text = "+3 sec";
		}
		if (PlayerCameraControl.instance)
		{
			position = position + PlayerCameraControl.instance.transform.forward + PlayerCameraControl.instance.transform.up * -0.5f;
		}
		float jitter = 0.0125f;
		MessageLive messageLive = MessageLiveSystem.ShowNumberMessageOnWorld(text, position + pelderen.Utils.RandomVec3(jitter, jitter, jitter), Color.yellow, true, true);
		messageLive.EnableMovingUp();
		return messageLive;
	}

	/// <summary>
	/// Colour variant, using the centred template or the regular one; the score text is hidden.
	/// </summary>
	public static MessageLive ShowMessageOnWorld(string message, Vector3 pos, Color color, bool isCenteredVer = false)
	{
		if (!MadMulletCopTM.IsGameHudViewOn())
		{
			return null;
		}
		MessageLive messageLive;
		if (isCenteredVer)
		{
			messageLive = instance.worldMessageCenteredRef.CreateGameObject(pos, message, "", instance.worldMessageCenteredRef.transform.parent, color);
		}
		else
		{
			messageLive = instance.worldMessageRef.CreateGameObject(pos, message, "", instance.worldMessageRef.transform.parent, color);
		}
		messageLive.textScore.gameObject.SetActive(false);
		messageLive.GetRT().anchoredPosition = instance.messageRef.GetRT().anchoredPosition;
		messageLive.GetComponent<Animator>().SetTrigger("playShortEnter");
		messageLive.SetToDestroy(12f);
		return messageLive;
	}

	/// <summary>
	/// Positions the message once right away, so its first frame is already over the world point.
	/// With stayOnScreen it then stays at that spot instead of tracking.
	/// </summary>
	public static MessageLive ShowWarningMessageOnWorld(string message, Vector3 pos, Color color, bool stayOnScreen = true, bool disableIcons = false)
	{
		if (!MadMulletCopTM.IsGameHudViewOn())
		{
			return null;
		}
		MessageLive messageLive = instance.messageWarningCentered.CreateGameObject(pos, message, "", instance.worldMessageCenteredRef.transform.parent, color);
		messageLive.EnableICons(!disableIcons);
		messageLive.textScore.gameObject.SetActive(false);
		messageLive.GetRT().anchoredPosition = instance.messageRef.GetRT().anchoredPosition;
		messageLive.GetComponent<Animator>().SetTrigger("playShortEnter");
		messageLive.SetToDestroy(12f);
		messageLive.UpdatePosOnWorld();
		messageLive.avoidWorldPosUpdate = stayOnScreen;
		return messageLive;
	}

	/// <summary>
	/// Like the warning message but cloned from the number template, and it has no HUD check.
	/// </summary>
	public static MessageLive ShowNumberMessageOnWorld(string message, Vector3 pos, Color color, bool stayOnScreen = true, bool disableIcons = false)
	{
		MessageLive messageLive = instance.messageNumberCentered.CreateGameObject(pos, message, "", instance.worldMessageCenteredRef.transform.parent, color);
		messageLive.EnableICons(!disableIcons);
		messageLive.textScore.gameObject.SetActive(false);
		messageLive.GetRT().anchoredPosition = instance.messageRef.GetRT().anchoredPosition;
		messageLive.GetComponent<Animator>().SetTrigger("playShortEnter");
		messageLive.SetToDestroy(12f);
		messageLive.UpdatePosOnWorld();
		messageLive.avoidWorldPosUpdate = stayOnScreen;
		return messageLive;
	}

	/// <summary>
	/// Outline-tint variant with green or red outlines and no HUD check.
	/// </summary>
	public static MessageLive ShowMessageOnWorld(string message, Vector3 pos, bool isPositive = true, bool isCenteredVer = false)
	{
		MessageLive messageLive;
		if (isCenteredVer)
		{
			messageLive = instance.worldMessageCenteredRef.CreateGameObject(pos, message, "", instance.worldMessageCenteredRef.transform.parent, isPositive);
		}
		else
		{
			messageLive = instance.worldMessageRef.CreateGameObject(pos, message, "", instance.worldMessageRef.transform.parent, isPositive);
		}
		messageLive.textScore.gameObject.SetActive(false);
		messageLive.GetRT().anchoredPosition = instance.messageRef.GetRT().anchoredPosition;
		messageLive.GetComponent<Animator>().SetTrigger("playShortEnter");
		messageLive.SetToDestroy(12f);
		return messageLive;
	}

	public static void HideMessage(MessageLive mess)
	{
	}

	/// <summary>
	/// MessageLive.UpdatePosOnWorld reads this canvas size when it converts normalised positions.
	/// </summary>
	internal static RectTransform GetCanvasRect()
	{
		return instance.canvasRect;
	}

	/// <summary>
	/// Holds only the messages from ShowTempMessage; the stacking in Update uses each one's index.
	/// </summary>
	private List<MessageLive> currMess = new List<MessageLive>();

	public MessageLive messageRef;

	public MessageLive worldMessageRef;

	public MessageLive worldMessageCenteredRef;

	public MessageLive messageWarningCentered;

	public MessageLive messageNumberCentered;

	public static MessageLiveSystem instance;

	public MessageLive comboMessage;

	public RectTransform canvasRect;
}
