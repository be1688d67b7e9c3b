/*
 * In Awake, replaces the sprite of this object's SpriteRenderer with the entry of spritesToSort at
 * the index returned by u.Range.
 */
using UnityEngine;
using pelderen;

public class RandomSpriteRenderer : MonoBehaviour
{
    public Sprite[] spritesToSort;

    private void Awake()
    {
        GetComponent<SpriteRenderer>().sprite = spritesToSort[u.Range(0, spritesToSort.Length)];
    }

}
