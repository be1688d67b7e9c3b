using System;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000BEC RID: 3052
public class EmissionParamBlinker : MonoBehaviour
{
	// Token: 0x0600516C RID: 20844 RVA: 0x002F27D7 File Offset: 0x002F09D7
	private void Start()
	{
		this.smoothQueue = new Queue<float>(this.smoothing);
		// Renderer.material returns a per-renderer instance, so the blink leaves the shared
		// material untouched.
		this.mymat = base.GetComponent<Renderer>().material;
		this.startColor = this.mymat.GetColor("_EmissionColor");
	}

	// Token: 0x0600516D RID: 20845 RVA: 0x002F280C File Offset: 0x002F0A0C
	private void Update()
	{
		// Keeps at most smoothing random samples, with lastSum holding their running total.
		while (this.smoothQueue.Count >= this.smoothing)
		{
			this.lastSum -= this.smoothQueue.Dequeue();
		}
		float intensity = UnityEngine.Random.Range(this.minIntensity, this.maxIntensity);
		this.smoothQueue.Enqueue(intensity);
		this.lastSum += intensity;
		// Sine spans -1 to 1 and Color.Lerp clamps t to 0–1, so the glow stays black for half of
		// each cycle. Period is 2π/(speed × blinkSpeed): about 1.8 s with the defaults.
		float lerpValue = Mathf.Sin(Time.time * this.speed * this.blinkSpeed);
		this.mymat.SetColor("_EmissionColor", Color.Lerp(Color.black, this.startColor, lerpValue));
	}

	// Token: 0x040056D3 RID: 22227
	private float minIntensity;

	// Token: 0x040056D4 RID: 22228
	private float maxIntensity = 1f;

	// Token: 0x040056D5 RID: 22229
	[Range(1f, 50f)]
	private int smoothing = 5;

	// Token: 0x040056D6 RID: 22230
	private float speed = 3.5f;

	// Token: 0x040056D7 RID: 22231
	private Queue<float> smoothQueue;

	// Token: 0x040056D8 RID: 22232
	private float lastSum;

	// Token: 0x040056D9 RID: 22233
	private Material mymat;

	// Token: 0x040056DA RID: 22234
	public float blinkSpeed = 1f;

	// Token: 0x040056DB RID: 22235
	private Color startColor;
}
