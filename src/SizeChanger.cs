/*
 * Each time the object is enabled, grows it from r times its Awake scale up to full scale.
 */
using UnityEngine;

public class SizeChanger : MonoBehaviour
{
	public float speed = 3;
	float rstart;

	public float r = 0.2f;
	Vector3 lsr;
	private void Awake()
	{
		lsr = transform.localScale;
		rstart = r;
	}

	void OnEnable()
	{
		r = rstart;
		transform.localScale = lsr * r;
	}

	void Update()
	{
		// Example: speed 3 and r 0.2 reach full size after about 0.27 s of scaled time; Clamp01
		// then holds it there.
		r += Time.deltaTime * (speed );

		r = Mathf.Clamp01(r);

		transform.localScale = lsr*r;
	}
}
