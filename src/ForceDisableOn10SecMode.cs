/*
 * Deactivates its object, at start or any later frame, when Is10SecondsGame differs from
 * hideIf15SecondsMode; with the default true it stays only in the 10-second game.
 */
using UnityEngine;

public class ForceDisableOn10SecMode : MonoBehaviour
{
	private void Start()
	{
		if (MadMulletCopTM.instance.Is10SecondsGame() != this.hideIf15SecondsMode)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		if (MadMulletCopTM.instance.Is10SecondsGame() != this.hideIf15SecondsMode)
		{
			base.gameObject.SetActive(false);
		}
	}

	public bool hideIf15SecondsMode = true;
}
