/*
 * Plays a chain of explosions at the children of explosionFather in child order, one every
 * intervalBetweenExplosions seconds. Each is a random prefab from explosionRef, scaled by
 * explosionScaleMultiplier and by the child's x scale. While it plays, blinkMe toggles every 0.7
 * seconds, and on the main instance screen shake grows with progress. After the last explosion the
 * sequence stops and blinkMe is left on.
 */
using System.Collections.Generic;
using UnityEngine;

public class CS_ExplodingCorridor4 : MonoBehaviour
{
    public Transform explosionFather;
    public GameObject[] explosionRef;

    public float explosionScaleMultiplier = 1f;

    public bool isMain;

    public GameObject blinkMe;

    private float blinkMeInterval;

    private List<Transform> trans = new List<Transform>();
    private float expInterval = 1f;
    private int explosionIndex = 0;
    
    public float intervalBetweenExplosions = 0.5f;

    private bool isPlaying = true;

    // Start is called before the first frame update
    void Start()
    {
        // Children are cached once at Start; any added later are not used.
        for (int i = 0; i < explosionFather.childCount; i++)
        {
            trans.Add(explosionFather.GetChild(i));
        }
        expInterval = intervalBetweenExplosions;
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlaying)
        {
            if (blinkMe)
            {
                blinkMeInterval -= Time.deltaTime;
                if (blinkMeInterval < 0)
                {
                    blinkMeInterval += 0.7f;
                    blinkMe.SetActive(!blinkMe.activeSelf);
                }
            }

            if (isMain)
            {
                // This is the progress fraction; with 8 children and 4 explosions done it is 0.5,
                // which gives a shake of 0.75. The shake rises from 0.25 to at most 1.25.
                float pts = (explosionIndex + 0f) / (explosionFather.childCount + 0f);

                PlayerCameraControl.AddScreenShake(1f * pts + 0.25f);
            }

            expInterval -= Time.deltaTime;

            if (expInterval < 0)
            {
                // Adding the interval instead of resetting the timer keeps the average rate steady
                // when a frame overshoots.
                expInterval += intervalBetweenExplosions;

                ShowNextExplosion();
            }
        }
    }

    void ShowNextExplosion()
    {
        // The check comes before spawning, so EndAnimation runs one interval after the last
        // explosion.
        if (explosionIndex >= trans.Count)
        {
            EndAnimation();
            return;
        }

        int k = explosionIndex;

        GameObject obj = Instantiate(explosionRef[pelderen.Utils.Random(0, explosionRef.Length)], trans[k].position, trans[k].rotation, this.transform);

        Vector3 scl = obj.transform.localScale * explosionScaleMultiplier;
        // A prefab scale of (1,1,1) with multiplier 2 and a child x scale of 1.5 becomes (3,3,3).
        obj.transform.localScale = scl * trans[k].localScale.x;


        explosionIndex++;
    }

    void EndAnimation()
    {
        isPlaying = false;
        if (blinkMe)
        {
            blinkMe.SetActive(true);
        }
    }

    private void OnDrawGizmos()
    {
        if (!explosionFather) return;

        Color disciColor = Color.gray;
        for (int i = 0; i < explosionFather.childCount; i++)
        {
            // Gizmo red rises from 0 toward 1 in chain order, which shows which points explode
            // first.
            float pts = (i + 0f) / (explosionFather.childCount + 0f);
            disciColor.r = pts;
            Gizmos.color = disciColor;
            Gizmos.DrawWireSphere(explosionFather.GetChild(i).position, 0.5f);
        }
    }
}
