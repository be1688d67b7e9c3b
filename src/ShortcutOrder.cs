/*
 * A single prompt entry. It pairs an action with a description and a short lifetime that counts
 * down in unscaled time and must be renewed through Update to stay alive.
 */
using System;
using UnityEngine;

[Serializable]
public class ShortcutOrder
{
	public ShortcutOrder(GlobalActionsSet.PlayerActionSetRef value)
	{
		this.buttonRef = value;
	}

	internal void Clear()
	{
		// A negative value makes IsAlive false until the next Update.
		this.lifeTime = -1f;
	}

	internal string GetDescription()
	{
		return this.text;
	}

	internal bool IsAlive()
	{
		return this.lifeTime > 0f;
	}

	internal void Update(string text)
	{
		// An empty text gets a default; Cancel and pause both fall back to the back text.
		if (text == "")
		{
			if (this.buttonRef == GlobalActionsSet.PlayerActionSetRef.Confirm)
			{
				text = StringMap.getText("SHORTCUT_CONFIRM");
			}
			else if (this.buttonRef == GlobalActionsSet.PlayerActionSetRef.Cancel)
			{
				text = StringMap.getText("SHORTCUT_BACK");
			}
			else if (this.buttonRef == GlobalActionsSet.PlayerActionSetRef.pause)
			{
				text = StringMap.getText("SHORTCUT_BACK");
			}
			else
			{
				text = "no description";
			}
		}
		this.text = text;
		// Renewed for 0.1 s, matching the panel lifetime in MenuShortcuts.
		this.lifeTime = 0.1f;
	}

	internal void UpdateLifeTime()
	{
		this.lifeTime -= Time.unscaledDeltaTime;
	}

	public GlobalActionsSet.PlayerActionSetRef buttonRef;

	public string text;

	public float lifeTime;
}
