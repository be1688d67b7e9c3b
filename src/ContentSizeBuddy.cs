using UnityEngine;

public class ContentSizeBuddy : MonoBehaviour
{
    public RectTransform buddy;

    private void Update()
    {
        RectTransform tr = (RectTransform)transform;

        tr.anchoredPosition = buddy.anchoredPosition;
        tr.sizeDelta = buddy.sizeDelta;
    }
}
