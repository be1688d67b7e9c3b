/*
 * Shows a strip of button prompts, each a button glyph followed by a short description, and hides
 * it shortly after callers stop asking for it. The first instance becomes the static singleton.
 * The static Show* helpers pass through ShowButton, which renews the matching ShortcutOrder
 * entries for 0.1 s and renews the panel for 0.1 s. Update counts both down in unscaled time, so
 * callers must repeat their request every frame to keep a prompt visible. LateUpdate rebuilds the
 * text at most once per frame, whenever an entry changed or expired. While the pause prompt is
 * live it holds a pause lock: only that prompt is drawn, and NoPauseLock reports false.
 */
using TMPro;
using UnityEngine;

public class MenuShortcuts : MonoBehaviour
{
	private void Awake()
	{
		// A second copy disables itself, and the first copy stays in the static instance.
		if (instance)
		{
			base.enabled = false;
			return;
		}
		instance = this;
		// The text object stays active, and visibility is controlled only through canvasGroup
		// alpha.
		this.fullText.gameObject.SetActive(true);
		if (this.backButton)
		{
			this.backButton.gameObject.SetActive(false);
		}
		// A Show call made before any instance existed was stored in showItBoot, and is replayed
		// here.
		if (MenuShortcuts.showItBoot >= 0)
		{
			MenuShortcuts.Show(MenuShortcuts.showItBoot == 1);
			return;
		}
		MenuShortcuts.Show(false);
	}

	private void Update()
	{
		// The panel lifetime is only positive after Show(true). Unscaled time lets prompts expire
		// even when Time.timeScale is zero.
		if (this.lifetime > 0f)
		{
			this.lifetime -= Time.unscaledDeltaTime;
			// When the panel expires, it hides and every entry is cleared to -1, so nothing stays
			// alive. The rebuild then writes an empty string.
			if (this.lifetime <= 0f)
			{
				MenuShortcuts.Show(false);
				for (int i = 0; i < this.currentShortcuts.Length; i++)
				{
					this.currentShortcuts[i].Clear();
				}
				this.refreshPending = true;
				return;
			}
			for (int j = 0; j < this.currentShortcuts.Length; j++)
			{
				// Liveness is read before the decrement, so a refresh is requested only on the
				// frame an entry passes from alive to dead. At 60 fps an entry renewed to 0.1 dies
				// after about 6 frames without renewal.
				bool flag = this.currentShortcuts[j].IsAlive();
				this.currentShortcuts[j].UpdateLifeTime();
				if (flag && !this.currentShortcuts[j].IsAlive())
				{
					// When the pause prompt expires, the pause lock is released.
					if (this.currentShortcuts[j].buttonRef == GlobalActionsSet.PlayerActionSetRef.pause)
					{
						instance.hasMasterPause = false;
					}
					this.refreshPending = true;
				}
			}
		}
	}

	private void LateUpdate()
	{
		// The rebuild is deferred to LateUpdate, so every ShowButton call made during this frame's
		// Update goes into one string.
		if (this.refreshPending)
		{
			// The atlas is reassigned on each rebuild, so the markup from GetButtonFor is drawn
			// with whatever atlas PlayerInput currently returns.
			this.fullText.spriteAsset = PlayerInput.GetSpriteAtlas();
			string text = "";
			for (int i = 0; i < this.currentShortcuts.Length; i++)
			{
				// Under the pause lock, every live entry except the pause one is left out.
				if (instance.hasMasterPause)
				{
					if (this.currentShortcuts[i].buttonRef == GlobalActionsSet.PlayerActionSetRef.pause && this.currentShortcuts[i].IsAlive())
					{
						// Each prompt is the button markup, then the description in white, then
						// three spaces as a separator.
						text = string.Concat(new string[]
						{
							text,
							PlayerInput.instance.GetButtonFor(this.currentShortcuts[i].buttonRef, false),
							" <color=white>",
							this.currentShortcuts[i].GetDescription(),
							"</color>   "
						});
					}
				}
				else if (this.currentShortcuts[i].IsAlive())
				{
					text = string.Concat(new string[]
					{
						text,
						PlayerInput.instance.GetButtonFor(this.currentShortcuts[i].buttonRef, false),
						" <color=white>",
						this.currentShortcuts[i].GetDescription(),
						"</color>   "
					});
				}
			}
			this.fullText.text = text;
			this.refreshPending = false;
		}
	}

	/// <summary>
	/// Like the helpers below, this does nothing without an instance. Passing an empty text lets
	/// ShortcutOrder.Update pick a default description.
	/// </summary>
	public static void ShowJustConfirmOption()
	{
		if (!instance)
		{
			return;
		}
		instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.Confirm, "");
	}

	public static void ShowBuyOption()
	{
		if (!instance)
		{
			return;
		}
		instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.Confirm, StringMap.getText("ID_SHOP_BUY"));
	}

	public static void ShowZOOMOption(bool zoomIn)
	{
		if (!instance)
		{
			return;
		}
		// The text becomes "ZOOM+" or "ZOOM-".
		instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.Reload, "ZOOM" + (zoomIn ? "+" : "-"));
	}

	public static void ShowOption(GlobalActionsSet.PlayerActionSetRef action, string message)
	{
		if (!instance)
		{
			return;
		}
		instance.ShowButton(action, message);
	}

	public static void ShowMove()
	{
		if (!instance)
		{
			return;
		}
		instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.movement, "MOVE");
	}

	public static void ShowDashConfirmOption()
	{
		if (!instance)
		{
			return;
		}
		instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.Confirm, StringMap.getText("TUT_ELETRICDASH"));
	}

	public static void ShowSelectUnboxNextOption(bool next)
	{
		if (!instance)
		{
			return;
		}
		if (next)
		{
			instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.selectNext, ">>");
			return;
		}
		instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.selectPrevious, "<<");
	}

	public static void ShowTabUpgradesOption()
	{
		if (!instance)
		{
			return;
		}
		instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.UpgradesWindow, StringMap.getText("KEYCONFIG_UPGRADES"));
	}

	public static void ShowShopRefresh(int refreshOrSkip = 0)
	{
		if (!instance)
		{
			return;
		}
		// Zero selects the unlimited-refresh text, and any other value selects the endless-shop
		// text.
		instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.Reload, (refreshOrSkip == 0) ? StringMap.getText("SHOP_REFRESH_OPTION_UNLIMITED") : StringMap.getText("ENDLESS_SHOP_TITLE"));
	}

	internal static void ShowReturnOpt()
	{
		if (!instance)
		{
			return;
		}
		instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.Cancel, "");
	}

	internal static void ShowReturnPause()
	{
		if (!instance)
		{
			return;
		}
		instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.pause, "");
	}

	/// <summary>
	/// Only entries already in currentShortcuts with a matching action are renewed, and every match
	/// is renewed. An action with no entry changes no prompt, but the panel is still shown.
	/// </summary>
	public void ShowButton(GlobalActionsSet.PlayerActionSetRef btRef, string text = "")
	{
		for (int i = 0; i < this.currentShortcuts.Length; i++)
		{
			if (this.currentShortcuts[i].buttonRef == btRef)
			{
				this.currentShortcuts[i].Update(text);
				this.refreshPending = true;
				if (this.currentShortcuts[i].buttonRef == GlobalActionsSet.PlayerActionSetRef.pause)
				{
					// Showing the pause prompt takes the pause lock, which LateUpdate and
					// NoPauseLock read.
					instance.hasMasterPause = true;
				}
			}
		}
		MenuShortcuts.Show(true);
	}

	/// <summary>
	/// With no instance, the request is only recorded for Awake. Show(true) renews the panel
	/// lifetime to 0.1 s. Show(false) hides the panel and drops the pause lock, but leaves the
	/// entries' lifetimes untouched.
	/// </summary>
	public static void Show(bool showIt)
	{
		if (!instance)
		{
			MenuShortcuts.showItBoot = (showIt ? 1 : 0);
			return;
		}
		if (showIt)
		{
			instance.canvasGroup.alpha = 1f;
			instance.lifetime = 0.1f;
			return;
		}
		instance.hasMasterPause = false;
		instance.canvasGroup.alpha = 0f;
	}

	internal static void ShowNoGamepad(bool v)
	{
		instance.windowGamepadDisconnected.SetActive(v);
	}

	/// <summary>
	/// Returns true when there is no instance or when no pause prompt holds the lock.
	/// </summary>
	internal static bool NoPauseLock()
	{
		return !instance || !instance.hasMasterPause;
	}

	internal static void ShowMuteOption()
	{
		if (!instance)
		{
			return;
		}
		instance.ShowButton(GlobalActionsSet.PlayerActionSetRef.JustSlide, StringMap.getText("ID_STREAMER_MUTE"));
	}

	public static MenuShortcuts instance;

	public CanvasGroup canvasGroup;

	public Transform backButton;

	public GameObject windowGamepadDisconnected;

	public TextMeshProUGUI fullText;

	public GameObject discordPrePopup;

	/// <summary>
	/// -1 means no request was made before Awake; 0 means hide and 1 means show.
	/// </summary>
	private static int showItBoot = -1;

	/// <summary>
	/// Starts true, so the first LateUpdate writes the text even before any prompt is requested.
	/// </summary>
	private bool refreshPending = true;

	private bool hasMasterPause;

	/// <summary>
	/// Only actions that have an entry here can ever be displayed.
	/// </summary>
	public ShortcutOrder[] currentShortcuts;

	/// <summary>
	/// Seconds the whole panel stays visible, in unscaled time.
	/// </summary>
	private float lifetime;
}
