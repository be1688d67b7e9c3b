/*
 * Scrolls the child textao upward through this rect as a credits roll. On each enable, Init places
 * it just below the bottom edge. Update then lerps it until it has travelled this rect's height
 * plus its own, and invokes onCreditsRollComplete once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextRectRoller : MonoBehaviour {

public RectTransform textao;
public float speed = 100f;
    private float speedMultiplier = 1;

    private RectTransform rectMom;
    private float travelLength;
    private Vector2 startPos;
    private Vector2 endPos;
    private float lerpPos;

    public UnityEngine.Events.UnityEvent onCreditsRollComplete;

    private void OnEnable()
    {
        Init();
        Debug.Log("credits roll enable");
    }

    internal void SetSpeedMultiplier(float desiredSpeed)
    {
        speedMultiplier = desiredSpeed;
    }

    private void OnDisable()
    {
        Debug.Log("credits roll disable");
    }

    void Init()
    {
        Debug.Log("Credits roll init()");
        everydayimlerping = true;
        rectMom = this.transform as RectTransform;
        // Example: a 1080-high rect and 3000-high text give 4080 units of travel, from y = -1080
        // to y = 3000.
        travelLength = rectMom.sizeDelta.y + textao.sizeDelta.y;

        Vector2 start = textao.anchoredPosition;
        start.y = -rectMom.sizeDelta.y;
        textao.anchoredPosition = start;
        startPos = start;
        start.y += travelLength;
        endPos = start;
        lerpPos = 0;
    }

    bool everydayimlerping;
	// Update is called once per frame
	void Update () {
        if (everydayimlerping) {
            travelLength = rectMom.sizeDelta.y + textao.sizeDelta.y;
            // Progress per second is speed over travel length, recomputed each frame while start
            // and end stay fixed. At speed 100 over 4080 units, the roll takes about 41 s, or half
            // that with multiplier 2.
            lerpPos += Time.deltaTime * (speed / travelLength) * speedMultiplier;
            if (lerpPos >= 1f) {
                lerpPos = 1f;
                everydayimlerping = false;
                onCreditsRollComplete.Invoke();
                Debug.Log("Credits roll end!");
            }
            textao.anchoredPosition = Vector2.Lerp(startPos, endPos, lerpPos);
        }
    }
}
