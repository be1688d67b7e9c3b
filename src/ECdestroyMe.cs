/*
 * Adds frame time to timer each frame and destroys its own GameObject once timer reaches
 * deathtimer seconds.
 */
using System;
using UnityEngine;

public class ECdestroyMe : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		this.timer += Time.deltaTime;
		if (this.timer >= this.deathtimer)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private float timer;

	public float deathtimer = 10f;
}
