/*
 * Assigns a randomly chosen entry of spritesToSort to this object's SpriteRenderer on Start.
 */
using UnityEngine;
using pelderen;

public class SpriteRandom: MonoBehaviour {
    public Sprite[] spritesToSort;

    // Use this for initialization
    void Start () {
        int spr = u.Range(0, spritesToSort.Length);
        GetComponent<SpriteRenderer>().sprite = spritesToSort[spr];
    }
}
