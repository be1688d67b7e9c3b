/*
 * Marks which on-screen key labels belong to a player action's bindings. Each child of keys is
 * paired with a binding when its GameObject name equals the binding name, ignoring case. With
 * showInputNames off, ResetButtonMarks hides every child and MarkButtonsWith reactivates the
 * matching ones as highlights. With it on, ResetButtonMarks writes the KEY_NONE text into each
 * Text child and MarkButtonsWith writes the action name for setRef into the matched ones.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class WindowSubKeyConfig : MonoBehaviour {
	public bool showInputNames=true;
	public Selectable defaultsButton,exitButton;
	public ButtonInputMapRef[] buttonRefs;

	public Transform keys;

	void OnEnable() {
		// When key binding is blocked, the defaults button is hidden.
		if (GameDataHelper.i.blockKeyBinding && defaultsButton) defaultsButton.gameObject.SetActive(false); 
		// With no keys container assigned, this object's own children are used.
		if (!keys) keys = transform;

	}

	/// <summary>
	/// MarkButtonsWith only adds marks, so marks from a previous action stay until this runs.
	/// </summary>
	internal void ResetButtonMarks() {
		if (!keys) return;
		if (!showInputNames) {
			for (int i = 0;i<keys.childCount;i++) {
				keys.GetChild(i).gameObject.SetActive(false);
			}
			return;
		}
		for (int i = 0;i<keys.childCount;i++) {
			Text t = keys.GetChild(i).GetComponent<Text>();
			if (t) {
                t.text = StringMap.getText("KEY_NONE");
			}
		}
	}

	internal void MarkButtonsWith(PlayerAction playerAction,
		GlobalActionsSet.PlayerActionSetRef setRef =GlobalActionsSet.PlayerActionSetRef.Confirm) {

		if (!showInputNames) {
			if (!keys) return;

			for (int i = 0;i< playerAction.Bindings.Count;i++) {
				string bindName = playerAction.Bindings[i].Name.ToLower();

				for (int j = 0;j<keys.childCount;j++) {
					string keyName = keys.GetChild(j).gameObject.name.ToLower();
					bool shouldMark = keyName == bindName;

					if (!shouldMark) {
						// Generic modifier bindings match both sides: a "shift" binding marks both
						// the "left shift" and the "right shift" children.
						if (bindName == "shift") {
							if (keyName == "left shift" || keyName == "right shift")
								shouldMark = true;
						}
						if (bindName == "control") {
							if (keyName == "left control" || keyName == "right control")
								shouldMark = true;
						}
						if (bindName == "alt") {
							if (keyName == "left alt" || keyName == "right alt")
								shouldMark = true;
						}
					}

					if (shouldMark) {
						keys.GetChild(j).gameObject.SetActive(true);
					}

				}
			}
			return;
		}


		if (!keys) return;

		for (int i = 0;i< playerAction.Bindings.Count;i++) {
			string bindName = playerAction.Bindings[i].Name;
			// For device bindings the control's ToString replaces the binding Name, so child names
			// must then equal the control name in lowercase. This branch has no left/right
			// modifier matching.
			DeviceBindingSource b = playerAction.Bindings[i] as DeviceBindingSource;
			if (b != null) {
				bindName = b.Control.ToString();
			}
				
			
			bindName = bindName.ToLower();


            for (int j = 0; j < keys.childCount; j++) {
				if (keys.GetChild(j).gameObject.name.ToLower() == bindName) {
					Text t = keys.GetChild(j).GetComponent<Text>();
					if (t) {
                        // The label shows the name for setRef, which defaults to Confirm, and
                        // takes nothing from playerAction itself.
                        string rpp = PlayerInput.instance.GetActionName(setRef);
                        t.text = rpp;
					}
				}
			}

		}
	}


}
