/*
 * Hides all children in Awake and shows objBeforeLoad as a placeholder. On the first frame that
 * MadMulletCopTM reports it is no longer booting, it activates every child and hides the
 * placeholder, then never does so again.
 */
using UnityEngine;

public class EnableAfterLoadedData : MonoBehaviour
{
	private void Awake()
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			base.transform.GetChild(i).gameObject.SetActive(false);
		}
		if (this.objBeforeLoad)
		{
			this.objBeforeLoad.SetActive(true);
		}
		this.locked = true;
	}

	private void OnEnable()
	{
	}

	private void Update()
	{
		if (this.locked && !MadMulletCopTM.instance.IsOnBoot())
		{
			for (int i = 0; i < base.transform.childCount; i++)
			{
				base.transform.GetChild(i).gameObject.SetActive(true);
			}
			if (this.objBeforeLoad)
			{
				this.objBeforeLoad.SetActive(false);
			}
			this.locked = false;
		}
	}

	public GameObject objBeforeLoad;

	private bool locked = true;
}
