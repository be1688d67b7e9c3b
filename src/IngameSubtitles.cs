/*
 * Holds a subtitle Text and a CanvasGroup skip icon: ShowText sets the caption, EnableSkipIcon
 * shows or hides the icon through its alpha, and GetSkipCV hands out that group.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameSubtitles : MonoBehaviour
{
    internal void ShowText(string v)
    {
        text.text = v;
    }

    public Text text;

    public void EnableSkipIcon(bool enableIt)
    {
        if (enableIt)
        {
            skipImg.alpha = 1f;
        }
        else
        {
            skipImg.alpha = 0f;
        }
    }

    internal CanvasGroup GetSkipCV()
    {
        return skipImg;
    }

    [SerializeField] private CanvasGroup skipImg;
}
