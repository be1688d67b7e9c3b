/*
 * Draws a weapon gauge. Each frame the sprite bar is interpolated between a zero-reference
 * transform and its starting transform by the minigun's ratio. With a palette, the colour is
 * chosen by ratio band; otherwise the bar flashes green after any rise and fades to red.
 */
using UnityEngine;

public class MinigunHeatBar : MonoBehaviour
{
	private void Start()
	{
		// The starting pose is the full bar, so a ratio of 1 reproduces it.
		this.scale1 = this.healthBar.transform.localScale;
		this.pos1 = this.healthBar.transform.localPosition;
		this.usesColors = (this.colors.Length != 0);
	}

	private void Update()
	{
		float badassRatio = this.weaponRef.GetBadassRatio();
		this.healthBar.transform.localPosition = Vector3.Lerp(this.zeroRef.localPosition, this.pos1, badassRatio);
		this.healthBar.transform.localScale = Vector3.Lerp(this.zeroRef.localScale, this.scale1, badassRatio);
		// Any increase restarts the green flash. lastRatio starts at 1, so the first frame flashes
		// only if the ratio is above 1.
		if (this.lastRatio < badassRatio && !this.usesColors)
		{
			this.DoGreenThing();
		}
		this.lastRatio = badassRatio;
		Color color = Color.green;
		if (this.usesColors)
		{
			// With 4 colours, ratio 0.6 gives floor(2.4) = 2, the third colour. Ratio 1 gives 4,
			// which is clamped to 3.
			int colorIndex = Mathf.FloorToInt(badassRatio * ((float)this.colors.Length + 0f));
			colorIndex = Mathf.Clamp(colorIndex, 0, this.colors.Length - 1);
			color = this.colors[colorIndex];
		}
		else
		{
			this.greenTime -= Time.deltaTime;
			// Starting from 2, greenTime keeps the bar fully green for the first second, then
			// fades it to red over the next second.
			float t = Mathf.Clamp01(this.greenTime);
			color = Color.Lerp(Color.red, Color.green, t);
		}
		this.healthBar.color = color;
	}

	private void DoGreenThing()
	{
		this.greenTime = 2f;
	}

	public SpriteRenderer healthBar;

	public Transform zeroRef;

	public Color[] colors;

	private Vector3 scale1;

	private Vector3 pos1;

	private bool usesColors;

	public WeaponMinigun weaponRef;

	public bool showHealthPercText;

	private float greenTime;

	private float lastRatio = 1f;
}
