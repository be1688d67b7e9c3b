using System;
using UnityEngine;

// Token: 0x02000BF1 RID: 3057
public class ECdestroyMe : MonoBehaviour
{
	// Token: 0x060051F0 RID: 20976 RVA: 0x002C8DE0 File Offset: 0x002C6FE0
	private void Start()
	{
	}

	// Token: 0x060051F1 RID: 20977 RVA: 0x002C8DE2 File Offset: 0x002C6FE2
	private void Update()
	{
		// Counts scaled frame time, so it pauses with timeScale; the default lifetime is ten
		// seconds.
		this.timer += Time.deltaTime;
		if (this.timer >= this.deathtimer)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	// Token: 0x04003FB3 RID: 16307
	private float timer;

	// Token: 0x04003FB4 RID: 16308
	public float deathtimer = 10f;
}
