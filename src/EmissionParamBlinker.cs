/*
 * Pulses the renderer's emission between black and its starting emission color with a sine of
 * time. Color.Lerp clamps t to the 0 to 1 range, so a negative sine holds black for half of each
 * cycle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EmissionParamBlinker : MonoBehaviour
{
	private void Start()
	{
		this.smoothQueue = new Queue<float>(this.smoothing);
		// Renderer.material gives this renderer its own material instance, so the color change
		// does not affect other renderers.
		this.mymat = base.GetComponent<Renderer>().material;
		this.startColor = this.mymat.GetColor("_EmissionColor");
	}

	private void Update()
	{
		// Keeps the queue at fewer than smoothing entries before a new sample is added, and keeps
		// lastSum equal to the sum of the queued values.
		while (this.smoothQueue.Count >= this.smoothing)
		{
			this.lastSum -= this.smoothQueue.Dequeue();
		}
		float intensity = UnityEngine.Random.Range(this.minIntensity, this.maxIntensity);
		this.smoothQueue.Enqueue(intensity);
		this.lastSum += intensity;
		float lerpValue = Mathf.Sin(Time.time * this.speed * this.blinkSpeed);
		this.mymat.SetColor("_EmissionColor", Color.Lerp(Color.black, this.startColor, lerpValue));
	}

	private float minIntensity;

	private float maxIntensity = 1f;

	[Range(1f, 50f)]
	private int smoothing = 5;

	private float speed = 3.5f;

	private Queue<float> smoothQueue;

	private float lastSum;

	private Material mymat;

	public float blinkSpeed = 1f;

	private Color startColor;
}
