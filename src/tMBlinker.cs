/*
 * Toggles the TextMeshPro renderer every interval seconds, so the text appears on the first frame.
 */
using UnityEngine;
using TMPro;
public class TMBlinker : MonoBehaviour {
	public float interval = 0.1f;
	float inte;
	bool visible = false;
	TextMeshPro text;
	void Start () {
		text = GetComponent<TextMeshPro>();
	}
	void Update () {
		inte -= Time.deltaTime;
		if (inte < 0) {
			inte += interval;
			visible = !visible;
			text.enabled = visible;
		}
	}
}
