/*
 * Moves a UI RectTransform to follow a world point, clamped to the middle 80% of the canvas so
 * that off-screen targets stick to the edge. Points behind the camera are pushed to the top or
 * bottom edge opposite their projected half. The camera comes from CameraCache and the canvas size
 * from MessageLiveSystem.
 */
using Ports.Utils;
using UnityEngine;

public class ScreenTarget : MonoBehaviour
{
    public Vector3 worldPos;
    private RectTransform rectTransform;
    const int margin = 20;
    int minimum = -margin;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        Vector3 pos = worldPos;

        if (!CameraCache.exists) {
            return;
        }
        Vector2 ViewportPosition = CameraCache.main.WorldToViewportPoint(pos);

        RectTransform CanvasRect = MessageLiveSystem.GetCanvasRect();

        Vector3 screenPos = CameraCache.main.WorldToScreenPoint(pos);
        // Behind the camera the projection flips vertically. A point landing in the lower half is
        // moved 20 px above the top, and one in the upper half to -20, so the clamp then pins it
        // to 0.9 or 0.1.
        if (screenPos.z < 0) {
            if (screenPos.y <= Screen.height * 0.5f) screenPos.y = Screen.height + margin;
            else if (screenPos.y > Screen.height * 0.5f) screenPos.y = minimum;
        }


        screenPos.x /= (float)Screen.width;
        screenPos.y /= (float)Screen.height;

        // Example: a normalized x of 0.05 on a 1920-wide canvas clamps to 0.1, giving anchored x =
        // 1920 × 0.1 − 960 = −768.
        screenPos.x = Mathf.Clamp(screenPos.x, 0.1f, 0.9f);
        screenPos.y = Mathf.Clamp(screenPos.y, 0.1f, 0.9f);

        var cRectSd = CanvasRect.sizeDelta;
        float width = cRectSd.x;
        float height = cRectSd.y;

        Vector2 WorldObject_ScreenPosition = new Vector2((ViewportPosition.x * cRectSd.x),
            (ViewportPosition.y * cRectSd.y));

        Transform camT = CameraCache.main.transform;
        float dotProduct = Vector3.Dot(camT.forward, (pos - camT.position).normalized);

        // Anchored positions are measured from the canvas center, so half the width and height is
        // subtracted.
        rectTransform.anchoredPosition = new Vector2((width * screenPos.x) - (width / 2),
            (screenPos.y * height) - (height / 2));
    }
}
