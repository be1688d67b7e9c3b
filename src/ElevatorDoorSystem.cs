/*
 * Slides each door toward either its closed local position, recorded in Start, or the matching
 * doorsOpenRef position. The doors, doorsOpenRef and closedPos lists are matched by index.
 * SetIsOpen is ignored while the component is disabled and plays a sound only when the state
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElevatorDoorSystem : MonoBehaviour
{
	private void Start()
	{
		foreach (Transform transform in this.doors)
		{
			this.closedPos.Add(transform.localPosition);
		}
	}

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
				float playerDistance = Vector3.Distance(MainPlayer.instance.GetCenterPos(), base.transform.position);
				if (playerDistance < 12f)
				{
					// The factor grows as the player gets nearer: at 3 units it is 1 + (1 - 3/12)
					// * 12 = 10, and at 12 units or more it stays 1.
					speedFactor += (1f - playerDistance / 12f) * 12f;
				}
			}
			this.doors[i].transform.localPosition = Vector3.Lerp(this.doors[i].transform.localPosition, targetPos, Time.deltaTime * this.speed * speedFactor);
		}
	}

	public void SetToCloseFasterIfPlayerClose(bool doIt)
	{
		this.closeFasterIfCloser = doIt;
	}

	public void SetIsOpen(bool isOpen)
	{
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

	public Transform[] doors;

	public Transform[] doorsOpenRef;

	public float speed = 5f;

	public bool isOpen;

	public bool closeFasterIfCloser;

	private List<Vector3> closedPos = new List<Vector3>();
}
