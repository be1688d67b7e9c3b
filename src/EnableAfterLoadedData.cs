using UnityEngine;

// Token: 0x02000BED RID: 3053
public class EnableAfterLoadedData : MonoBehaviour
{
	// Token: 0x06005173 RID: 20851 RVA: 0x002F28A4 File Offset: 0x002F0AA4
	private void Awake()
	{
		// Children are hidden and the placeholder shown until boot ends. Every child is then
		// switched on, whatever its state in the scene.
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

	// Token: 0x06005174 RID: 20852 RVA: 0x002A0DCD File Offset: 0x0029EFCD
	private void OnEnable()
	{
	}

	// Token: 0x06005175 RID: 20853 RVA: 0x002F28FC File Offset: 0x002F0AFC
	private void Update()
	{
		// One-shot: locked is never set again after this swap.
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

	// Token: 0x040056DC RID: 22236
	public GameObject objBeforeLoad;

	// Token: 0x040056DD RID: 22237
	private bool locked = true;
}
