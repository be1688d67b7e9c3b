using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000BEB RID: 3051
public class ElevatorDoorSystem : MonoBehaviour
{
	// Token: 0x06005164 RID: 20836 RVA: 0x002F2650 File Offset: 0x002F0850
	private void Start()
	{
		// Closed positions are captured at Start, so doors must begin closed. Index i pairs doors,
		// closedPos and doorsOpenRef.
		foreach (Transform transform in this.doors)
		{
			this.closedPos.Add(transform.localPosition);
		}
	}

	// Token: 0x06005165 RID: 20837 RVA: 0x002F2688 File Offset: 0x002F0888
	private void Update()
	{
		for (int i = 0; i < this.doors.Length; i++)
		{
			Vector3 targetPos = this.closedPos[i];
			if (this.isOpen)
			{
				targetPos = this.doorsOpenRef[i].localPosition;
			}
			float speedFactor = 1f;
			if (this.closeFasterIfCloser)
			{
				// Speed factor: 1 at 12 units or more; at 6 units 1 + 0.5 × 12 = 7; at 0 units 13.
				float playerDistance = Vector3.Distance(MainPlayer.instance.GetCenterPos(), base.transform.position);
				if (playerDistance < 12f)
				{
					speedFactor += (1f - playerDistance / 12f) * 12f;
				}
			}
			this.doors[i].transform.localPosition = Vector3.Lerp(this.doors[i].transform.localPosition, targetPos, Time.deltaTime * this.speed * speedFactor);
		}
	}

	// Token: 0x06005166 RID: 20838 RVA: 0x002F2768 File Offset: 0x002F0968
	public void SetToCloseFasterIfPlayerClose(bool doIt)
	{
		this.closeFasterIfCloser = doIt;
	}

	// Token: 0x06005167 RID: 20839 RVA: 0x002F2771 File Offset: 0x002F0971
	public void SetIsOpen(bool isOpen)
	{
		// Disabled systems ignore requests; the sound plays only on an actual change.
		if (!base.enabled)
		{
			return;
		}
		if (this.isOpen != isOpen)
		{
			AudioManager.instance.PlayElevatorSound(base.transform);
		}
		this.isOpen = isOpen;
	}

	// Token: 0x040056CD RID: 22221
	public Transform[] doors;

	// Token: 0x040056CE RID: 22222
	public Transform[] doorsOpenRef;

	// Token: 0x040056CF RID: 22223
	public float speed = 5f;

	// Token: 0x040056D0 RID: 22224
	public bool isOpen;

	// Token: 0x040056D1 RID: 22225
	public bool closeFasterIfCloser;

	// Token: 0x040056D2 RID: 22226
	private List<Vector3> closedPos = new List<Vector3>();
}
