/*
 * Copies a UI Image's sprite onto this object's SpriteRenderer every frame, so the world sprite
 * follows UI changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteCopyThat : MonoBehaviour
{
    public Image spriteToCopy;
    SpriteRenderer sr;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        if (spriteToCopy)
        {
            sr.sprite = spriteToCopy.sprite;
        }
    }
}
